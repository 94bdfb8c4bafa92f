// Stand-in for UnityEngine.Resources: loads text, data assets and prefabs from JSON files under Resources.Root; art is a placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] extensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			var key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && found != null)
				return found;
			found = Read(path, systemTypeInstance);
			if ((object)found != null)
				cache[key] = found;
			return found;
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The asset is loaded at once, before the request is returned, unlike Unity, where a
			// LoadAsync request finishes over later frames.
			return new ResourceRequest { loaded = Load(path, type) };
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return LoadAsync(path, typeof(Object));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			// Placeholders hold no memory worth releasing.
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded, unlike Unity, which releases assets no longer referenced.
			return new AsyncOperation();
		}

		internal static void Clear()
		{
			cache.Clear();
			prefabs.Clear();
		}

		static bool IsArt(Type type)
		{
			return typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type)
				|| typeof(AudioClip).IsAssignableFrom(type) || typeof(AnimationClip).IsAssignableFrom(type)
				|| typeof(Material).IsAssignableFrom(type) || typeof(PhysicsMaterial2D).IsAssignableFrom(type);
		}

		static Object Read(string path, Type type)
		{
			string extension;
			var text = ReadText(path, out extension);
			var name = path.Substring(path.LastIndexOf('/') + 1);
			if (text == null)
				return IsArt(type) ? Named((Object)Activator.CreateInstance(type, true), name) : null;
			if (type == typeof(TextAsset))
				return Named(new TextAsset(text), name);
			if (type == typeof(Object))
				return extension == ".json" && IsPrefab(text) ? Prefab(path, text) : Named(new TextAsset(text), name);
			if (type == typeof(GameObject))
				return Prefab(path, text);
			if (typeof(Component).IsAssignableFrom(type))
				return Prefab(path, text).GetComponent(type);
			var asset = (Object)Activator.CreateInstance(type, true);
			using (var doc = JsonDocument.Parse(text))
				Serialized.Fill(asset, doc.RootElement, null);
			Named(asset, name);
			if (asset is ScriptableObject)
				Messages.Send(asset, "OnEnable");
			return asset;
		}

		static Object Named(Object asset, string name)
		{
			asset.name = name;
			return asset;
		}

		static string ReadText(string path, out string extension)
		{
			foreach (var ext in extensions)
			{
				var file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
				{
					extension = ext;
					return File.ReadAllText(file);
				}
			}
			extension = null;
			return null;
		}

		static bool IsPrefab(string text)
		{
			using (var doc = JsonDocument.Parse(text))
				return doc.RootElement.ValueKind == JsonValueKind.Object
					&& (doc.RootElement.TryGetProperty("components", out _) || doc.RootElement.TryGetProperty("children", out _));
		}

		static GameObject Prefab(string path, string text)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab))
				return prefab;
			using (var doc = JsonDocument.Parse(text))
				prefab = PrefabLoader.Load(doc.RootElement);
			prefabs[path] = prefab;
			return prefab;
		}
	}
}
