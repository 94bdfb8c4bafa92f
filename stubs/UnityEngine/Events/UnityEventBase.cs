// Stand-in for UnityEngine.Events.UnityEventBase: persistent calls saved with the object, then runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>
		/// Unity's runtime UnityEventBase has no public way to add a persistent call; there they
		/// are set in the Inspector or through the editor-only UnityEventTools.
		/// </summary>
		public void AddPersistentCall(Object target, string methodName, object arg)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = arg });
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (var call in persistentCalls.ToArray())
				call.Invoke(args);
		}

		internal UnityEventBase CloneWith(Func<Object, Object> remap)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var call in persistentCalls)
				copy.persistentCalls.Add(new PersistentCall { target = remap(call.target), methodName = call.methodName, argument = call.argument });
			return copy;
		}
	}
}
