using UnityEngine;

/// <summary>
/// A part of a power-up worn on the player's head (the header power-ups, e.g. MediumHeadTele).
/// While worn it is found among the player's children by its name.
/// </summary>
public class PowerUpTypeE : MonoBehaviour {

	public void AttachTo(GameObject player) {

		foreach (FootController footController in player.GetComponentsInChildren<FootController>()) {

			if (footController.gameObject.tag == "Head") {

				transform.SetParent(footController.transform);

				transform.localPosition = Vector3.zero;
			}
		}
	}
}
