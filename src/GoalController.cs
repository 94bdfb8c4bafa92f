using UnityEngine;
using ElmeNex.Core.Utils;

/// <summary>
/// A goal mouth: a trigger tagged "Goal Left" or "Goal Right". The real ball entering it while the
/// ball is in play scores for the player on the other side.
/// </summary>
public class GoalController : MonoBehaviour {

	public enum GoalSides {

		Left,
		Right,
		None
	}

	private GoalSides side = GoalSides.None;

	private void Start() {

		if (gameObject.tag == "Goal Left") {

			side = GoalSides.Left;

		} else if (gameObject.tag == "Goal Right") {

			side = GoalSides.Right;
		}
	}

	private void OnTriggerEnter2D(Collider2D collider) {

		if (collider.gameObject.tag == "Ball" && !collider.gameObject.GetComponent<BallController>().theBallIsFake && TheBallIsInPlay()) {

			Singleton<GameManager>.Instance.ScoreGoal(Scorer());
		}
	}

	/// <summary>
	/// Goals count while playing, during a power-up and in sudden death until its goal; not at
	/// kick-off, after a goal or a foul, nor once the match is over.
	/// </summary>
	private bool TheBallIsInPlay() {

		GameManager gameManager = Singleton<GameManager>.Instance;

		return side != GoalSides.None &&
			   gameManager.gameState == GameManager.Game.Running &&
			   (gameManager.matchState == GameManager.MatchEnum.Playing ||
			    gameManager.matchState == GameManager.MatchEnum.PowerUp ||
			    (gameManager.matchState == GameManager.MatchEnum.SuddenDeath && gameManager.userScore == gameManager.cpuScore));
	}

	/// <summary>
	/// Each player defends the goal on his own side, so a goal here is the CPU's when this is the
	/// user's side, and the user's otherwise.
	/// </summary>
	private GameManager.Players Scorer() {

		GameManager.SidePositions cpuSide = Singleton<GameManager>.Instance.cpuPlayerAI.playerPosition;

		bool cpuGoal = (side == GoalSides.Left && cpuSide == GameManager.SidePositions.Left) ||
					   (side == GoalSides.Right && cpuSide == GameManager.SidePositions.Right);

		return cpuGoal ? GameManager.Players.User : GameManager.Players.CPU;
	}
}
