using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.Data
{
	/// <summary>
	/// A saved field or property of a data class: its key, the version that added it, its default
	/// and whether it is a child. Members come in a fixed order: base class first, then
	/// declaration order.
	/// </summary>
	internal sealed class DataMember
	{
		private const BindingFlags DECLARED = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, List<DataMember>> s_dataMembers = new Dictionary<Type, List<DataMember>>();
		private static readonly Dictionary<Type, List<DataMember>> s_plainMembers = new Dictionary<Type, List<DataMember>>();

		public readonly string Name;
		public readonly uint Version;
		public readonly object DefaultValue;
		public readonly bool IsChild;
		public readonly Type Type;

		private readonly FieldInfo m_field;
		private readonly PropertyInfo m_property;

		private DataMember(MemberInfo member, string name, uint version, object defaultValue, bool isChild)
		{
			Name = name;
			Version = version;
			DefaultValue = defaultValue;
			IsChild = isChild;
			m_field = member as FieldInfo;
			m_property = member as PropertyInfo;
			Type = m_field != null ? m_field.FieldType : m_property.PropertyType;
		}

		public object GetValue(object target)
		{
			return m_field != null ? m_field.GetValue(target) : m_property.GetValue(target, null);
		}

		public void SetValue(object target, object value)
		{
			if (m_field != null)
			{
				m_field.SetValue(target, value);
			}
			else
			{
				m_property.SetValue(target, value, null);
			}
		}

		/// <summary>
		/// A child gets a new empty instance; a value gets its default when the attribute names
		/// one, and keeps what the constructor gave it otherwise.
		/// </summary>
		public void SetDefault(object target)
		{
			if (IsChild)
			{
				SetValue(target, Activator.CreateInstance(Type, true));
			}
			else if (typeof(ICryptedData).IsAssignableFrom(Type))
			{
				ICryptedData crypted = (ICryptedData)(GetValue(target) ?? Activator.CreateInstance(Type));
				if (DefaultValue != null)
				{
					crypted.Value = ConvertTo(DefaultValue, crypted.ValueType);
				}
				SetValue(target, crypted);
			}
			else if (DefaultValue != null)
			{
				SetValue(target, ConvertTo(DefaultValue, Type));
			}
		}

		public static object ConvertTo(object value, Type type)
		{
			if (type.IsEnum)
			{
				return Enum.ToObject(type, value);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The [Data] and [Child] members of a data class.
		/// </summary>
		public static List<DataMember> Of(Type type)
		{
			List<DataMember> members;
			if (!s_dataMembers.TryGetValue(type, out members))
			{
				members = new List<DataMember>();
				foreach (Type declaring in Hierarchy(type))
				{
					foreach (MemberInfo info in Declared(declaring))
					{
						DataAttribute data = info.GetCustomAttribute<DataAttribute>();
						ChildAttribute child = info.GetCustomAttribute<ChildAttribute>();
						if (data != null)
						{
							members.Add(new DataMember(info, data.Name, data.Version, data.DefaultValue, false));
						}
						else if (child != null)
						{
							members.Add(new DataMember(info, child.Name, child.Version, null, true));
						}
					}
				}
				s_dataMembers[type] = members;
			}
			return members;
		}

		/// <summary>
		/// The public fields and read-write properties of a class that has no data attributes.
		/// </summary>
		public static List<DataMember> PlainOf(Type type)
		{
			List<DataMember> members;
			if (!s_plainMembers.TryGetValue(type, out members))
			{
				members = new List<DataMember>();
				foreach (Type declaring in Hierarchy(type))
				{
					foreach (MemberInfo info in Declared(declaring))
					{
						FieldInfo field = info as FieldInfo;
						PropertyInfo property = info as PropertyInfo;
						bool saved = field != null
							? field.IsPublic && !field.IsInitOnly
							: property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0;
						if (saved)
						{
							members.Add(new DataMember(info, info.Name, 0, null, false));
						}
					}
				}
				s_plainMembers[type] = members;
			}
			return members;
		}

		private static IEnumerable<Type> Hierarchy(Type type)
		{
			List<Type> types = new List<Type>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				types.Insert(0, t);
			}
			return types;
		}

		private static IEnumerable<MemberInfo> Declared(Type type)
		{
			IEnumerable<MemberInfo> fields = type.GetFields(DECLARED).Where(f => !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)).OrderBy(f => f.MetadataToken);
			IEnumerable<MemberInfo> properties = type.GetProperties(DECLARED).OrderBy(p => p.MetadataToken);
			return fields.Concat(properties);
		}
	}
}
