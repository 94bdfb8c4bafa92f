using UnityEngine;

/// <summary>
/// A part of a power-up worn on the player's foot (the kick power-ups, e.g. MultiKick). While worn
/// it is found among the player's children by its name.
/// </summary>
public class PowerUpTypeC : MonoBehaviour {

	public void AttachTo(GameObject player) {

		foreach (FootController footController in player.GetComponentsInChildren<FootController>()) {

			if (footController.gameObject.tag == "Foot") {

				transform.SetParent(footController.transform);

				transform.localPosition = Vector3.zero;
			}
		}
	}
}
