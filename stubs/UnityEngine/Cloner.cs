// Part of the engine stand-in: Instantiate's deep copy of a hierarchy, re-pointing references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Keep = new object();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> placement)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)source == null)
			{
				var copy = (Object)memberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var clone = CopyTree(source, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			clone.name = source.name + "(Clone)";
			if (placement != null)
			{
				clone.transform.localPos = placement.Item1;
				clone.transform.localRot = placement.Item2;
			}
			if ((object)parent != null)
			{
				var worldPos = source.transform.position;
				var worldRot = source.transform.rotation;
				clone.transform.Attach(parent);
				if (worldPositionStays)
				{
					clone.transform.position = worldPos;
					clone.transform.rotation = worldRot;
				}
			}
			var subtree = clone.Subtree();
			foreach (var go in subtree)
			{
				go.template = false;
				Engine.Register(go);
			}
			foreach (var go in subtree)
				if (go.activeInHierarchy)
					Engine.Activate(go);
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, true);
			go.activeFlag = source.activeFlag;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			var t = go.transform.BecomeRect(source.transform.GetType());
			t.localPos = source.transform.localPos;
			t.localRot = source.transform.localRot;
			t.localScl = source.transform.localScl;
			map[source.transform] = t;
			for (var i = 1; i < source.components.Count; i++)
			{
				var original = source.components[i];
				var copy = (Component)Activator.CreateInstance(original.GetType(), true);
				copy.owner = go;
				if (copy is Behaviour behaviour)
					behaviour.isEnabled = ((Behaviour)original).isEnabled;
				go.components.Add(copy);
				map[original] = copy;
			}
			foreach (var child in source.transform.children)
				CopyTree(child.gameObject, map).transform.Attach(t);
			return go;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(Transform) || t == typeof(object);
		}

		static void CopyFields(object original, object copy, Dictionary<object, object> map)
		{
			for (var t = original.GetType(); !IsEngineBase(t); t = t.BaseType)
				foreach (var field in t.GetFields(Flags))
				{
					// Every instance field is copied, private ones included, except
					// [NonSerialized] ones and readonly references; Unity's Instantiate copies
					// only serialized fields and leaves the others at their initial values.
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly && !field.FieldType.IsValueType && field.FieldType != typeof(string))
						continue;
					var value = Remap(field.GetValue(original), map);
					if (value != Keep)
						field.SetValue(copy, value);
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object unityObject)
				return map.TryGetValue(unityObject, out var mapped) ? mapped : unityObject;
			if (value is UnityEventBase ev)
				return ev.CloneWith(target => (Object)Remap(target, map));
			if (value is Array array)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (var i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			var type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			// A [Serializable] object referenced from several fields stays shared in the copy
			// through map; Unity serializes such objects inline, so each field gets its own copy.
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && type.Namespace != "System.Collections.Generic")
			{
				if (map.TryGetValue(value, out var done))
					return done;
				var copy = memberwiseClone.Invoke(value, null);
				map[value] = copy;
				for (var t = type; t != typeof(object); t = t.BaseType)
					foreach (var field in t.GetFields(Flags))
					{
						var fieldValue = Remap(field.GetValue(value), map);
						if (fieldValue != Keep)
							field.SetValue(copy, fieldValue);
					}
				return copy;
			}
			return Keep;
		}
	}
}
