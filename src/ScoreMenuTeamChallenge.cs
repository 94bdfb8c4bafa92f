/*
 * Collects the player and CPU scores of the two team-challenge matches into a parameter list for
 * the score screen's view configurator. GoToPrize then moves on to the prize window.
 */
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;
using DebugTools;

public class ScoreMenuTeamChallenge : WindowLogic
{
    protected override void WindowPreShow(Window window, bool forward)
    {
        List<object> parameters = new List<object>();
        
        // A score of -1 marks a match that has not been played. The second match is only read when
        // the first has a score; otherwise both of its slots get "-".
        if (Singleton<Blackboard>.Instance.challengeMatch1PlayerScore != -1)
        {
            parameters.Add(Singleton<Blackboard>.Instance.challengeMatch1PlayerScore.ToString());
            parameters.Add(Singleton<Blackboard>.Instance.challengeMatch1CpuScore.ToString());

            if (Singleton<Blackboard>.Instance.challengeMatch2PlayerScore != -1)
            {
                parameters.Add(Singleton<Blackboard>.Instance.challengeMatch2PlayerScore.ToString());
                parameters.Add(Singleton<Blackboard>.Instance.challengeMatch2CpuScore.ToString());
            }
            else
            {
                parameters.Add("-");
                parameters.Add("-");
            }
        }
        else
        {
            parameters.Add("-");
            parameters.Add("-");
        }

        // After this line the list holds six entries when the first match was played and four when
        // it was not. The configurator reads only indices 0 to 3.
        parameters.Add("-");
        parameters.Add("-");

        window.WindowViewConfigurator.SetConfiguration(new WindowViewConfiguration(parameters));
    }

    public void GoToPrize()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PrizeTeamChallenge);
    }
}
