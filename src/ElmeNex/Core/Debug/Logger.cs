namespace ElmeNex.Core.Debug
{
	/// <summary>
	/// Framework log: formats the message and prints it to the engine log with its level.
	/// </summary>
	public static class Logger
	{
		public static void LogInfo(LogLevel level, string format, params object[] args)
		{
			UnityEngine.Debug.Log(string.Format("[{0}] {1}", level, string.Format(format, args)));
		}
	}
}
