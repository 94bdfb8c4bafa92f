/*
 * Makes a click on the Button of the same object call Back on the scene's WindowManager; Awake
 * fetches the button before Start attaches the listener.
 */
using UnityEngine.UI;
using UnityEngine;
using ElmeNex.Core.Utils;

public class PopupCloseInput : MonoBehaviour {

	Button button;

	public void Awake() {
        this.button = gameObject.GetComponent<Button>();
    }

	// Use this for initialization
	public void Start () {
		button.onClick.AddListener(OnClick);
	}

	void OnClick () {

		WindowManager manager = FindObjectOfType(typeof(WindowManager)) as WindowManager;
		manager.Back ();
	}
}
