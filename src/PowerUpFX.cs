using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;

/// <summary>
/// The power-up prefab's script. It holds the ball at the power-up spot while the player gets
/// ready, shoots it at the rival goal when the player is released, and ends the power-up. The
/// name of the power-up gives the effect the shot leaves on the ball.
/// </summary>
public class PowerUpFX : MonoBehaviour {

	public bool canStopThePowerUp;									//The rival breaks this power-up by touching the ball while it runs.

	public Vector2 shotVelocity = new Vector2(18f, 2f);				//The shot, x towards the rival goal.

	public float ballScale = 1f;									//The ball's size during the shot; above 2 it stuns whoever it touches.

	public float timeToShoot = 2f;									//As the players' release of the ball (ActionPowerUp, PowerUp).

	public float shotDuration = 1.75f;								//From the shot to the end of the power-up (3.75 s in all).

	public float fakeBallsSpread = 3f;								//The multishot's copies leave at these steps of y velocity.

	private GameObject player;

	private GameManager.SidePositions playerPosition;

	private GameObject ball;

	private BallController ballController;

	private Rigidbody2D ballRigidbody;

	private Vector3 ballPosition;

	private BallController.BallState shotBallState;

	private int fakeBalls;

	private List<GameObject> fakeBallList = new List<GameObject>();

	private List<GameObject> attachedParts = new List<GameObject>();

	private GameObject powerUpGameObject;

	public void ConfigureThePowerUp(GameObject player, GameManager.SidePositions playerPosition, string selectedPowerUp, GameObject powerUpPrefab, Vector3 position) {

		this.player = player;

		this.playerPosition = playerPosition;

		powerUpGameObject = powerUpPrefab;

		ballPosition = position;

		powerUpPrefab.transform.position = position;

		PlayerController playerController = player.GetComponent<PlayerController>();

		ball = playerController != null ? playerController.ball : player.GetComponent<AI>().ball;

		ballController = ball.GetComponent<BallController>();

		ballRigidbody = ball.GetComponent<Rigidbody2D>();

		shotBallState = BallStateFor(selectedPowerUp);

		fakeBalls = selectedPowerUp.Contains("Multishot") ? 2 : 0;

		AttachTheBodyParts();
	}

	public void StartThePowerUp() {

		ball.transform.position = ballPosition;

		Invoke("Shoot", timeToShoot);
	}

	/// <summary>
	/// Also called by the rival who touches the ball of a power-up that can be stopped: the shot
	/// loses its effect and the power-up ends at once.
	/// </summary>
	public void CancelThePowerUpFX() {

		CancelInvoke();

		ballController.ballState = BallController.BallState.Normal;

		EndThePowerUp();
	}

	private void Shoot() {

		GameManager.MatchEnum matchState = Singleton<GameManager>.Instance.matchState;

		// A goal, a foul or the end of the match took over while the player was getting ready.
		if (matchState == GameManager.MatchEnum.Goal || matchState == GameManager.MatchEnum.Foul || matchState == GameManager.MatchEnum.Ended) {

			EndThePowerUp();

			return;
		}

		float forward = playerPosition == GameManager.SidePositions.Left ? 1f : -1f;

		ballRigidbody.isKinematic = false;

		ballController.ballState = shotBallState;

		ball.transform.localScale = new Vector3(ballScale, ballScale, 1f);

		ballRigidbody.velocity = new Vector2(forward * shotVelocity.x, shotVelocity.y);

		for (int i = 1; i <= fakeBalls; i++) {

			ShootAFakeBall(new Vector2(forward * shotVelocity.x, shotVelocity.y + fakeBallsSpread * (i % 2 == 0 ? -i / 2 : (i + 1) / 2)));
		}

		Invoke("EndThePowerUp", shotDuration);
	}

	private void ShootAFakeBall(Vector2 velocity) {

		GameObject fakeBall = Instantiate(ball);

		fakeBall.GetComponent<BallController>().theBallIsFake = true;

		fakeBall.GetComponent<Rigidbody2D>().velocity = velocity;

		fakeBallList.Add(fakeBall);
	}

	/// <summary>
	/// The ball keeps the effect of the shot until a player takes it; only its size, the copies
	/// and the parts on the player go. The owner's power-up is over.
	/// </summary>
	private void EndThePowerUp() {

		ball.transform.localScale = new Vector3(1f, 1f, 1f);

		foreach (GameObject fakeBall in fakeBallList) {

			Destroy(fakeBall);
		}

		foreach (GameObject part in attachedParts) {

			Destroy(part);
		}

		if (player == Singleton<GameManager>.Instance.playerUserController.gameObject) {

			Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;

		} else {

			Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
		}

		Destroy(powerUpGameObject);
	}

	/// <summary>
	/// Parts of the prefab worn by the player (on the foot, PowerUpTypeC; on the head,
	/// PowerUpTypeE) are moved onto him for the power-up's length.
	/// </summary>
	private void AttachTheBodyParts() {

		foreach (PowerUpTypeC part in GetComponentsInChildren<PowerUpTypeC>()) {

			Attach(part.gameObject, part.AttachTo);
		}

		foreach (PowerUpTypeE part in GetComponentsInChildren<PowerUpTypeE>()) {

			Attach(part.gameObject, part.AttachTo);
		}
	}

	private void Attach(GameObject part, System.Action<GameObject> attachTo) {

		attachTo(player);

		if (part != gameObject) {

			attachedParts.Add(part);
		}
	}

	private static BallController.BallState BallStateFor(string selectedPowerUp) {

		string name = selectedPowerUp.ToLower();

		if (name.Contains("fire")) { return BallController.BallState.Burn; }

		if (name.Contains("ice")) { return BallController.BallState.Ice; }

		if (name.Contains("electric") || name.Contains("thunder")) { return BallController.BallState.Electric; }

		if (name.Contains("bubble")) { return BallController.BallState.Bubble; }

		if (name.Contains("poison")) { return BallController.BallState.Poison; }

		if (name.Contains("tele")) { return BallController.BallState.Teleport; }

		return BallController.BallState.Normal;
	}
}
