/*
 * Rebuilds a container by walking the same member list and branch order as DataSerializerWriter,
 * so each read must consume exactly what the matching write produced. Read checks the header, then
 * ReadMembers fills the members and lets the container accept or reject them through AfterRead.
 * ReadValue picks a branch by declared type and recurses through ReadChild, ReadList,
 * ReadDictionary and ReadPlain, each bracketed by BeginRead and EndRead under the member's key.
 * The saved version is passed down the tree: the root uses the header version, and each child uses
 * the version stored at its start.
 */
using System;
using System.Collections;
using System.IO;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Reads a container back from a context in the order DataSerializerWriter wrote it. Members
	/// newer than the saved data version keep their defaults. Children are built from the
	/// declared member types.
	/// </summary>
	public class DataSerializerReader
	{
		private readonly DataContextReader m_context;
		private readonly string m_contextName;

		public DataSerializerReader(DataContextReader context, string contextName)
		{
			m_context = context;
			m_contextName = contextName;
		}

		/// <summary>
		/// Fills the container with the saved data. Data saved for another DataClass, or rejected by
		/// the container, throws InvalidDataException.
		/// </summary>
		public void Read(DataContainer container)
		{
			DataClassAttribute dataClass = DataContainer.GetDataClass(container.GetType());
			string token = m_context.ReadHeaderToken();
			uint version = m_context.ReadHeaderVersion();
			// The master version is read only to move past it, which keeps the header order of
			// token, version and master version.
			m_context.ReadMasterVersion();
			if (token != dataClass.Token)
			{
				throw new InvalidDataException("[DataSerializerReader] - Read: expected " + dataClass.Token + " data, found " + token);
			}
			ReadMembers(container, version);
		}

		private void ReadMembers(DataContainer container, uint version)
		{
			foreach (DataMember member in DataMember.Of(container.GetType()))
			{
				// Members added after the saved version were never written, so they are skipped
				// and keep the value the container already holds; for example, data saved at
				// version 2 skips a member of version 3.
				if (member.Version <= version)
				{
					// The current value is passed so that a CryptedData member is refilled in
					// place rather than replaced.
					member.SetValue(container, ReadValue(member.Name, member.Type, member.GetValue(container)));
				}
			}
			if (!container.AfterRead(this, version, m_contextName))
			{
				throw new InvalidDataException("[DataSerializerReader] - Read: " + container.GetType().Name + " rejected its data");
			}
		}

		/// <summary>
		/// Reads one value of the given type. A CryptedData is read into the one the member holds.
		/// </summary>
		private object ReadValue(string key, Type type, object current)
		{
			// Value types carry no presence flag, while every other type starts with the bool the
			// writer put first, and false yields null.
			if (type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime))
			{
				return ReadSimple(key, type);
			}
			if (!m_context.ReadBool(key))
			{
				return null;
			}
			if (type == typeof(string))
			{
				return m_context.ReadString(key);
			}
			if (type == typeof(byte[]))
			{
				return m_context.ReadBytes(key);
			}
			// The branch is chosen here by declared type, while the writer chooses by runtime
			// type, so a member's declared type must lead to the same branch its saved value took.
			if (typeof(ICryptedData).IsAssignableFrom(type))
			{
				ICryptedData crypted = (ICryptedData)(current ?? Activator.CreateInstance(type));
				crypted.Value = ReadValue(key, crypted.ValueType, null);
				return crypted;
			}
			if (typeof(DataContainer).IsAssignableFrom(type))
			{
				return ReadChild(key, type);
			}
			if (typeof(IDictionary).IsAssignableFrom(type))
			{
				return ReadDictionary(key, type);
			}
			if (typeof(IList).IsAssignableFrom(type))
			{
				return ReadList(key, type);
			}
			return ReadPlain(key, type);
		}

		private object ReadSimple(string key, Type type)
		{
			if (type.IsEnum)
			{
				return Enum.ToObject(type, m_context.ReadLong(key));
			}
			if (type == typeof(bool))
			{
				return m_context.ReadBool(key);
			}
			if (type == typeof(byte))
			{
				return m_context.ReadByte(key);
			}
			if (type == typeof(sbyte))
			{
				return m_context.ReadSByte(key);
			}
			if (type == typeof(short))
			{
				return m_context.ReadShort(key);
			}
			if (type == typeof(ushort))
			{
				return m_context.ReadUShort(key);
			}
			if (type == typeof(int))
			{
				return m_context.ReadInt(key);
			}
			if (type == typeof(uint))
			{
				return m_context.ReadUInt(key);
			}
			if (type == typeof(long))
			{
				return m_context.ReadLong(key);
			}
			if (type == typeof(ulong))
			{
				return m_context.ReadULong(key);
			}
			if (type == typeof(float))
			{
				return m_context.ReadFloat(key);
			}
			if (type == typeof(double))
			{
				return m_context.ReadDouble(key);
			}
			if (type == typeof(char))
			{
				return m_context.ReadChar(key);
			}
			if (type == typeof(decimal))
			{
				return m_context.ReadDecimal(key);
			}
			if (type == typeof(DateTime))
			{
				return m_context.ReadDateTime(key);
			}
			throw new NotSupportedException("[DataSerializerReader] - Type not supported: " + type);
		}

		private object ReadChild(string key, Type type)
		{
			DataContainer child = (DataContainer)Activator.CreateInstance(type, true);
			m_context.BeginRead(key);
			// This is the child class's own version, written by WriteChild, and it decides which
			// of the child's members are read.
			uint version = m_context.ReadUInt(key);
			ReadMembers(child, version);
			m_context.EndRead(key);
			return child;
		}

		private object ReadList(string key, Type type)
		{
			Type itemType = ItemTypes.Of(type, typeof(System.Collections.Generic.IList<>))[0];
			m_context.BeginRead(key);
			int count = m_context.ReadInt(key);
			// Arrays are sized from the count up front, while other lists need a constructor
			// without arguments, public or not, and receive each item through Add.
			IList list = type.IsArray ? Array.CreateInstance(itemType, count) : (IList)Activator.CreateInstance(type, true);
			for (int i = 0; i < count; i++)
			{
				object item = ReadValue(key, itemType, null);
				if (type.IsArray)
				{
					list[i] = item;
				}
				else
				{
					list.Add(item);
				}
			}
			m_context.EndRead(key);
			return list;
		}

		private object ReadDictionary(string key, Type type)
		{
			Type[] itemTypes = ItemTypes.Of(type, typeof(System.Collections.Generic.IDictionary<,>));
			m_context.BeginRead(key);
			int count = m_context.ReadInt(key);
			IDictionary dictionary = (IDictionary)Activator.CreateInstance(type, true);
			for (int i = 0; i < count; i++)
			{
				object itemKey = ReadValue(key, itemTypes[0], null);
				// Keys and values alternate with the key first, and a repeated or null key makes
				// Add throw.
				dictionary.Add(itemKey, ReadValue(key, itemTypes[1], null));
			}
			m_context.EndRead(key);
			return dictionary;
		}

		private object ReadPlain(string key, Type type)
		{
			object value = Activator.CreateInstance(type, true);
			m_context.BeginRead(key);
			// Plain objects store no version and always start as a fresh instance, so every member
			// PlainOf lists is read and any CryptedData inside is created anew.
			foreach (DataMember member in DataMember.PlainOf(type))
			{
				member.SetValue(value, ReadValue(member.Name, member.Type, null));
			}
			m_context.EndRead(key);
			return value;
		}
	}
}
