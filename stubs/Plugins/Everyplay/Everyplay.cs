// Stands in for Everyplay (gameplay video recording and sharing): prints the calls; start, stop and share raise the SDK's events.
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void UploadDidStartDelegate(int videoId);
	public delegate void UploadDidProgressDelegate(int videoId, float progress);
	public delegate void UploadDidCompleteDelegate(int videoId);
	public delegate void WasClosedDelegate();

	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event UploadDidStartDelegate UploadDidStart;
	public static event UploadDidProgressDelegate UploadDidProgress;
	public static event UploadDidCompleteDelegate UploadDidComplete;
	public static event WasClosedDelegate WasClosed;

	private const float UploadStep = 0.5f;

	private static bool recording;
	private static bool paused;
	private static int recordedVideos;
	private static Texture2D thumbnailTarget;

	public static bool IsRecordingSupported()
	{
		// Always true here, while the real SDK checks whether the device can record.
		return true;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static bool IsPaused()
	{
		return paused;
	}

	public static void StartRecording()
	{
		Record("StartRecording");
		recording = true;
		paused = false;
		if (ReadyForRecording != null) ReadyForRecording(false);
	}

	public static void StopRecording()
	{
		Record("StopRecording");
		recording = false;
		paused = false;
		recordedVideos++;
		if (ReadyForRecording != null) ReadyForRecording(true);
	}

	public static void PauseRecording()
	{
		Record("PauseRecording");
		paused = true;
	}

	public static void ResumeRecording()
	{
		Record("ResumeRecording");
		paused = false;
	}

	public static void SetMetadata(string key, object val)
	{
		Record("SetMetadata " + key + "=" + val);
	}

	public static void SetThumbnailTargetTexture(Texture2D texture)
	{
		Record("SetThumbnailTargetTexture");
		thumbnailTarget = texture;
	}

	public static void TakeThumbnail()
	{
		// This stub never fills the target texture, unlike the SDK.
		Record("TakeThumbnail" + (thumbnailTarget != null ? " into the target texture" : ""));
	}

	/// <summary>
	/// Shares the last recorded video: its upload starts, progresses, completes, and the modal closes.
	/// </summary>
	public static void ShowSharingModal()
	{
		// This stub shows no modal: the upload events for the last recording fire on timers,
		// followed by WasClosed, without any user input.
		Record("ShowSharingModal");
		int videoId = recordedVideos;
		if (videoId > 0)
		{
			PluginRunner.Later(UploadStep, () => { if (UploadDidStart != null) UploadDidStart(videoId); });
			PluginRunner.Later(UploadStep * 2, () => { if (UploadDidProgress != null) UploadDidProgress(videoId, 0.5f); });
			PluginRunner.Later(UploadStep * 3, () => { if (UploadDidProgress != null) UploadDidProgress(videoId, 1f); });
			PluginRunner.Later(UploadStep * 4, () => { if (UploadDidComplete != null) UploadDidComplete(videoId); });
		}
		PluginRunner.Later(UploadStep * 5, () => { if (WasClosed != null) WasClosed(); });
	}

	private static void Record(string call)
	{
		Debug.Log("Everyplay: " + call);
	}
}
