/*
 * Turns a container into keyed calls on a DataContextWriter. Write puts the DataClass header, then
 * WriteMembers gives the container its BeforeWrite call and sends each member through WriteValue,
 * which recurses into children, lists, dictionaries and plain objects. Each nested value is
 * bracketed by BeginWrite and EndWrite under its member's key, and Flush runs once, after the
 * whole tree is written. DataSerializerReader must mirror every one of these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Writes a container into a context: the header of its DataClass, then its members in order.
	/// A child container writes its version before its members; a list or dictionary writes its
	/// count before its items; a class without data attributes writes its public members; every
	/// reference first writes whether it is there.
	/// </summary>
	public class DataSerializerWriter
	{
		private readonly DataContextWriter m_context;
		private readonly string m_contextName;

		public DataSerializerWriter(DataContextWriter context, string contextName)
		{
			m_context = context;
			m_contextName = contextName;
		}

		public void Write(DataContainer container)
		{
			DataClassAttribute dataClass = DataContainer.GetDataClass(container.GetType());
			m_context.WriteHeader(dataClass.Token, dataClass.Version, dataClass.MasterVersion);
			WriteMembers(container);
			m_context.Flush();
		}

		private void WriteMembers(DataContainer container)
		{
			// BeforeWrite runs before any member value is fetched, so whatever it changes in the
			// container is what gets saved.
			container.BeforeWrite(this, m_contextName);
			foreach (DataMember member in DataMember.Of(container.GetType()))
			{
				WriteValue(member.Name, member.Type, member.GetValue(container));
			}
		}

		private void WriteValue(string key, Type type, object value)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime))
			{
				WriteSimple(key, type, value);
				return;
			}
			// The presence flag is written even for null, so the reader can return null without
			// reading any further data.
			m_context.WriteBool(key, value != null);
			if (value == null)
			{
				return;
			}
			if (type == typeof(string))
			{
				m_context.WriteString(key, (string)value);
			}
			else if (type == typeof(byte[]))
			{
				m_context.WriteBytes(key, (byte[])value);
			}
			else if (value is ICryptedData)
			{
				ICryptedData crypted = (ICryptedData)value;
				WriteValue(key, crypted.ValueType, crypted.Value);
			}
			else if (value is DataContainer)
			{
				WriteChild(key, (DataContainer)value);
			}
			else if (value is IDictionary)
			{
				WriteDictionary(key, (IDictionary)value);
			}
			else if (value is IList)
			{
				WriteList(key, (IList)value);
			}
			else
			{
				WritePlain(key, value);
			}
		}

		private void WriteSimple(string key, Type type, object value)
		{
			if (type.IsEnum)
			{
				// Enums are widened to long whatever their underlying type, so a ulong-based value
				// above long.MaxValue makes Convert.ToInt64 throw OverflowException.
				m_context.WriteLong(key, Convert.ToInt64(value));
			}
			else if (type == typeof(bool))
			{
				m_context.WriteBool(key, (bool)value);
			}
			else if (type == typeof(byte))
			{
				m_context.WriteByte(key, (byte)value);
			}
			else if (type == typeof(sbyte))
			{
				m_context.WriteSByte(key, (sbyte)value);
			}
			else if (type == typeof(short))
			{
				m_context.WriteShort(key, (short)value);
			}
			else if (type == typeof(ushort))
			{
				m_context.WriteUShort(key, (ushort)value);
			}
			else if (type == typeof(int))
			{
				m_context.WriteInt(key, (int)value);
			}
			else if (type == typeof(uint))
			{
				m_context.WriteUInt(key, (uint)value);
			}
			else if (type == typeof(long))
			{
				m_context.WriteLong(key, (long)value);
			}
			else if (type == typeof(ulong))
			{
				m_context.WriteULong(key, (ulong)value);
			}
			else if (type == typeof(float))
			{
				m_context.WriteFloat(key, (float)value);
			}
			else if (type == typeof(double))
			{
				m_context.WriteDouble(key, (double)value);
			}
			else if (type == typeof(char))
			{
				m_context.WriteChar(key, (char)value);
			}
			else if (type == typeof(decimal))
			{
				m_context.WriteDecimal(key, (decimal)value);
			}
			else if (type == typeof(DateTime))
			{
				m_context.WriteDateTime(key, (DateTime)value);
			}
			else
			{
				throw new NotSupportedException("[DataSerializerWriter] - Type not supported: " + type);
			}
		}

		private void WriteChild(string key, DataContainer child)
		{
			m_context.BeginWrite(key);
			// Writes the child class's own version rather than the root's, so a root at version 5
			// holding a child class at version 2 writes 2 here.
			m_context.WriteUInt(key, DataContainer.GetDataClass(child.GetType()).Version);
			WriteMembers(child);
			m_context.EndWrite(key);
		}

		private void WriteList(string key, IList list)
		{
			// The item type comes from the list's runtime type; for example, a List<string>
			// holding "a" and null writes the count 2, then true and "a", then false.
			Type itemType = ItemTypes.Of(list.GetType(), typeof(IList<>))[0];
			m_context.BeginWrite(key);
			m_context.WriteInt(key, list.Count);
			foreach (object item in list)
			{
				WriteValue(key, itemType, item);
			}
			m_context.EndWrite(key);
		}

		private void WriteDictionary(string key, IDictionary dictionary)
		{
			Type[] itemTypes = ItemTypes.Of(dictionary.GetType(), typeof(IDictionary<,>));
			m_context.BeginWrite(key);
			m_context.WriteInt(key, dictionary.Count);
			foreach (DictionaryEntry entry in dictionary)
			{
				// Entries follow the dictionary's enumeration order, with each key written before
				// its value.
				WriteValue(key, itemTypes[0], entry.Key);
				WriteValue(key, itemTypes[1], entry.Value);
			}
			m_context.EndWrite(key);
		}

		private void WritePlain(string key, object value)
		{
			m_context.BeginWrite(key);
			// Unlike WriteChild, no version comes before these members, and the member list from
			// PlainOf alone decides what is written.
			foreach (DataMember member in DataMember.PlainOf(value.GetType()))
			{
				WriteValue(member.Name, member.Type, member.GetValue(value));
			}
			m_context.EndWrite(key);
		}
	}
}
