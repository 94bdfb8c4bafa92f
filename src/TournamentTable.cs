/*
 * Draws the tournament knockout bracket: four quarter-final slots, two semi-final slots and the
 * final, each with two team rows, plus the cup name and the prize money. Each slot is filled from
 * either the round in progress or the stored history of a finished round, chosen by the
 * tournament's current phase. Unplayed later rounds keep localized placeholder labels. The table
 * is drawn once in Start and again whenever the competition manager reports a simulated
 * tournament. The listener is removed in OnDestroy. The navigation buttons are set before each
 * show, and GoToNext uses the same prize rule as the previous-league window.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class TournamentTable : WindowLogic
{
    public Text money;
    public Text cupLabel;

    /// <summary>
    /// These are the number of matches in the quarter-final and semi-final rounds. They bound the
    /// loops that fill those slots.
    /// </summary>
    private const int quarterMatches = 4;
    private const int semifinalMatches = 2;

    public Transform quarter1;
    public Transform quarter2;
    public Transform quarter3;
    public Transform quarter4;
    public Transform semi1;
    public Transform semi2;
    public Transform final;
    /// <summary>
    /// These are the child names of each match slot's two team rows. The first name is treated as
    /// the home side when a row is filled.
    /// </summary>
    private readonly string[] teamNames = { "Cup Team 1 Score", "Cup Team 2 Score" };

    protected override void WindowPreShow(Window window, bool forward) 
    {
        (this.Window.WindowViewConfigurator as TournamentTableViewConfigurator).ConfigureNavigationButtons(Singleton<WindowManager>.Instance.CurrentWindow.CanReturnToPreviousWindow);
    }

    private void Start()
    {
        // The table is drawn right away and then redrawn each time a tournament round is
        // simulated.
        Singleton<Blackboard>.Instance.competitionManager.OnTournamentSimulated += UpdateTournamentGroupTable;
        UpdateTournamentGroupTable();
    }

    /// <summary>
    /// Fills one team row from a match. The row's emblem, name and score children are found by
    /// exact name.
    /// </summary>
    private void SetTeamData(Transform t, bool local, Match matchComparer)
    {
        Team team = local ? matchComparer.Local : matchComparer.Visitor;

        Image emblem = t.Find("Image - Emblem").GetComponent<Image>();
        Text nameLabel = t.Find("Text - Team Name").GetComponent<Text>();
        Text scoreLabel = t.Find("Text - Score").GetComponent<Text>();

        emblem.color = Color.white;
        emblem.sprite = (Sprite)Resources.Load("Teams/EURO/" + team.ID + "_emblem", typeof(Sprite));
        nameLabel.text = team.Name;
        // A score is shown only when both scores are set, that is not negative. Otherwise the row
        // shows "-".
        scoreLabel.text = matchComparer.ScoreLocal >= 0 && matchComparer.ScoreVisitor >= 0 ? (local ? matchComparer.ScoreLocal : matchComparer.ScoreVisitor).ToString() : "-";

        // The player's team is always highlighted, even when it lost.
        if (Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.ID == team.ID)
        {
            nameLabel.color = Color.black;
            nameLabel.gameObject.GetComponent<Outline>().effectColor = Color.white;

            scoreLabel.color = Color.black;
            scoreLabel.gameObject.GetComponent<Outline>().effectColor = Color.white;
        }
        else if ((local && matchComparer.ScoreLocal < matchComparer.ScoreVisitor) || (!local && matchComparer.ScoreLocal > matchComparer.ScoreVisitor))
        {
            nameLabel.color = new Color(0f, 0f, 0f, 0.5f);
            nameLabel.gameObject.GetComponent<Outline>().enabled = false;

            scoreLabel.color = new Color(0f, 0f, 0f, 0.5f);
            scoreLabel.gameObject.GetComponent<Outline>().enabled = false;
        }
    }

    public void UpdateTournamentGroupTable()
    {
        // With no active tournament the bracket keeps whatever it last showed.
        if (!Singleton<Blackboard>.Instance.slot.CurrentTournament.Active)
        {
            return;
        }

        cupLabel.text = Localization.Get(Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].name);
        Debug.Log("Hearing event in " + Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase);

        // The final's names start as placeholders, and they are overwritten below only once the
        // final is being played or has ended.
        final.Find("Cup Team 1 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERSF1");
        final.Find("Cup Team 2 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERSF2");

        // During the quarter-finals the quarter slots come from the round in progress, and the
        // semi-final slots show placeholder labels.
        if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal)
        {
            for (int i = 0; i < quarterMatches; i++)
            {
                Transform quarter;
                // The switch maps index to slot: 0 goes to quarter1 through the default case, and
                // 1, 2 and 3 go to quarter2, quarter3 and quarter4.
                switch (i)
                {
                    case 1:
                        quarter = quarter2;
                        break;
                    case 2:
                        quarter = quarter3;
                        break;
                    case 3:
                        quarter = quarter4;
                        break;
                    default:
                        quarter = quarter1;
                        break;
                }

				foreach (string teamName in teamNames)
				{
					// The first name in teamNames matches only the first row, so that row gets the
					// home team and the second row gets the visitor.
					SetTeamData(quarter.Find(teamName), teamName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentMatchesInRound[i]);
                }
            }

            semi1.Find("Cup Team 1 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF1");
            semi1.Find("Cup Team 2 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF2");

            semi2.Find("Cup Team 1 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF3");
            semi2.Find("Cup Team 2 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF4");
        }
        else
        {
            // In any later phase the quarter-finals are finished and are read from the history
            // stored for that phase.
            for (int i = 0; i < quarterMatches; i++)
            {
                Transform quarter;
                switch (i)
                {
                    case 1:
                        quarter = quarter2;
                        break;
                    case 2:
                        quarter = quarter3;
                        break;
                    case 3:
                        quarter = quarter4;
                        break;
                    default:
                        quarter = quarter1;
                        break;
                }

                foreach (string teamName in teamNames)
                {
					SetTeamData(quarter.Find(teamName), teamName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.Historic[(int)Phase.QuarterFinal][i]);
                }
            }

            if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.SemiFinal)
            {
                // During the semi-finals both semi slots show the round in progress, and the final
                // keeps its placeholders.
                for (int i = 0; i < semifinalMatches; i++)
                {
                    Transform semi;
                    switch (i)
                    {
                        case 1:
                            semi = semi2;
                            break;
                        default:
                            semi = semi1;
                            break;
                    }

                    foreach (string teamName in teamNames)
                    {
						SetTeamData(semi.Find(teamName), teamName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentMatchesInRound[i]);
                    }
                }
            }
            else
            {
				// Past the semi-finals, those matches are read from history as well.
				for (int i = 0; i < semifinalMatches; i++)
				{
					Transform semi;
					switch (i)
					{
						case 1:
							semi = semi2;
							break;
						default:
							semi = semi1;
							break;
					}

					foreach (string teamName in teamNames)
					{
						SetTeamData(semi.Find(teamName), teamName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.Historic[(int)Phase.SemiFinal][i]);
					}
				}

                // Final
                if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Final && Singleton<Blackboard>.Instance.slot.CurrentTournament.GetRound(Phase.Final).Count > 0)
                {
                    // While the final is current and already has a match, it is the first and only
                    // match of the round in progress.
                    foreach (string teamName in teamNames)
                    {
						SetTeamData(final.Find(teamName), teamName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentMatchesInRound[0]);
                    }
                }
                else if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended)
                {
                    foreach (string teamName in teamNames)
                    {
                        // Once the tournament has ended, the final is read from history instead.
                        SetTeamData(final.Find(teamName), teamName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.Historic[(int)Phase.Final][0]);
                    }
                }
            }
        }

        // "N0" gives the prize with group separators and no decimals in the blackboard's culture.
        // For example, 1500000 shows as 1,500,000 under en-US and as 1.500.000 under es-ES.
        money.text = Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].prize.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
    }

    private void OnDestroy()
    {
        // The validity check avoids reaching for the Blackboard singleton when it has already been
        // torn down.
        if (Singleton<Blackboard>.IsInstanceValid) {
            Singleton<Blackboard>.Instance.competitionManager.OnTournamentSimulated -= UpdateTournamentGroupTable;
        }
    }

    public void GoToNext()
    {
        // The same rule as the previous-league window: go to the prize once the league is complete
        // or the tournament has ended.
        if(MustGoToPrize())
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
        }
        else
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);      
        }
    }

    private bool MustGoToPrize()
    {
        return Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage == Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count
            || Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended;
    }
}
