/*
 * Styling options that the Debugger log methods accept as an optional argument.
 */
namespace DebugTools
{
	public enum LogStyle
	{
		None,
		Normal
	}
}
