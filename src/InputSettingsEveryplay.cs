/*
 * Toggles the user's Everyplay preference, reports the new value to analytics and refreshes the
 * icon, which Start sets from the stored value.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingsEveryplay : InputSetting
{
    void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.user.EveryplayEnabled);
    }
    public override void SettingChange()
    {
        Singleton<Blackboard>.Instance.user.EveryplayEnabled = !Singleton<Blackboard>.Instance.user.EveryplayEnabled;
        Singleton<SingletonAnalyticsManager>.Instance.DesignEveryPlaySettingChanged(Singleton<Blackboard>.Instance.user.EveryplayEnabled);
        SetImage(Singleton<Blackboard>.Instance.user.EveryplayEnabled);
    }
}
