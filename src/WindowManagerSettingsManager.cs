/*
 * Gives access to the WindowManagerSettings asset and loads it on demand from Resources.
 */
using DebugTools;
using UnityEngine;

public static class WindowManagerSettingsManager
{
	public const string resources = "Assets/ElmeNex/GUI/Resources";
	
	public static WindowManagerSettings settings;
	
	public static WindowManagerSettings Settings
	{
		get
		{
			// If loading fails, the getter returns null and tries loading again on each later
			// access.
			if(settings == null)
			{
				LoadSettings();
			}
            return settings;
		}
		private set
		{ 
			settings = value;
		}
	}
	
	public static void LoadSettings()
	{
		Debugger.LogInfo("Loading settings from scriptable object.");		
		// Looks for an asset named "WindowManagerSettings" in any Resources folder.
		settings = Resources.Load("WindowManagerSettings", typeof(WindowManagerSettings)) as WindowManagerSettings;
		if (settings == null) 
		{
			Debugger.LogError("There are no settings to load.");
		}	
	}
}
