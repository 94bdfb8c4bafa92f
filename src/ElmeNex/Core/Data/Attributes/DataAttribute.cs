using System;

namespace ElmeNex.Core.Data.Attributes
{
	/// <summary>
	/// Marks a field or property as a saved value. Version is the data version that added it; the
	/// default value is set on every new container. The later arguments are editor metadata, not
	/// used by the save.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class DataAttribute : Attribute
	{
		public readonly string Name;
		public readonly uint Version;
		public readonly object DefaultValue;

		public DataAttribute(string name, uint version = 0, object defaultValue = null, bool crypted = false, object range = null, bool readOnly = false, bool hidden = false, string description = "")
		{
			Name = name;
			Version = version;
			DefaultValue = defaultValue;
		}
	}
}
