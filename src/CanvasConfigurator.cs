/*
 * Points the attached Canvas's worldCamera at the scene's main camera in Awake, and again after a
 * level load if the reference is empty. An error is logged when no camera is tagged as main.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class CanvasConfigurator : MonoBehaviour
{
	#region Private fields
	private Canvas canvas = null;
	private Camera camera = null;
	#endregion

	#region MonoBehaviour
	
	private void Awake()
	{
		canvas = GetComponent<Canvas>();
		this.Configure();
	}
	#endregion

	#region Private methods

	/// <summary>
	/// Configure the appropiate canvas settings.
	/// </summary>
	private void Configure()
	{
		this.camera = Camera.main;
		if(this.camera != null)
		{
			this.canvas.worldCamera = this.camera;
		}
		else
		{
			DebugTools.Debugger.LogError("There is no main camera in the scene. Can't configure canvas.");
		}
	}
	#endregion

	#region Events
	
	/// <summary>
	/// Raises the level was loaded event.
	/// </summary>
	/// <param name="level">Level.</param>
	private void OnLevelWasLoaded(int level)
	{
		// Unity's overloaded equality makes a destroyed camera compare equal to null, so a camera
		// unloaded with the old scene also triggers a retry.
		if(this.canvas.worldCamera == null)
		{
			DebugTools.Debugger.LogVerbose("Reconfiguring canvas camera.");
			this.Configure();
		}
	}
	#endregion
}
