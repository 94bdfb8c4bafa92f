/*
 * Sends game messages to the Unity console, each prefixed with its level and the lower-case name
 * of its colour in brackets; warnings and errors use the console's matching severities.
 */
using UnityEngine;

namespace DebugTools
{
	/// <summary>
	/// Game log: each message goes to the engine log with its level and colour name.
	/// </summary>
	public static class Debugger
	{
		public static void LogVerbose(string message, LogColor color = LogColor.White, LogStyle style = LogStyle.None)
		{
			Debug.Log(Format("VERBOSE", message, color));
		}

		public static void LogDebug(string message, LogColor color = LogColor.White, LogStyle style = LogStyle.None)
		{
			Debug.Log(Format("DEBUG", message, color));
		}

		public static void LogInfo(string message, LogColor color = LogColor.White, LogStyle style = LogStyle.None)
		{
			Debug.Log(Format("INFO", message, color));
		}

		public static void LogWarning(string message, LogColor color = LogColor.White, LogStyle style = LogStyle.None)
		{
			Debug.LogWarning(Format("WARNING", message, color));
		}

		public static void LogError(string message, LogColor color = LogColor.White, LogStyle style = LogStyle.None)
		{
			Debug.LogError(Format("ERROR", message, color));
		}

		private static string Format(string level, string message, LogColor color)
		{
			// For example, LogDebug("x") gives "[DEBUG][white] x", because the colour prints as
			// its enum name in lower case.
			return string.Format("[{0}][{1}] {2}", level, color.ToString().ToLowerInvariant(), message);
		}
	}
}
