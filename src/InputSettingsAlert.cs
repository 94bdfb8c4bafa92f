/*
 * Toggles the user's alerts preference, reports the new value to analytics and updates the icon,
 * which Start sets from the stored value.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingsAlert : InputSetting
{
    void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.user.AlertsEnabled);
    }
    public override void SettingChange()
    {
        Singleton<Blackboard>.Instance.user.AlertsEnabled = !Singleton<Blackboard>.Instance.user.AlertsEnabled;
        Singleton<SingletonAnalyticsManager>.Instance.DesignAlertsSettingChanged(Singleton<Blackboard>.Instance.user.AlertsEnabled);
        SetImage(Singleton<Blackboard>.Instance.user.AlertsEnabled);
    }
}
