// Stand-in for UnityEngine.Events.UnityEvent: an event without arguments.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		/// <summary>
		/// Unlike Unity's UnityEvent, this stub has no RemoveListener or RemoveAllListeners, so a
		/// listener added here stays for the life of the event.
		/// </summary>
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (var call in listeners.ToArray())
				call();
		}
	}
}
