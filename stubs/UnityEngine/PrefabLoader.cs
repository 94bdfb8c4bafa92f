// Part of the engine stand-in: builds a prefab template from its JSON view file.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Load(JsonElement json)
		{
			var pending = new List<KeyValuePair<Component, JsonElement>>();
			var root = Build(json, null, pending);
			foreach (var entry in pending)
				Serialized.Fill(entry.Key, entry.Value, root);
			return root;
		}

		static GameObject Build(JsonElement json, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
		{
			var go = new GameObject(json.TryGetProperty("name", out var name) ? name.GetString() : "GameObject", true);
			if ((object)parent != null)
				go.transform.Attach(parent);
			if (json.TryGetProperty("active", out var active))
				go.activeFlag = active.GetBoolean();
			if (json.TryGetProperty("tag", out var tag))
				go.tag = tag.GetString();
			if (json.TryGetProperty("layer", out var layer))
				go.layer = layer.GetInt32();
			if (json.TryGetProperty("components", out var components))
				foreach (var entry in components.EnumerateArray())
				{
					var component = go.AddComponent(FindType(entry.GetProperty("type").GetString()));
					if (entry.TryGetProperty("fields", out var fields))
						pending.Add(new KeyValuePair<Component, JsonElement>(component, fields));
				}
			if (json.TryGetProperty("children", out var children))
				foreach (var child in children.EnumerateArray())
					Build(child, go.transform, pending);
			return go;
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var found))
				return found;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = assembly.GetType(name);
				if (found != null)
					break;
				foreach (var type in Types(assembly))
					if (type.Name == name && typeof(Component).IsAssignableFrom(type))
						found = type;
				if (found != null)
					break;
			}
			if (found == null)
				throw new ArgumentException("Unknown component type " + name);
			types[name] = found;
			return found;
		}

		static Type[] Types(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return System.Array.FindAll(e.Types, t => t != null);
			}
		}
	}
}
