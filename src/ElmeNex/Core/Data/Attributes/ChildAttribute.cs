using System;

namespace ElmeNex.Core.Data.Attributes
{
	/// <summary>
	/// Marks a field or property holding a nested container or collection. A new container
	/// gets a new empty instance of it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class ChildAttribute : Attribute
	{
		public readonly string Name;
		public readonly uint Version;

		public ChildAttribute(string name, uint version = 0)
		{
			Name = name;
			Version = version;
		}
	}
}
