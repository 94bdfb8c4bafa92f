using System;

namespace ElmeNex.Core.Data.Attributes
{
	/// <summary>
	/// Tags a data class with the token written in its save header, its data version and the
	/// master version of the save format.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DataClassAttribute : Attribute
	{
		public readonly string Token;
		public readonly uint Version;
		public readonly uint MasterVersion;

		public DataClassAttribute(string token, uint version = 0, uint masterVersion = 0)
		{
			Token = token;
			Version = version;
			MasterVersion = masterVersion;
		}
	}
}
