/*
 * Destroys every child of a Transform.
 */
using UnityEngine;

public static class TransformExtensions
{
    
	public static void DestroyChildren(this Transform t) 
	{
		while(t.childCount!=0) {
			Transform child = t.GetChild(0);
			// Destroy is deferred, so unparenting drops childCount now; otherwise the loop never
			// ends.
			child.parent = null;
			GameObject.Destroy(child.gameObject);
		}
	}
    
}
