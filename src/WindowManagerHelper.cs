using UnityEngine;

public static class WindowManagerHelper
{
	/// <summary>
	/// Matches on exact name and includes inactive objects and the root object itself. It returns
	/// the first match found, or null if there is none.
	/// </summary>
	public static GameObject FindInHierarchy(GameObject gameObject, string name)
	{
		Transform[] childrens = gameObject.transform.GetComponentsInChildren<Transform>(true);
		foreach (var child in childrens) {
			if (child.gameObject.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}	
}
