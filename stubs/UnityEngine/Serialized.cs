// Part of the engine stand-in: fills fields from JSON as Unity's serializer would (prefabs, ScriptableObjects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Serialized
	{
		/// <summary>
		/// Public and non-public fields and properties are all set, so JSON can reach members
		/// Unity's serializer skips, such as private fields without SerializeField and any
		/// property.
		/// </summary>
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Sets the members named in a JSON object; root resolves {"ref": path} inside a prefab.
		internal static void Fill(object target, JsonElement json, GameObject root)
		{
			foreach (var property in json.EnumerateObject())
				Set(target, property.Name, property.Value, root);
		}

		internal static void Set(object target, string name, JsonElement value, GameObject root)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var field = t.GetField(name, Flags);
				if (field != null)
				{
					field.SetValue(target, Convert(value, field.FieldType, field.GetValue(target), root));
					return;
				}
				var property = t.GetProperty(name, Flags);
				if (property != null)
				{
					var existing = property.CanRead ? property.GetValue(target) : null;
					var converted = Convert(value, property.PropertyType, existing, root);
					if (property.CanWrite)
						property.SetValue(target, converted);
					return;
				}
			}
			Debug.LogWarning("No field " + name + " on " + target.GetType().Name);
		}

		internal static object Convert(JsonElement json, Type type, object existing, GameObject root)
		{
			if (json.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(UnityEventBase).IsAssignableFrom(type))
				return Event(json, type, (UnityEventBase)existing, root);
			if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("ref", out var path))
				return Reference(Find(root, path.GetString()), type);
			if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("asset", out var asset))
				return Asset(asset.GetString(), type);
			if (type == typeof(string))
				return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			if (type.IsEnum)
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			if (type == typeof(bool))
				return json.GetBoolean();
			if (type.IsPrimitive || type == typeof(decimal))
				return System.Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type) && json.ValueKind == JsonValueKind.String)
				return Asset(json.GetString(), type);
			if (type.IsArray)
				return Array(json, type.GetElementType(), root);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in Array(json, type.GetGenericArguments()[0], root))
					list.Add(item);
				return list;
			}
			var instance = existing ?? (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
			Fill(instance, json, root);
			return instance;
		}

		static System.Array Array(JsonElement json, Type elementType, GameObject root)
		{
			var array = System.Array.CreateInstance(elementType, json.GetArrayLength());
			var i = 0;
			foreach (var item in json.EnumerateArray())
				array.SetValue(Convert(item, elementType, null, root), i++);
			return array;
		}

		static UnityEventBase Event(JsonElement json, Type type, UnityEventBase existing, GameObject root)
		{
			var ev = existing ?? (UnityEventBase)Activator.CreateInstance(type, true);
			foreach (var call in json.EnumerateArray())
			{
				var target = Find(root, call.TryGetProperty("target", out var t) ? t.GetString() : "");
				var component = call.TryGetProperty("component", out var c) ? c.GetString() : "GameObject";
				object arg = null;
				if (call.TryGetProperty("arg", out var a))
					arg = Literal(a);
				Object receiver = component == "GameObject" ? (Object)target : target.GetComponent(component);
				if ((object)receiver == null)
					Debug.LogError("No component " + component + " on " + target.name + " for " + call.GetProperty("method").GetString());
				ev.AddPersistentCall(receiver, call.GetProperty("method").GetString(), arg);
			}
			return ev;
		}

		static object Literal(JsonElement json)
		{
			switch (json.ValueKind)
			{
				case JsonValueKind.String: return json.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number: return json.TryGetInt32(out var i) ? (object)i : json.GetDouble();
			}
			return null;
		}

		static GameObject Find(GameObject root, string path)
		{
			if (string.IsNullOrEmpty(path))
				return root;
			var found = root.transform.Find(path);
			if ((object)found == null)
				throw new ArgumentException("No object at path '" + path + "' in prefab " + root.name);
			return found.gameObject;
		}

		static object Reference(GameObject go, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)))
				return go;
			return go.GetComponent(type);
		}

		static object Asset(string path, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
			{
				var prefab = (GameObject)Resources.Load(path, typeof(GameObject));
				return (object)prefab == null ? null : prefab.GetComponent(type);
			}
			return Resources.Load(path, type);
		}
	}
}
