using System;
using System.Reflection;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization;

namespace ElmeNex.Core.Data
{
	/// <summary>
	/// Base of every saved class. Its [Data] members are saved values and its [Child] members
	/// nested containers or collections. A new container starts with the attribute defaults and
	/// an empty instance of every child.
	/// </summary>
	public abstract class DataContainer
	{
		protected DataContainer()
		{
			DefaultInitWithProperties();
		}

		private void DefaultInitWithProperties()
		{
			DefaultPreInitWithPropertiesCustom();
			foreach (DataMember member in DataMember.Of(GetType()))
			{
				member.SetDefault(this);
			}
			DefaultPostInitWithPropertiesCustom();
		}

		protected virtual void DefaultPreInitWithPropertiesCustom()
		{
		}

		protected virtual void DefaultPostInitWithPropertiesCustom()
		{
		}

		/// <summary>
		/// Runs after the members were read. Returning false rejects the data.
		/// </summary>
		protected virtual bool DeserializeCustom(DataSerializerReader data, uint dataVersion, string context)
		{
			return true;
		}

		/// <summary>
		/// Runs before the members are written.
		/// </summary>
		protected virtual void SerializeCustom(DataSerializerWriter data, string context)
		{
		}

		internal bool AfterRead(DataSerializerReader data, uint dataVersion, string context)
		{
			return DeserializeCustom(data, dataVersion, context);
		}

		internal void BeforeWrite(DataSerializerWriter data, string context)
		{
			SerializeCustom(data, context);
		}

		/// <summary>
		/// The DataClass of a type; a type without one is saved under its name at version 0.
		/// </summary>
		internal static DataClassAttribute GetDataClass(Type type)
		{
			return type.GetCustomAttribute<DataClassAttribute>() ?? new DataClassAttribute(type.Name);
		}
	}
}
