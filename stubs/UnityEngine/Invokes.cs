// Part of the engine stand-in: MonoBehaviour.Invoke and InvokeRepeating, by method name on scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
			public bool cancelled;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
		{
			entries.Add(new Entry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (var e in entries.ToArray())
				if ((object)e.owner == owner && (method == null || e.method == method))
					Remove(e);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (var e in entries)
				if ((object)e.owner == owner && (method == null || e.method == method))
					return true;
			return false;
		}

		internal static void Run()
		{
			foreach (var e in entries.ToArray())
			{
				if (e.cancelled)
					continue;
				if (e.owner == null)
				{
					Remove(e);
					continue;
				}
				if (Time.time < e.due)
					continue;
				if (e.repeat > 0f)
					e.due += e.repeat;
				else
					Remove(e);
				var method = Messages.Find(e.owner.GetType(), e.method, 0);
				if (method == null)
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else
					Messages.Call(e.owner, method, new object[0]);
			}
		}

		static void Remove(Entry e)
		{
			e.cancelled = true;
			entries.Remove(e);
		}

		internal static void Clear()
		{
			entries.Clear();
		}
	}
}
