using System;

namespace ElmeNex.Core.Data
{
	/// <summary>
	/// Untyped view of a CryptedData value, for the serializers and default values.
	/// </summary>
	internal interface ICryptedData
	{
		Type ValueType { get; }

		object Value { get; set; }
	}
}
