using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Moves this object to follow the mouse so its trigger collider can overlap 3D UI colliders.
	/// </summary>
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{

		/// <summary>
		/// Both sensitivities start at 0, which pins the cursor at x 0, y -1 until they are set.
		/// </summary>
		public float xSens;		//Mouse sensitivity for X-axis
		public float ySens;		//Mouse sensitivity for Y-axis

		//The resting (or current) collider that the cursor is over
		private Collider currentCollider;

		/// <summary>
		/// Runs every frame. A click only submits when a collider is currently recorded from a
		/// trigger enter.
		/// </summary>
		private void Update()
		{

			//Update the cursor position to the mouse position
			Vector3 p = new Vector3();
			p.x = Input.mousePosition.x * xSens;
			// With ySens 0.01, a mouse y of 200 gives 2 - 1 = 1. With xSens 0.01, a mouse x of 300
			// gives x 3.
			p.y = Input.mousePosition.y * ySens - 1;
			// Keeping the current z leaves the cursor on its own depth plane.
			p.z = transform.position.z;
			transform.position = p;

			//Update the cursor position in the VRInputManager
			VRInputModule.cursorPosition = transform.position;

			//Mouse click (now touch) method
			if (Input.GetMouseButtonDown(0))
			{
				//Check if the last collider is valid
				if (currentCollider)
				{

					//Press the last collider we entered.
					VRInputModule.PointerSubmit(currentCollider.gameObject);

				}

			}

		}

		//When the pointer collider overlaps a 3D collider, pass the event to our pointer manager.
		private void OnTriggerEnter(Collider other)
		{
			//Pointer entered
			VRInputModule.PointerEnter(other.gameObject);

			//Set the last Valid Collider
			currentCollider = other;

		}

		//When the pointer collider exits a 3D collider, pass the event to our pointer manager
		private void OnTriggerExit(Collider other)
		{
			//Pointer exit
			VRInputModule.PointerExit(other.gameObject);

			//Clear the last valid collider.
			currentCollider = null;
		}
	}
}
