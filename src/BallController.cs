using UnityEngine;

/// <summary>
/// The match ball: the power-up state it carries, who is touching it and the kick-off placement.
/// </summary>
public class BallController : MonoBehaviour {

	public enum BallState {

		Normal,
		Ice,
		Electric,
		Burn,
		Bubble,
		Poison,
		Teleport
	}

	public BallState ballState = BallState.Normal;					//The effect a power-up shot leaves on the ball until a player takes it.

	public bool theBallIsFake;										//Copies made by the multishot power-ups: they neither score nor touch.

	public bool userPlayerIsTouchingTheBall;

	public bool cpuPlayerIsTouchingTheBall;

	public GameObject lastObjectThatTouchedTheBall;

	public float distanceToTheGoalWhereTheBallWasTouched = -1f;

	public float kickOffSideDistance = 3f;							//How far from the centre the ball drops on the side of the last goal.

	private Rigidbody2D ballRigidbody;

	private Vector3 originalPosition;								//The centre spot, where the scene puts the ball.

	private void Start() {

		ballRigidbody = GetComponent<Rigidbody2D>();

		originalPosition = transform.position;
	}

	public void userPlayerIsTouching(bool touching) {

		userPlayerIsTouchingTheBall = touching;
	}

	public void cpuPlayerIsTouching(bool touching) {

		cpuPlayerIsTouchingTheBall = touching;
	}

	/// <summary>
	/// Stops the ball and clears every power-up effect on it. None puts it on the centre spot; Left
	/// or Right over that half of the field. Whether it is kinematic is left to the caller.
	/// </summary>
	public void ResetBall(GoalController.GoalSides side) {

		ballState = BallState.Normal;

		transform.localScale = new Vector3(1f, 1f, 1f);

		ballRigidbody.velocity = Vector2.zero;

		userPlayerIsTouchingTheBall = false;

		cpuPlayerIsTouchingTheBall = false;

		lastObjectThatTouchedTheBall = null;

		distanceToTheGoalWhereTheBallWasTouched = -1f;

		transform.position = originalPosition + Vector3.right * SideOffset(side);
	}

	private float SideOffset(GoalController.GoalSides side) {

		if (side == GoalController.GoalSides.Left) {

			return -kickOffSideDistance;
		}

		if (side == GoalController.GoalSides.Right) {

			return kickOffSideDistance;
		}

		return 0f;
	}
}
