namespace DebugTools
{
	/// <summary>
	/// Colour a message is printed in. Both casings of green and yellow are in use.
	/// </summary>
	public enum LogColor
	{
		White,
		Green,
		Purple,
		Yellow,
		green,
		yellow
	}
}
