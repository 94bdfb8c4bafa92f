/*
 * Drives the game through Play's scripted clicks and waits to check its competition modes:
 * survival rounds, a league played to its end, cups with their draws and brackets, the team
 * challenge, the team choice and the league table order. The tests share game state through
 * singletons, mostly the Blackboard's slot, and read it between Play steps, so every check comes
 * after the waits that let the scenes catch up. Match and MatchToScoreMenu carry a match from the
 * pre-match screens to its end by setting goals and the clock directly on the GameManager. Each
 * test builds its own Play in a using block, so it is disposed when the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CompetitionTests
{
	/// <summary>
	/// Looked up on every access rather than cached, so each read goes through
	/// Singleton&lt;Blackboard&gt;.Instance at that moment.
	/// </summary>
	private static Blackboard Board
	{
		get { return Singleton<Blackboard>.Instance; }
	}

	/// <summary>From MatchPlayers: starts the match, scores the goals, runs the clock out and waits for its end.</summary>
	private static GameManager Match(Play play, int user, int cpu)
	{
		// The two Play clicks lead from the pre-match screens into the match. The loop then polls
		// every half second until Main Scene is active, because the scene's load time is not
		// fixed.
		play.Do("click Play", "wait 3", "click Play", "wait 3");
		while (SceneManager.GetActiveScene().name != "Main Scene")
		{
			play.Do("wait 0.5");
		}
		// Called only once Main Scene is active. The four-second wait after it comes before the
		// first goal is forced.
		Play.HoldCPU();
		play.Do("wait 4");
		GameManager match = Singleton<GameManager>.Instance;
		// User goals come first, then CPU goals. With user 2 and cpu 1, i = 0 and 1 score for User
		// and i = 2 scores for CPU. Each goal is followed by a four-second wait before the next
		// one.
		for (int i = 0; i < user + cpu; i++)
		{
			match.ScoreGoal(i < user ? GameManager.Players.User : GameManager.Players.CPU);
			play.Do("wait 4");
		}
		// One second is left on the clock and the five-second wait lets it run out. With equal
		// scores the match does not end there: the cup test finds it in SuddenDeath.
		match.timeLeft = 1;
		play.Do("wait 5");
		return match;
	}

	/// <summary>Plays a match to the score menu and closes the popups over it.</summary>
	private static void MatchToScoreMenu(Play play, int user, int cpu)
	{
		Match(play, user, cpu);
		// Only a CPU win needs the extra Close before the scene changes. A draw or a user win goes
		// straight to the polling.
		if (cpu > user)
		{
			play.Do("click Close");
		}
		// Polls until Menu Scene is active. The number of OK clicks is fixed at two, each with a
		// second's wait, so a third popup would stay open.
		while (SceneManager.GetActiveScene().name != "Menu Scene")
		{
			play.Do("wait 0.5");
		}
		play.Do("wait 1", "click OK", "wait 1", "click OK", "wait 1");
	}

	[Fact]
	public void SurvivalGoesOnAfterAWinAndEndsOnALossKeepingTheRecord()
	{
		using (Play play = new Play())
		{
			// Waits for the boot, takes the daily reward with GetIt, then opens Survival and goes
			// on to its first round.
			play.Do("wait 10", "click GetIt", "wait 1", "click Survival", "wait 1", "click Next", "wait 1");
			// Kept so that, after the round, the same object can be checked for its recorded score
			// and for having been replaced.
			Match first = Board.slot.CurrentSurvivalMatch;
			MatchToScoreMenu(play, 2, 0);
			Assert.Contains("Result: YOU WIN THE ROUND 1!", play.Screen);
			play.Do("click Next", "wait 1");
			Assert.Contains("Title: ROUND 2", play.Screen);
			// The user scored both goals and ScoreLocal holds 2, so in survival the user's side is
			// the local one.
			Assert.Equal(2, first.ScoreLocal);
			Assert.NotSame(first, Board.slot.CurrentSurvivalMatch);

			// A 0-1 loss in round 2 ends the run. The round counter goes back to 0, while
			// SurvivalRecord keeps the one round won.
			MatchToScoreMenu(play, 0, 1);
			Assert.Contains("Result: YOU LOSE! ROUNDS WON: 1!", play.Screen);
			Assert.Equal(0, Board.slot.CurrentSurvival.Round);
			Assert.Equal(1, Board.slot.SurvivalRecord);
			play.Do("click Next", "wait 1");
			// Next on the lose screen leads back to the Main window, not to another round.
			Assert.Equal(WindowId.Main, Singleton<WindowManager>.Instance.CurrentWindow.WindowId);
		}
	}

	[Fact]
	public void ALeaguePlayedToItsEndCrownsTheTeamWithTheMostPoints()
	{
		using (Play play = new Play())
		{
			// Takes the daily reward, then starts a league from the League list.
			play.Do("wait 10", "click GetIt", "wait 1", "click League", "wait 1", "click Competition(Clone)#1", "wait 1", "click Next", "wait 1");
			League league = Board.slot.CurrentLeague;
			// One 3-0 win per stage. By the last stage the user's team has won every match, so it
			// must lead the table.
			for (int stage = 1; stage <= league.Stages.Count; stage++)
			{
				MatchToScoreMenu(play, 3, 0);
				play.Do("click Next", "wait 1");
				// After Next, the Played line equals the stage just finished.
				Assert.Contains("Played: " + stage, play.Screen);
				// After stage 2 the test leaves the league through the menus and reopens it. The
				// entry now reads CONTINUE, and Yes resumes the same League object rather than
				// building a new one. The continue skips the extra Next because the loop goes
				// straight on to the next match.
				if (stage == 2)
				{
					play.Do("click Next", "wait 1", "click Back", "wait 1", "click Back", "wait 1", "click Competition(Clone)#1", "wait 1");
					Assert.Contains("Label: CONTINUE", play.Screen);
					play.Do("click Yes", "wait 1");
					Assert.Same(league, Board.slot.CurrentLeague);
					continue;
				}
				// The last stage skips this Next, which leaves the final MATCHDAY table on screen
				// for the checks below.
				if (stage < league.Stages.Count)
				{
					play.Do("click Next", "wait 1");
				}
			}
			// The first team in GetClasificationOrder must hold the table's maximum points. Since
			// every match was won, it must also be the player's team.
			Team champion = league.GetClasificationOrder()[0];
			Assert.Equal(league.Clasification.Values.Max(), league.Clasification[champion.ID]);
			Assert.Equal(league.PlayerTeam, champion);

			Assert.Contains("Title: MATCHDAY " + league.Stages.Count + " / " + league.Stages.Count, play.Screen);
			// Coins are read before the Next that brings up CHAMPION, because that step pays the
			// first league's prize.
			int money = Board.slot.Money;
			play.Do("click Next", "wait 1");
			Assert.Contains("Title: CHAMPION", play.Screen);
			Assert.Equal(money + Board.slot.Leagues[0].prize, Board.slot.Money);
			Assert.True(Board.slot.Leagues[0].won);
			Assert.False(league.Active);
			// ReportedScores and ReportedAchievements hold the values the game reported, keyed by
			// the ids on GPGSHeadSoccerAlleRoAndroid. Here that is one league won, and the
			// league-mode achievement at 100.
			Assert.Equal(1, Social.ReportedScores[GPGSHeadSoccerAlleRoAndroid.leaderboard_won_leagues]);
			Assert.Equal(100.0, Social.ReportedAchievements[GPGSHeadSoccerAlleRoAndroid.achievement_league_mode]);
		}
	}

	[Fact]
	public void ACupDrawGoesToSuddenDeathAndTheWinnersGoOnToTheFinal()
	{
		using (Play play = new Play())
		{
			play.Do("wait 10", "click GetIt", "wait 1");
			// The prizes are written in the user's language: German groups thousands with a point.
			Board.user.Language = "German";
			play.Do("click Tournament", "wait 1");
			// The reward is read on the tournament list itself, so the language has to be set
			// before that window opens.
			Assert.Contains("Reward: 1.500", play.Screen);
			play.Do("click Competition(Clone)#1", "wait 1", "click Next", "wait 1");
			Tournament cup = Board.slot.CurrentTournament;
			// A cup starts at the quarter-finals, so three wins (quarter-final, semi-final, final)
			// take it.
			Assert.Equal(Phase.QuarterFinal, cup.CurrentPhase);
			// At 0-0 the clock runs out with level scores, which puts the match into SuddenDeath
			// instead of ending it. The single User goal after that decides it.
			GameManager match = Match(play, 0, 0);
			Assert.Equal(GameManager.MatchEnum.SuddenDeath, match.matchState);
			match.ScoreGoal(GameManager.Players.User);
			play.Do("wait 5");
			// The same tail as MatchToScoreMenu, with a further Next that moves the cup on to its
			// next phase.
			while (SceneManager.GetActiveScene().name != "Menu Scene")
			{
				play.Do("wait 0.5");
			}
			play.Do("wait 1", "click OK", "wait 1", "click OK", "wait 1", "click Next", "wait 1");

			Assert.Equal(Phase.SemiFinal, cup.CurrentPhase);
			// Historic holds each phase's matches, indexed by Phase. Their Winner values are
			// compared below with team IDs.
			List<string> winners = cup.Historic[(int)Phase.QuarterFinal].Select(m => m.Winner).ToList();
			// Quarter-final winners pair off in order: winners 0 and 1 meet in semi 0, winners 2
			// and 3 in semi 1. Both sides are sorted, so which team is local does not matter.
			for (int i = 0; i < 2; i++)
			{
				Match semi = cup.CurrentMatchesInRound[i];
				Assert.Equal(winners.Skip(2 * i).Take(2).OrderBy(id => id), new[] { semi.Local.ID, semi.Visitor.ID }.OrderBy(id => id));
			}
			Assert.Contains("Title: SEMI-FINALS", play.Screen);

			// Money is read before the semi-final and the final. Each of them is won 1-0 and
			// followed by the two Nexts that lead on.
			int money = Board.slot.Money;
			play.Do("click Next", "wait 1");
			MatchToScoreMenu(play, 1, 0);
			play.Do("click Next", "wait 1", "click Next", "wait 1");
			MatchToScoreMenu(play, 1, 0);
			play.Do("click Next", "wait 1", "click Next", "wait 1");
			// After the final, GetWinner must give the player's team.
			Assert.Equal(cup.PlayerTeam, cup.GetWinner());
			Assert.Contains("Title: CHAMPION", play.Screen);
			Assert.True(Board.slot.Tournaments[0].won);
			// Only a lower bound, so coins earned elsewhere along these steps do not break the
			// check.
			Assert.True(Board.slot.Money >= money + Board.slot.Tournaments[0].prize);
			// The match ends and the prize report the slot's totals: goals, won matches, won cups.
			Assert.Equal(new long[] { 3, 3, 1 }, new[] { GPGSHeadSoccerAlleRoAndroid.leaderboard_top_scorer, GPGSHeadSoccerAlleRoAndroid.leaderboard_won_matches, GPGSHeadSoccerAlleRoAndroid.leaderboard_won_cups }.Select(board => Social.ReportedScores[board]));
			Assert.Equal(100.0, Social.ReportedAchievements[GPGSHeadSoccerAlleRoAndroid.achievement_cup_mode]);
		}
	}

	/// <summary>A new cup keeps the two strongest teams other than the user's as its candidates.</summary>
	[Fact]
	public void ANewCupTakesTheTwoStrongestRivalsAsItsCandidates()
	{
		using (Play play = new Play())
		{
			// Waits for the boot only. The cups are created through the competition manager
			// directly, without any menu.
			play.Do("wait 10");
			// Repeated fifty times, so a result that depends on the draw gets many chances to
			// fail. Each CreateTournament replaces CurrentTournament.
			for (int i = 0; i < 50; i++)
			{
				Board.competitionManager.CreateTournament(TournamentType.Simple, Constants.teams[0]);
				Tournament cup = Board.slot.CurrentTournament;
				Team[] candidates = { Team.GetTeamByID(Board.slot.Candidate1ForTournament), Team.GetTeamByID(Board.slot.Candidate2ForTournament) };
				Assert.DoesNotContain(cup.PlayerTeam, candidates);
				Assert.NotEqual(candidates[0], candidates[1]);
				// The two highest qualities among the cup's other teams, highest first, must equal
				// the candidates' qualities in order. Candidate1 is the strongest and Candidate2
				// the next. Only qualities are compared, so teams of equal quality can swap
				// places.
				Assert.Equal(cup.Teams.Where(team => !team.Equals(cup.PlayerTeam)).Select(team => team.Quality).OrderByDescending(q => q).Take(2), candidates.Select(team => team.Quality));
			}
		}
	}

	/// <summary>Groups 2k and 2k+1 cross: the winner of one meets the runner-up of the other.</summary>
	[Fact]
	public void ACupOf32SendsTheTopTwoOfEachGroupIntoTheRoundOf16()
	{
		using (Play play = new Play())
		{
			play.Do("wait 10", "click GetIt", "wait 1");
			// 100 gems pay for the sixth cup. That entry is bought with Buy and then opened again.
			Board.slot.Gold = 100;
			play.Do("click Tournament", "wait 1", "click Competition(Clone)#6", "wait 1", "click Buy", "wait 1", "click Competition(Clone)#6", "wait 1", "click Next", "wait 1");
			Tournament cup = Board.slot.CurrentTournament;
			Assert.Equal(8, cup.Groups.Count);
			// Each of the three group matchdays is won 1-0. The two Nexts after each one leave the
			// score menu and the table.
			for (int stage = 0; stage < 3; stage++)
			{
				MatchToScoreMenu(play, 1, 0);
				play.Do("click Next", "wait 1", "click Next", "wait 1");
			}
			Assert.Equal(Phase.RoundOf16, cup.CurrentPhase);
			// For match g, the two groups are g & ~1 and g | 1, so g = 0 and 1 use groups 0 and 1,
			// and g = 2 and 3 use groups 2 and 3. The bit g & 1 picks who comes from where. g = 0
			// takes the winner of group 0 and the runner-up of group 1; g = 1 takes the runner-up
			// of group 0 and the winner of group 1.
			for (int g = 0; g < 8; g++)
			{
				Team first = cup.Groups[g & ~1].GetClasificationOrder()[g & 1];
				Team second = cup.Groups[g | 1].GetClasificationOrder()[1 - (g & 1)];
				Match match = cup.CurrentMatchesInRound[g];
				// Both pairs of IDs are sorted, so which side is local is not checked.
				Assert.Equal(new[] { first.ID, second.ID }.OrderBy(id => id), new[] { match.Local.ID, match.Visitor.ID }.OrderBy(id => id));
			}

			// The round of 16 has no bracket yet: its table is the group the user came from.
			play.Do("click Table", "wait 1");
			// The table opens as TournamentPreviousLeague, while its title already names the new
			// phase.
			Assert.Equal(WindowId.TournamentPreviousLeague, Singleton<WindowManager>.Instance.CurrentWindow.WindowId);
			Assert.Contains("Title: ROUND OF 16", play.Screen);
		}
	}

	[Fact]
	public void TheTeamChallengeNeedsTwoWinsAndARetryIsPaidInGems()
	{
		using (Play play = new Play())
		{
			// Opens the team challenge, confirms its intro and picks Spain. The 0-1 loss that
			// follows leaves the YOU LOSE screen.
			play.Do("wait 10", "click GetIt", "wait 1", "click TeamChallenge", "wait 1", "click OK", "wait 1", "click Spain", "wait 1");
			Match(play, 0, 1);
			Assert.Contains("Title: YOU LOSE", play.Screen);
			// With no gems, Retry has to ask first. No declines the offer, and the second Retry's
			// Yes leads to a purchase that does not go through. ChallengeMatchesPlayed therefore
			// stays at 1, counting the lost match, and GuiPurchasing is false again.
			Board.slot.Gold = 0;
			play.Do("click Retry", "wait 1", "click No", "wait 1", "click Retry", "wait 1", "click Yes", "wait 1");
			Assert.Equal(1, Board.slot.ChallengeMatchesPlayed);
			Assert.False(Singleton<SingletonInAppManager>.Instance.GuiPurchasing);
			// Two gems pay for the retry, which restarts the challenge with the count back at 0
			// and spends both gems.
			Board.slot.Gold = 2;
			play.Do("click Retry", "wait 3");
			Assert.Equal(0, Board.slot.ChallengeMatchesPlayed);
			Assert.Equal(0, Board.slot.Gold);

			// Each match is awaited through matchState rather than the scene name, then won 1-0 as
			// in Match. The Step line and the count go 1/2, then 2/2.
			for (int won = 1; won <= 2; won++)
			{
				GameManager match = Singleton<GameManager>.Instance;
				while (match.matchState != GameManager.MatchEnum.Playing)
				{
					play.Do("wait 0.5");
				}
				Play.HoldCPU();
				match.ScoreGoal(GameManager.Players.User);
				play.Do("wait 4");
				match.timeLeft = 1;
				play.Do("wait 5");
				Assert.Contains("Step: " + won + "/2", play.Screen);
				Assert.Equal(won, Board.slot.ChallengeMatchesPlayed);
				play.Do("click OK", "wait 3");
			}
			while (SceneManager.GetActiveScene().name != "Menu Scene")
			{
				play.Do("wait 0.5");
			}
			play.Do("wait 1", "click Next", "wait 1");
			Assert.Contains("Message: You beat SPAIN!", play.Screen);
			// Beating the challenge moves the custom player to ESP, Spain's team ID.
			Assert.Equal("ESP", Board.slot.CustomPlayer.TeamId);
		}
	}

	/// <summary>The team choice goes round from the last valid team to the first and back; a team out of this season gives way to any valid one.</summary>
	[Fact]
	public void TheTeamChoiceGoesRoundTheTeamsAndKeepsToTheValidOnes()
	{
		using (Play play = new Play())
		{
			play.Do("wait 10");
			// Indices of the valid teams in Constants.teams, in ascending order.
			List<int> valid = Enumerable.Range(0, Constants.teams.Length).Where(i => Constants.teams[i].IsValid).ToList();
			Board.IndexTeam = valid.Last();
			// With (false, true), the last valid index wraps round to the first. With (false,
			// false), the first wraps back to the last.
			Board.SelectNextValidTeam(false, true);
			Assert.Equal(valid.First(), Board.IndexTeam);
			Board.SelectNextValidTeam(false, false);
			Assert.Equal(valid.Last(), Board.IndexTeam);

			HashSet<int> drawn = new HashSet<int>();
			// A thousand redraws starting from the first invalid team. Since drawn must equal
			// valid exactly, together they must hit every valid index and no invalid one.
			for (int i = 0; i < 1000; i++)
			{
				Board.IndexTeam = Array.FindIndex(Constants.teams, team => !team.IsValid);
				Board.ChangeTeamNotInCurrentSeasson();
				drawn.Add(Board.IndexTeam);
			}
			Assert.Equal(valid, drawn.OrderBy(i => i));
		}
	}

	/// <summary>D and C tie on points and goal difference, D scored more; A and B tie on points, A has the better difference with fewer goals.</summary>
	[Fact]
	public void TheTableOrdersByPointsThenGoalDifferenceThenGoals()
	{
		// No Play is used here: the league is built and scored directly, with the first four teams
		// and teams[0] as the third argument.
		List<Team> teams = Constants.teams.Take(4).ToList();
		League league = new League(TypeLeague.Tournament, teams, teams[0]);
		// Pairs of local and visitor goals, filled stage by stage. i = 0 and 1 are stage 0's two
		// matches (0-1 and 0-2); i = 2 and 3 are stage 1's (1-0 and 3-1).
		int[] scores = { 0, 1, 0, 2, 1, 0, 3, 1 };
		for (int i = 0; i < 4; i++)
		{
			league.Stages[i / 2][i % 2].ScoreLocal = scores[2 * i];
			league.Stages[i / 2][i % 2].ScoreVisitor = scores[2 * i + 1];
		}
		// Set to 2 so that both filled stages count as played.
		league.CurrentStage = 2;
		Assert.Equal(new[] { teams[3], teams[2], teams[0], teams[1] }, league.GetClasificationOrder());
		// Clasification maps team IDs to points. teams[3] has 6 after its two matches.
		Assert.Equal(6, league.Clasification[teams[3].ID]);
	}
}
