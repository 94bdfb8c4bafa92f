// Stand-in for UnityEngine.Events.UnityEvent<T0>: an event with one argument.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
		}
	}
}
