/*
 * Toggles sound effects: the user preference flips, the sound manager's effect mute is set to its
 * inverse, then the icon and analytics receive the new value.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingsSounds : InputSetting
{
    void Start() {
        SetImage(Singleton<Blackboard>.Instance.user.SoundsEnabled);
    }
    public override void SettingChange() {
        Singleton<Blackboard>.Instance.user.SoundsEnabled = !Singleton<Blackboard>.Instance.user.SoundsEnabled;
        Singleton<SoundManager>.Instance.muteSfx = !Singleton<Blackboard>.Instance.user.SoundsEnabled;
        SetImage(Singleton<Blackboard>.Instance.user.SoundsEnabled);
        Singleton<SingletonAnalyticsManager>.Instance.DesignSoundSettingsChanged(Singleton<Blackboard>.Instance.user.SoundsEnabled);
    }
}
