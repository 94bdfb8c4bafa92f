using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
	/// <summary>Starts the game, then goes to a match between the first two teams as the match loader does; the CPU is held still unless asked.</summary>
	private static Play Match(Blackboard.GameMode mode, Play play = null, bool holdCPU = true)
	{
		if (play == null)
		{
			play = new Play();
			play.Do("wait 8");
		}
		Blackboard blackboard = Singleton<Blackboard>.Instance;
		blackboard.gameMode = mode;
		blackboard.IndexTeam = 0;
		blackboard.IndexOpponent = 1;
		blackboard.selectedStadiumName = Constants.teams[0].Stadium;
		SceneManager.LoadScene("Main Scene");
		play.Do("wait 3");
		if (holdCPU)
		{
			Play.HoldCPU();
		}
		return play;
	}

	/// <summary>Starts the game, then goes to a round of a new survival, a knock-out mode.</summary>
	private static Play SurvivalMatch()
	{
		Play play = new Play();
		play.Do("wait 8");
		Singleton<Blackboard>.Instance.slot.CurrentSurvival = new Survival(Constants.teams[0]);
		return Match(Blackboard.GameMode.Survival, play);
	}

	private static void Score(string goal, Play play)
	{
		GameObject.FindGameObjectWithTag("Ball").transform.position = GameObject.FindGameObjectWithTag(goal).transform.position;
		play.Do("wait 0.1");
	}

	/// <summary>At level 1 a win with 3 goals pays 100 plus the 3-goal tier of 40, whatever the CPU scored below 3; the coins are saved.</summary>
	[Fact]
	public void AFriendlyFromTheMenusIsPlayedWithTheControlsAndTheScoreMenuPaysItsAward()
	{
		string folder;
		int saved;
		using (Play play = new Play())
		{
			folder = play.DataFolder;
			play.Do("wait 10", "click GetIt", "wait 1", "click Friendly", "wait 2", "click Continue", "wait 2", "click Play", "wait 3");
			int money = Singleton<Blackboard>.Instance.slot.Money;
			play.Do("click Play", "wait 5");
			Transform user = GameObject.FindGameObjectWithTag("Player").transform;
			float start = user.position.x;
			play.Do("press Right", "wait 1", "release Right");
			Assert.True(user.position.x > start + 1f);
			play.Do("press Jump", "wait 0.2", "release Jump");
			Assert.True(user.position.y > -1.8f);

			GameManager match = Singleton<GameManager>.Instance;
			for (int goal = 0; goal < 3; goal++)
			{
				Score("Goal Right", play);
				play.Do("wait 2.5");
			}
			match.timeLeft = 1;
			play.Do("wait 2");
			Assert.Equal(GameManager.Game.Over, match.gameState);
			Assert.Contains("LeftScore: 3", play.Screen);
			Assert.True(match.cpuScore < 3);

			string screen = play.Do("wait 5");
			Assert.Contains("== ScoreMenu", screen);
			Assert.Contains("Result: YOU WIN", play.Screen);
			Assert.Contains("TotalReward: 140", play.Screen);
			Assert.Equal(money + 140, Singleton<Blackboard>.Instance.slot.Money);
			saved = money + 140;
			play.Do("wait 4");
		}
		using (Play play = new Play(folder))
		{
			play.Do("wait 8");
			Assert.Equal(saved, Singleton<Blackboard>.Instance.slot.Money);
		}
	}

	[Fact]
	public void AGoalCountsForThePlayerAcrossTheFieldAndOnlyWhileTheBallIsInPlay()
	{
		using (Play play = Match(Blackboard.GameMode.Friendly))
		{
			GameManager match = Singleton<GameManager>.Instance;
			Score("Goal Right", play);
			Assert.Equal(1u, match.userScore);
			Assert.Equal(GameManager.MatchEnum.Goal, match.matchState);
			Score("Goal Left", play);
			Assert.Equal(0u, match.cpuScore);

			play.Do("wait 2.5");
			Assert.Equal(GameManager.MatchEnum.Playing, match.matchState);
			Score("Goal Left", play);
			Assert.Equal(1u, match.cpuScore);
			Assert.Contains("LeftScore: 1", play.Screen);
			Assert.Contains("RightScore: 1", play.Screen);
		}
	}

	/// <summary>With no input, the CPU, placed beyond its dash distance from the ball, goes for it from the kick-off and plays it.</summary>
	[Fact]
	public void TheCPUGoesForTheBallFromTheKickOff()
	{
		using (Play play = Match(Blackboard.GameMode.Friendly, holdCPU: false))
		{
			Transform cpu = GameObject.FindGameObjectWithTag("Enemy").transform;
			float start = cpu.position.x;
			play.Do("wait 5");
			Assert.True(cpu.position.x < start - 2f);
			Assert.NotEqual(0f, GameObject.FindGameObjectWithTag("Ball").transform.position.x);
		}
	}

	/// <summary>The CPU that dashes into the ball knocks it away at twelve times its dash speed.</summary>
	[Fact]
	public void TheCPUDashingIntoTheBallKnocksItAway()
	{
		using (Play play = Match(Blackboard.GameMode.Friendly, holdCPU: false))
		{
			AI cpu = (AI)Object.FindObjectOfType(typeof(AI));
			for (int frame = 0; frame < 600 && cpu.playerState != AI.PlayerStates.Dashing; frame++)
			{
				play.Do("wait 0.016");
			}
			Rigidbody2D ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Rigidbody2D>();
			ball.transform.position = new Vector3(cpu.transform.position.x - 1f, ball.position.y, 0f);
			play.Do("wait 0.1");
			Assert.Equal(-12f * cpu.dashVelocity, ball.velocity.x, 2);
		}
	}

	/// <summary>In a team challenge without a team of his own the user plays for AlleRo, under the emblem of his custom player's team (the editor's BRIBERIX).</summary>
	[Fact]
	public void ATeamChallengeWithoutATeamShowsTheCustomTeamAndItsEmblem()
	{
		Play start = new Play();
		start.Do("wait 8");
		Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId = "BRIBERIX";
		using (Play play = Match(Blackboard.GameMode.TeamChallenge, start))
		{
			Assert.Contains("LeftTeam: AlleRo", play.Screen);
			Assert.Equal("BRIBERIX_Emblem", GameObject.Find("LeftEmblem").GetComponent<Image>().sprite.name);
		}
	}

	/// <summary>The bar fills in the slot's Power seconds; the power-up pressed then starts when the player reaches the ball, runs and ends.</summary>
	[Fact]
	public void AFullPowerUpPressedStartsWhenThePlayerReachesTheBall()
	{
		using (Play play = Match(Blackboard.GameMode.Friendly))
		{
			GameManager match = Singleton<GameManager>.Instance;
			play.Do("wait 31", "press PowerUp", "release PowerUp", "press Right", "wait 2", "release Right");
			Assert.Equal(GameManager.PowerUpStates.Starting, match.userPowerUpState);
			Assert.Equal(GameManager.MatchEnum.PowerUp, match.matchState);
			play.Do("wait 4");
			Assert.Equal(GameManager.PowerUpStates.Ended, match.userPowerUpState);
		}
	}

	[Fact]
	public void ADrawAtTheEndOfASurvivalRoundGoesToSuddenDeathWhichAGoalEnds()
	{
		using (Play play = SurvivalMatch())
		{
			GameManager match = Singleton<GameManager>.Instance;
			match.timeLeft = 1;
			play.Do("wait 1.5");
			Assert.Equal(GameManager.MatchEnum.SuddenDeath, match.matchState);
			Assert.Equal(GameManager.Game.Running, match.gameState);
			Assert.Contains("Time: 0''", play.Screen);

			Score("Goal Right", play);
			Score("Goal Left", play);
			Assert.Equal(1u, match.userScore);
			Assert.Equal(0u, match.cpuScore);
			play.Do("wait 4");
			Assert.Equal(GameManager.Game.Over, match.gameState);
		}
	}

	/// <summary>A draw reached during a goal at 0'' goes to sudden death after the goal, and its deciding goal ends the match.</summary>
	[Fact]
	public void AnEqualiserAtZeroGoesToSuddenDeathWhichAGoalEnds()
	{
		using (Play play = SurvivalMatch())
		{
			GameManager match = Singleton<GameManager>.Instance;
			Score("Goal Left", play);
			play.Do("wait 2.5");
			Score("Goal Right", play);
			match.timeLeft = 0;
			play.Do("wait 1.2");
			Assert.True(match.suddenDeathWhenGoal);
			play.Do("wait 5");
			Assert.Equal(GameManager.MatchEnum.SuddenDeath, match.matchState);

			Score("Goal Right", play);
			Assert.Equal(2u, match.userScore);
			play.Do("wait 4");
			Assert.Equal(GameManager.Game.Over, match.gameState);
			Assert.Contains("== ScoreMenu", play.Do("wait 4"));
		}
	}
}
