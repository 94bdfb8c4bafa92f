using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class TeamAndPlayerSelection : WindowLogic
{
    public PlayerLoader player;

    public void GoToNext()
    {
        // Runs before the team lookup because it may change indexTeam.
        Singleton<Blackboard>.Instance.ChangeTeamNotInCurrentSeasson();
        Team team = Constants.teams[Singleton<Blackboard>.Instance.indexTeam];
		switch (Singleton<Blackboard>.Instance.gameMode)
        {
            case Blackboard.GameMode.Survival:
                Singleton<Blackboard>.Instance.competitionManager.CreateSurvival(team);
                Singleton<Blackboard>.Instance.competitionManager.GetNewSurvivalMatch();
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
                break;

            case Blackboard.GameMode.League:
                // A league of N matches is passed as N / 2 + 1, for example 14 matches gives 8.
                Singleton<Blackboard>.Instance.competitionManager.CreateLeague(Singleton<Blackboard>.Instance.slot.Leagues[Singleton<Blackboard>.Instance.slot.SelectedLeague].matches / 2 + 1, team);
                Singleton<Blackboard>.Instance.competitionManager.GetNewLeagueMatch(Singleton<Blackboard>.Instance.slot.CurrentLeague);
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
                break;

            case Blackboard.GameMode.Tournament:
                // Clears both tournament candidates so a new cup starts without choices from a
                // previous one.
                if (!string.IsNullOrEmpty(Singleton<Blackboard>.Instance.slot.Candidate1ForTournament))
                {
                    Singleton<Blackboard>.Instance.slot.Candidate1ForTournament = string.Empty;
                }
                if (!string.IsNullOrEmpty(Singleton<Blackboard>.Instance.slot.Candidate2ForTournament))
                {
                    Singleton<Blackboard>.Instance.slot.Candidate2ForTournament = string.Empty;
                }

                // Only 8, 16 or 32 matches map to a tournament type; any other count logs an error
                // but still asks for a match and navigates.
                switch (Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].matches)
                {
                    case 8:
                        Singleton<Blackboard>.Instance.competitionManager.CreateTournament(TournamentType.Simple, team);
                        break;
                    case 16:
                        Singleton<Blackboard>.Instance.competitionManager.CreateTournament(TournamentType.Medium, team);
                        break;
                    case 32:
                        Singleton<Blackboard>.Instance.competitionManager.CreateTournament(TournamentType.Complete, team);
                        break;
                    default:
                        Debugger.LogError("[TeamAndPlayerSelection] - Num of matches error");
                        break;
                }

                Singleton<Blackboard>.Instance.competitionManager.GetNewTournamentMatch();
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
                break;
		}
    }

    protected override void WindowShown(Window window)
    {
        Singleton<Blackboard>.Instance.OnTeamChanged += RefreshIndex;
    }

    protected override void WindowHidden(Window window)
    {
        Singleton<Blackboard>.Instance.OnTeamChanged -= RefreshIndex;
    }

    public void RefreshIndex()
    {
        // These loader calls run in this order, kits first and the default player last.
        player.UpdateKitsKeys();
        player.DetectTeams();
        player.DetectPlayers();
        player.LoadPowerUp();
        player.LoadDefaultPlayer();
    }

    public void ShowPowerUpSelector()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PowerUpSelectionPopup);
    }
}
