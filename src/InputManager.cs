using System.Collections.Generic;
using ElmeNex.Core.Utils;

/// <summary>
/// Locks the GUI inputs while any lock context (window animation, purchase) is active.
/// </summary>
public class InputManager : PersistentSingleton<InputManager>
{
	private HashSet<InputManagerLockContext> lockContexts = new HashSet<InputManagerLockContext>();

	public bool IsLocked
	{
		get { return lockContexts.Count > 0; }
	}

	public void AddLockContext(InputManagerLockContext context)
	{
		lockContexts.Add(context);
	}

	public void RemoveLockContext(InputManagerLockContext context)
	{
		lockContexts.Remove(context);
	}
}
