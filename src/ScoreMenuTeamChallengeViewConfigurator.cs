/*
 * Writes the four score strings prepared by ScoreMenuTeamChallenge into the score labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreMenuTeamChallengeViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private Text firstMatchPlayerScore;
	[SerializeField]
	private Text firstMatchCPUScore;
	[SerializeField]
	private Text secondMatchPlayerScore;
	[SerializeField]
	private Text secondMatchCPUScore;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		// The order is fixed: first match player, first match CPU, second match player, second
		// match CPU. A non-string entry becomes null text.
		firstMatchPlayerScore.text = configuration.parameters[0] as string;
		firstMatchCPUScore.text = configuration.parameters[1] as string;
		secondMatchPlayerScore.text = configuration.parameters[2] as string;
		secondMatchCPUScore.text = configuration.parameters[3] as string;
	}
}
