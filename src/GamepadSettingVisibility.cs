/*
 * Hides its own GameObject as soon as the component awakens.
 */
using UnityEngine;

public class GamepadSettingVisibility : MonoBehaviour {

	void Awake () {
		gameObject.SetActive(false);
	}
}
