/*
 * Manages the team challenge entry window. Each time it is shown, it resets the count of challenge
 * matches played. On the first visit ever, it opens an explanatory info popup and records that the
 * visit happened.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;

public class TeamChallenge : WindowLogic
{
    protected override void WindowShown(Window window)
    {
        // The counter restarts on every show, not only on the first visit.
        Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed = 0;
        FirstTime();
    }

    public void FirstTime()
    {
        // Primera vez en desafios
        if (!Singleton<Blackboard>.Instance.slot.FirstTimeChallenge)
        {
            ShowInfoMessage();
            // The flag is saved in the slot, so the popup appears only once per slot.
            Singleton<Blackboard>.Instance.slot.FirstTimeChallenge = true;
        }
    }

    public void ShowInfoMessage()
    {
        List<object> parameters = new List<object>();
        // A PlayerTeamIndex of -1 selects the message for players without a team. Any other value
        // selects the variant for players with a team.
        parameters.Add(Localization.Get(Singleton<Blackboard>.Instance.slot.PlayerTeamIndex == -1 ? "CHALLENGE_INFO" : "CHALLENGE_INFO_WITH_TEAM"));
        parameters.Add(Localization.Get("OK"));

        WindowViewConfiguration config = new WindowViewConfiguration(WindowContext.TeamChallenge, parameters);
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, config);
    }
}
