// Part of the UnityEvent stand-in: a call saved with the object (target, method, optional argument).
using System;
using System.Reflection;

namespace UnityEngine.Events
{
	internal sealed class PersistentCall
	{
		internal Object target;
		internal string methodName;
		internal object argument;

		internal void Invoke(object[] eventArgs)
		{
			if (target == null)
				return;
			var method = Find(eventArgs);
			if (method == null)
			{
				Debug.LogError("Missing method " + methodName + " on " + target.GetType().Name);
				return;
			}
			var parameters = method.GetParameters();
			object[] args;
			if (parameters.Length == 0)
				args = new object[0];
			else if (argument != null)
				args = new[] { Convert(argument, parameters[0].ParameterType) };
			else
				args = eventArgs;
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		MethodInfo Find(object[] eventArgs)
		{
			var count = argument != null ? 1 : eventArgs.Length;
			MethodInfo fallback = null;
			for (var t = target.GetType(); t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
						continue;
					var n = m.GetParameters().Length;
					if (n == count)
						return m;
					if (n == 0)
						fallback = m;
				}
			return fallback;
		}

		internal static object Convert(object value, Type type)
		{
			if (type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
