using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A control whose Action runs when the Button on the same object is clicked, unless the
/// InputManager is locked.
/// </summary>
public abstract class GUIInput : MonoBehaviour
{
	protected void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	private void OnClick()
	{
		if (!Singleton<InputManager>.Instance.IsLocked)
		{
			Action();
		}
	}

	public abstract void Action();
}
