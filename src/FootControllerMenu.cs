using UnityEngine;

/// <summary>
/// The head of the menu's player: while a header is allowed, the menu ball (named "Ball") that
/// touches it is sent away from the player with headshotForce.
/// </summary>
public class FootControllerMenu : MonoBehaviour {

	public bool headshotAllowed;

	public Vector2 headshotForce = new Vector2(6f, 6f);

	private Transform owner;										//The menu player: the nearest parent with a Rigidbody2D.

	private void Start() {

		owner = transform.parent;

		while (owner.parent != null && owner.GetComponent<Rigidbody2D>() == null) {

			owner = owner.parent;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision) {

		HitTheBall(collision.gameObject);
	}

	private void OnTriggerEnter2D(Collider2D collider) {

		HitTheBall(collider.gameObject);
	}

	private void HitTheBall(GameObject ball) {

		if (ball.name != "Ball" || !headshotAllowed) {

			return;
		}

		float direction = ball.transform.position.x >= owner.position.x ? 1f : -1f;

		ball.GetComponent<Rigidbody2D>().velocity = new Vector2(direction * headshotForce.x, headshotForce.y);
	}
}
