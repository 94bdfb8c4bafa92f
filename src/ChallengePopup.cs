/*
 * Shows the list of challenges against the current opponent and the coin reward for beating them,
 * each time the popup is about to open. Each challenge widget is matched by index with the
 * challenge definitions in Constants and with the saved completion state stored under the
 * opponent's team ID. Completed challenges that were already seen are switched on at once. A
 * challenge completed since the last viewing is flagged as seen and animated in after a staggered
 * delay. The reward text is then chosen from the opponent's quality group.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using DebugTools;

public class ChallengePopup : WindowLogic {

    [SerializeField]
    private List<GUIChallenge> challenges = new List<GUIChallenge>();

    [SerializeField]
    private Text rewardText;

    [SerializeField]
    private float delayToShow;

    protected override void WindowPreShow(Window window, bool forward) {

        // Saved challenge progress is keyed by the rival's team ID, so every lookup below goes
        // through idRival.
        string idRival = Constants.teams[Singleton<Blackboard>.Instance.IndexOpponent].ID;
        int position = 0;

        for(int i = 0; i < challenges.Count; i++) {
            // The widget list drives the loop, so Constants.challenges and the saved list for this
            // rival need at least as many entries as there are widgets.
            challenges[i].text.text = Localization.Get(Constants.challenges[i].KEY);
            if (Singleton<Blackboard>.Instance.slot.Challenges[idRival][i].Completed) {

                if (Singleton<Blackboard>.Instance.slot.Challenges[idRival][i].Showed) {
                    // A challenge that was already seen skips the delay and goes straight to its
                    // unlocked state.
                    challenges[i].GetComponent<Animator>().SetBool("Unlocked", true);
                }
                else {
                    // The Showed flag is set before the animation runs, so opening the popup again
                    // shows this challenge as already unlocked.
                    Singleton<Blackboard>.Instance.slot.Challenges[idRival][i].Showed = true;
                    // position counts only newly unlocked challenges, so they animate in sequence with
                    // delays of 0, delayToShow, 2 times delayToShow and so on.
                    StartCoroutine(DelayAnimation(challenges[i].GetComponent<Animator>(), position++));
                }

            }
        }
        SetReward();
    }

    private IEnumerator DelayAnimation(Animator animator, int position) {
        yield return new WaitForSeconds(delayToShow * position);
        animator.SetBool("Unlock", true);
    }

    private void SetReward () {
		// The reward drops by 50 for each group, from 750 for GroupA to 400 for GroupH. Any group
		// not listed also gets 400, through the default case.
		Team.TeamGroup teamGroup = Constants.teams[Singleton<Blackboard>.Instance.indexOpponent].GroupQuality();
        switch(teamGroup)
        {
            case Team.TeamGroup.GroupA:
                rewardText.text = "750";
                break;
            case Team.TeamGroup.GroupB:
                rewardText.text = "700";
                break;
            case Team.TeamGroup.GroupC:
                rewardText.text = "650";
                break;
            case Team.TeamGroup.GroupD:
                rewardText.text = "600";
                break;
            case Team.TeamGroup.GroupE:
                rewardText.text = "550";
                break;
            case Team.TeamGroup.GroupF:
                rewardText.text = "500";
                break;
            case Team.TeamGroup.GroupG:
                rewardText.text = "450";
                break;
            case Team.TeamGroup.GroupH:
			default:
                rewardText.text = "400";
                break;
        }
    }
}
