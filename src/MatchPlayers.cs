/*
 * Backs the pre-match screen that shows the player's and the opponent's PlayerLoader. It routes to
 * player configuration, the powerup selector, the unlock-clothes popup, or the league or
 * tournament table. The game mode, team indices and save slot are read from the Blackboard
 * singleton. Start shows the table button only when a league or tournament is in progress, and a
 * locked outfit on either side blocks moving on to configuration.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ElmeNex.Core.Utils;
using System.Collections.Generic;

public class MatchPlayers : WindowLogic {

    public PlayerLoader player;
    public PlayerLoader opponent;

    public GameObject leagueTableButton;

	void Start () {
        leagueTableButton.SetActive(IsALeagueInProgress() ||  IsATournamentInProgress());
	}

    public void GoToPlayerConfiguration() {
        // Both sides must have unlocked equipment; otherwise an info popup gets two parameters,
        // the message and the button label.
        if (!player.isEquipmentLocked && !opponent.isEquipmentLocked) {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.PlayerConfiguration, null);
        }else {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(new List<object> { Localization.Get("CANT_CONTINUE"), Localization.Get("OK") }));
        }
    }

    public void ShowPowerUpSelector() {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PowerUpSelectionPopup, null);
    }

    public void UnlockEquipmentForPlayer()
    {
        if ( player.isEquipmentLocked)
        {
            List<object> configurationParameters = new List<object>(2);
            // The save slot maps the player team's ID to the selected equipment number: 1 checks
            // the second-outfit flag and 2 checks the third. If that flag is already set the
            // method returns without a popup, and any other number is logged as an error and also
            // returns.
            switch (Singleton<Blackboard>.Instance.slot.UserEquipation[Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID])
            {
                case 1:
                    if(Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked) return;
                    configurationParameters.Add(Localization.Get("UNLOCKSECONDCLOTHES"));
                    // The second parameter is a fixed numeric string: 40 here, 20 for case 2.
                    configurationParameters.Add("40");
                    break;
                case 2:
                    if (Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked) return;
                    configurationParameters.Add(Localization.Get("UNLOCKTHIRDCLOTHES"));
                    configurationParameters.Add("20");
                    break;
                default:
                    Debug.LogError("ERROR: Equipment to unlock isn't selected, equipmentUnlockingPlayer: " + Singleton<Blackboard>.Instance.slot.UserEquipation[Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID]);
                    return;
                

            }

            // The equipment number is appended last, so the popup receives three parameters:
            // message, numeric string and equipment number; the initial capacity of 2 only
            // presizes the list.
            configurationParameters.Add(Singleton<Blackboard>.Instance.slot.UserEquipation[Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID]);
           
            WindowViewConfiguration configuration = new WindowViewConfiguration(configurationParameters);
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockClothesPopup, configuration);
        }
    }

    /// <summary>
    /// Mirrors UnlockEquipmentForPlayer for the opponent, keyed by CpuEquipation and IndexOpponent,
    /// but checks the same slot-wide unlock flags as the player side.
    /// </summary>
    public void UnlockEquipmentForCpu()
    {
        if (opponent.isEquipmentLocked)
        {
            List<object> configurationParameters = new List<object>(2);
            switch (Singleton<Blackboard>.Instance.slot.CpuEquipation[Constants.teams[Singleton<Blackboard>.Instance.IndexOpponent].ID])
            {
                case 1:
                    if (Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked) return;
                    configurationParameters.Add(Localization.Get("UNLOCKSECONDCLOTHES"));
                    configurationParameters.Add("40");
                    break;
                case 2:
                    if (Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked) return;
                    configurationParameters.Add(Localization.Get("UNLOCKTHIRDCLOTHES"));
                    configurationParameters.Add("20");
                    break;
                default:
                    Debug.LogError("ERROR: Equipment to unlock isn't selected, equipmentUnlockingPlayer: " + Singleton<Blackboard>.Instance.slot.CpuEquipation[Constants.teams[Singleton<Blackboard>.Instance.IndexOpponent].ID]);
                    return;


            }

            configurationParameters.Add(Singleton<Blackboard>.Instance.slot.CpuEquipation[Constants.teams[Singleton<Blackboard>.Instance.IndexOpponent].ID]);

            WindowViewConfiguration configuration = new WindowViewConfiguration(configurationParameters);
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockClothesPopup, configuration);
        }
    }

    public void GoToTable() {
        // Only League and Tournament navigate; any other mode does nothing.
        switch (Singleton<Blackboard>.Instance.gameMode)
        {
            case Blackboard.GameMode.League:
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.LeagueTable, null);
                break;
            case Blackboard.GameMode.Tournament:
                GoToTournamentTable();
                break;
            
        }
    }

    bool IsALeagueInProgress() {
        // A league counts as in progress only in League mode, when it is active and its team list
        // is non-empty.
        return Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League
            && Singleton<Blackboard>.Instance.slot.CurrentLeague.Active
            && Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague.Count != 0;
    }

    bool IsATournamentInProgress()
    {
        // The && chain short-circuits, so Groups[0] is read only after Count > 0 and its fields
        // only after the null check; the game mode and Active flag are checked last.
        return Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count > 0 &&
            Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0] != null &&
            Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0].CurrentStage > 0 &&
             Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0].teamDataInTheCurrentLeague != null &&
            Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0].teamDataInTheCurrentLeague.Count!=0 &&
            Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament  && Singleton<Blackboard>.Instance.slot.CurrentTournament.Active;
    }

    void GoToTournamentTable()
    {
        // While the tournament is in its group stage or the round of 16 that follows it, the
        // previous league window is shown instead of the tournament table.
        if(Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase<= Phase.RoundOf16)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.TournamentPreviousLeague, null);
        }
        else
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.TournamentTable, null);
        }
    }

    public void BackByEmblem () {
		// Goes back only when the history entry at index 1 is FriendlyTeamsSelection; on any other
		// route the emblem tap does nothing.
		if (Singleton<WindowManager>.Instance.WindowHistory [1] == WindowId.FriendlyTeamsSelection) {
			Singleton<WindowManager>.Instance.Back (false);
		}
 	}
}
