namespace ElmeNex.Core.Data.Serialization.Interfaces
{
	/// <summary>
	/// A place data is read from or written to, such as a file or a stream.
	/// </summary>
	public interface IDataContext
	{
		bool IsValid { get; }

		void Close();
	}
}
