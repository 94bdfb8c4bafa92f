using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A GUI input that plays its click sound and runs the events wired in the view.
/// </summary>
public class InputUnityAction : GUIInput
{
	public AudioClip clickAudio;
	public UnityEvent action = new UnityEvent();

	public override void Action()
	{
		if (clickAudio != null)
		{
			Singleton<SoundManager>.Instance.playSfx(clickAudio.name);
		}
		action.Invoke();
	}
}
