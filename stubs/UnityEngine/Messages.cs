// Part of the engine stand-in: calls script messages (Awake, Update, ...) by reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argumentCount)
		{
			var key = (type, name, argumentCount);
			if (cache.TryGetValue(key, out var found))
				return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argumentCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			cache[key] = found;
			return found;
		}

		internal static bool Has(Object target, string name, int argumentCount)
		{
			return Find(target.GetType(), name, argumentCount) != null;
		}

		internal static void Send(object target, string name, params object[] args)
		{
			var method = Find(target.GetType(), name, args.Length);
			if (method != null && (args.Length == 0 || method.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
				Call(target, method, args);
		}

		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				var result = method.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
