using System;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Thrown when a context has nothing to read, such as a save file that does not exist yet.
	/// </summary>
	public class NoDataException : Exception
	{
		public NoDataException(string message) : base(message)
		{
		}
	}
}
