using UnityEngine;

/// <summary>
/// The head or the foot of a player (tag "Head" or "Foot"). The foot kicks the ball with kickForce
/// while its player plays the kick; the head sends it with headshotForce while a header is allowed.
/// The foot also tells whether it stands on the floor.
/// </summary>
public class FootController : MonoBehaviour {

	public Vector2 kickForce;

	public Vector2 headshotForce;

	public bool headshotAllowed;									//Set by the player while a header is on; cleared when he lands.

	public bool footOnGround;

	private Transform owner;										//The player this part belongs to: the nearest parent with a Rigidbody2D.

	private Animator ownerAnimator;

	private void Start() {

		owner = transform.parent;

		while (owner.parent != null && owner.GetComponent<Rigidbody2D>() == null) {

			owner = owner.parent;
		}

		ownerAnimator = owner.GetComponentInChildren<Animator>();
	}

	private void OnCollisionEnter2D(Collision2D collision) {

		Touch(collision.gameObject);
	}

	private void OnCollisionExit2D(Collision2D collision) {

		Leave(collision.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D collider) {

		Touch(collider.gameObject);
	}

	private void OnTriggerStay2D(Collider2D collider) {

		Touch(collider.gameObject);
	}

	private void OnTriggerExit2D(Collider2D collider) {

		Leave(collider.gameObject);
	}

	private void Touch(GameObject other) {

		if (other.tag == "Floor" && gameObject.tag == "Foot") {

			footOnGround = true;

		} else if (other.tag == "Ball") {

			HitTheBall(other);
		}
	}

	private void Leave(GameObject other) {

		if (other.tag == "Floor" && gameObject.tag == "Foot") {

			footOnGround = false;
		}
	}

	private void HitTheBall(GameObject ball) {

		Rigidbody2D ballRigidbody = ball.GetComponent<Rigidbody2D>();

		if (ballRigidbody.isKinematic) {

			return;
		}

		if (gameObject.tag == "Foot" && IsKicking()) {

			ballRigidbody.velocity = new Vector2(Forward(ball) * kickForce.x, kickForce.y);

		} else if (gameObject.tag == "Head" && HeaderAllowed()) {

			ballRigidbody.velocity = new Vector2(Forward(ball) * headshotForce.x, headshotForce.y);
		}
	}

	/// <summary>
	/// The player allows a header on the first of his FootControllers, head or foot.
	/// </summary>
	private bool HeaderAllowed() {

		foreach (FootController part in owner.GetComponentsInChildren<FootController>()) {

			if (part.headshotAllowed) {

				return true;
			}
		}

		return false;
	}

	private bool IsKicking() {

		return ownerAnimator != null &&
			   ownerAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Foot_Shot");
	}

	/// <summary>
	/// Towards the rival goal: right for the player on the left side, left for the one on the right.
	/// A player without a side (the menu's) shoots away from himself.
	/// </summary>
	private float Forward(GameObject ball) {

		PlayerController playerController = owner.GetComponent<PlayerController>();

		if (playerController != null) {

			return playerController.playerPosition == GameManager.SidePositions.Left ? 1f : -1f;
		}

		AI ai = owner.GetComponent<AI>();

		if (ai != null) {

			return ai.playerPosition == GameManager.SidePositions.Left ? 1f : -1f;
		}

		return ball.transform.position.x >= owner.position.x ? 1f : -1f;
	}
}
