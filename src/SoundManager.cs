using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Music and effects by clip name. There is no audio output: it keeps what plays (the music, the
/// looping effects, the effects played) so the state can be observed.
/// </summary>
public class SoundManager : PersistentSingleton<SoundManager>
{
	public const string musicFolder = "Music/";
	public const string sfxFolder = "Sounds/";
	public const float fadeOutDuration = 1f;

	public List<AudioClip> musicClips = new List<AudioClip>();
	public bool muteMusic;
	public bool muteSfx;

	public AudioClip currentMusic;
	public float musicVolume;
	public List<AudioClip> loopingSfx = new List<AudioClip>();
	public List<string> playedSfx = new List<string>();

	private Dictionary<string, AudioClip> sfxClips = new Dictionary<string, AudioClip>();
	private bool fading;

	/// <summary>
	/// Uses the preloaded music clip of that name, else loads it from Music/. Muted music does not
	/// start.
	/// </summary>
	public void playMusic(string name, float volume = 1)
	{
		fading = false;
		if (muteMusic)
		{
			return;
		}
		AudioClip clip = musicClips.Find(musicClip => musicClip != null && musicClip.name == name);
		if (clip == null)
		{
			clip = Resources.Load<AudioClip>(musicFolder + name);
		}
		currentMusic = clip;
		musicVolume = volume;
	}

	public void stopMusic()
	{
		fading = false;
		currentMusic = null;
		musicVolume = 0;
	}

	public void fadeOutMusic()
	{
		if (currentMusic != null && !fading)
		{
			StartCoroutine(FadeOut());
		}
	}

	private IEnumerator FadeOut()
	{
		fading = true;
		float startVolume = musicVolume;
		float elapsed = 0;
		while (fading && elapsed < fadeOutDuration)
		{
			yield return null;
			elapsed += Time.deltaTime;
			musicVolume = startVolume * Mathf.Clamp(1 - elapsed / fadeOutDuration, 0, 1);
		}
		if (fading)
		{
			stopMusic();
		}
	}

	public void playSfx(string name, bool loop)
	{
		playSfx(name, 1, loop);
	}

	/// <summary>
	/// Muted effects are not played. A looping effect keeps playing until stopSfxs.
	/// </summary>
	public void playSfx(string name, float volume = 1, bool loop = false)
	{
		if (muteSfx)
		{
			return;
		}
		AudioClip clip = GetSfxClip(name);
		playedSfx.Add(name);
		if (loop)
		{
			loopingSfx.Add(clip);
		}
	}

	public void stopSfxs()
	{
		loopingSfx.Clear();
	}

	private AudioClip GetSfxClip(string name)
	{
		AudioClip clip;
		if (!sfxClips.TryGetValue(name, out clip))
		{
			clip = Resources.Load<AudioClip>(sfxFolder + name);
			sfxClips[name] = clip;
		}
		return clip;
	}
}
