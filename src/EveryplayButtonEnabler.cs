/*
 * Holds inspector references to two settings buttons and one settings label.
 */
using UnityEngine;

public class EveryplayButtonEnabler : MonoBehaviour {
	public GameObject everyplaySettingsButton;
	public GameObject languageSettingsButton;
	public GameObject everyplaySettingsInfoLabel;

	void OnEnable() {
	}
}
