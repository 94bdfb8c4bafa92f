/*
 * Before the window shows, it fills the tournament group-stage summary for the group that contains
 * the player's team. The two matches of the last played stage go into four fixed emblem, name and
 * score slots. The group standings are rebuilt as one instantiated row per team. The navigation
 * buttons follow whether the current window can go back. GoToNext goes to the prize window once
 * the active league has played every stage or the active tournament has ended, and to the match
 * players window otherwise.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class TournamentPreviousLeague : WindowLogic
{
    public GameObject leagueContentPrefab;
    public ScrollRect scrollRect;
    public GameObject content;

    public List<Image> teamEmblem = new List<Image>();
    public List<Text> teamName = new List<Text>();
    public List<Text> teamScore = new List<Text>();

    protected override void WindowPreShow(Window window, bool forward) 
    {
        // The result slots and table are rebuilt on every PreShow, so they reflect the latest
        // simulated stage.
        UpdateTournamentGroupResults();

        (this.Window.WindowViewConfigurator as TournamentPreviousLeagueViewConfigurator).ConfigureNavigationButtons(Singleton<WindowManager>.Instance.CurrentWindow.CanReturnToPreviousWindow);
    }

    private void UpdateTournamentGroupResults()
    {
        // These initial values are placeholders. The loop below replaces them with the data of the
        // player's group.
        League group = new League();
        List<Match> lastMatches = new List<Match>();

        List<Team> clasificationOrder = new List<Team>();
        Dictionary<string, int> clasification = new Dictionary<string, int>();

        int playerTeamGroupIndex = -1;
        for (int i = 0; i < Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count; ++i) {
            // The player's group is the first one whose classification has the player team's ID as
            // a key.
            if (Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].Clasification.ContainsKey(Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.ID)) {

                group = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i];

                clasificationOrder = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].GetClasificationOrder();
                clasification = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].Clasification;

                playerTeamGroupIndex = i;
                break;
            }
        }

        // CurrentStage points at the next stage to play, so subtracting one gives the stage just
        // finished. For example, a CurrentStage of 3 reads stage 2.
        lastMatches = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[playerTeamGroupIndex].GetStage(Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[playerTeamGroupIndex].CurrentStage - 1);

        // Slots 0 and 1 take the home and away teams of the stage's first match, and slots 2 and 3
        // those of its second match. Emblems are loaded from Resources by team ID.
        this.teamEmblem[0].sprite = (Sprite)Resources.Load("Teams/EURO/" + lastMatches[0].Local.ID + "_emblem", typeof(Sprite));
        this.teamName[0].text = lastMatches[0].Local.Name;
        // A negative score means the match has no result yet, so the label is left empty.
        this.teamScore[0].text = lastMatches[0].ScoreLocal >= 0? lastMatches[0].ScoreLocal.ToString() : String.Empty;

        this.teamEmblem[1].sprite = (Sprite)Resources.Load("Teams/EURO/" + lastMatches[0].Visitor.ID + "_emblem", typeof(Sprite));
        this.teamName[1].text = lastMatches[0].Visitor.Name;
        this.teamScore[1].text = lastMatches[0].ScoreVisitor >= 0 ? lastMatches[0].ScoreVisitor.ToString() : String.Empty;

        this.teamEmblem[2].sprite = (Sprite)Resources.Load("Teams/EURO/" + lastMatches[1].Local.ID + "_emblem", typeof(Sprite));
        this.teamName[2].text = lastMatches[1].Local.Name;
        this.teamScore[2].text = lastMatches[1].ScoreLocal >= 0 ? lastMatches[1].ScoreLocal.ToString() : String.Empty;

        this.teamEmblem[3].sprite = (Sprite)Resources.Load("Teams/EURO/" + lastMatches[1].Visitor.ID + "_emblem", typeof(Sprite));
        this.teamName[3].text = lastMatches[1].Visitor.Name;
        this.teamScore[3].text = lastMatches[1].ScoreVisitor >= 0 ? lastMatches[1].ScoreVisitor.ToString() : String.Empty;

        // One table row is created per team in the group, in classification order; the rows of an
        // earlier PreShow are removed first.
        content.transform.DestroyChildren();
        for (int i = 0; i < clasificationOrder.Count; ++i)
        {
            GameObject tableContentObj = Instantiate(leagueContentPrefab);
            tableContentObj.transform.SetParent(content.transform);
            tableContentObj.transform.localScale = Vector3.one;
            // Each row gets only its position index, and the filler component fills in the rest.
            tableContentObj.GetComponent<LeagueTableContentFiller>().SetCupTableContent(i);
        }
    }

    public void GoToNext()
    {
        if (MustGoToPrize())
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
        // && binds tighter than ||, so this reads as: league active and all stages played, or
        // tournament active and phase Ended.
        return Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage == Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count
            || Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended;
    }
}
