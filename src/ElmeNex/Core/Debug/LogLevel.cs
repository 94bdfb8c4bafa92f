/*
 * Names log levels, and verbose is the only level defined.
 */
namespace ElmeNex.Core.Debug
{
	public enum LogLevel
	{
		VERBOSE
	}
}
