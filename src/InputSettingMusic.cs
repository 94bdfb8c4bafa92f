/*
 * Toggles menu music from a settings control, keeping the stored user preference, the sound
 * manager's mute flag, the icon and analytics in step.
 */
using UnityEngine;
using ElmeNex.Core.Utils;
using DebugTools;

public class InputSettingMusic : InputSetting
{
    void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.user.MusicEnabled);
    }

    public override void SettingChange()
    {        
        Singleton<Blackboard>.Instance.user.MusicEnabled = !Singleton<Blackboard>.Instance.user.MusicEnabled;
        // Mute is the inverse of the new preference, and the branch below reads it to either stop
        // the music or restart the menu track.
        Singleton<SoundManager>.Instance.muteMusic = !Singleton<Blackboard>.Instance.user.MusicEnabled;

        // Sound off or play menu music
        if (Singleton<SoundManager>.Instance.muteMusic)
        {
            Singleton<SoundManager>.Instance.stopMusic();
        }
        else
        {
            Singleton<SoundManager>.Instance.playMusic("Music_Menu");
        }
        
        SetImage(Singleton<Blackboard>.Instance.user.MusicEnabled);

        Singleton<SingletonAnalyticsManager>.Instance.DesignMusicSettingChanged(Singleton<Blackboard>.Instance.user.MusicEnabled);
    }
}
