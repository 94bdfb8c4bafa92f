/*
 * Fills a title label once at start from the Blackboard's game mode and the progress of the active
 * survival, league or tournament in the save slot. Each mode falls back to its plain localized
 * name when no run is active. Any mode not checked here shows the friendly title.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using DebugTools;

public class TitleFiller : MonoBehaviour 
{
	public Text text;

	void Start () 
	{
		SetTitleLabel();
	}

	void SetTitleLabel()
    {
		// Without an assigned label it only logs a warning and leaves the text untouched.
		if (text == null)
		{
			Debugger.LogWarning("Text not set. Skipping.");
			return;
		}

		if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Survival)
		{
			if (Singleton<Blackboard>.Instance.slot.CurrentSurvival.Active)
			{
				int round = Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round;
				// Round is zero-based, so round 0 shows as ROUND 1.
				text.text = Localization.Get("ROUND") + " " + (round + 1);
			}
			else
			{
				text.text =Localization.Get( "Survival");
			}
		}
		else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League)
		{
			if (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active)
			{
				League league = Singleton<Blackboard>.Instance.slot.CurrentLeague;
				// Stages are zero-based too: stage 2 of 10 stages shows MATCHDAY 3 / 10, and a played-out league its last.
				text.text = Localization.Get("MATCHDAY") + " " + Mathf.Min(league.CurrentStage + 1, league.Stages.Count).ToString() + " / " + league.Stages.Count.ToString();
			}
			else
			{
				text.text = Localization.Get("League");
			}
		}
		else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
		{
			if (Singleton<Blackboard>.Instance.slot.CurrentTournament.Active)
			{
				// Each tournament phase maps to its own localization key, and any phase not listed
				// shows the CUP key.
				switch (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase )
				{
					case Phase.GroupStage: 	
						text.text = 	Localization.Get("GROUPSTAGE");
						break;
					case Phase.RoundOf16: 	
						text.text=		Localization.Get("ROUNDOF16");
						break;
					case Phase.QuarterFinal:	
						text.text=		Localization.Get("QUARTER");
						break;
					case Phase.SemiFinal:	
						text.text=	Localization.Get("SEMIFINAL");
						break;
					case Phase.Final:		
						text.text=		  	Localization.Get("FINAL");
						break;
					default: 				text.text= Localization.Get("CUP");
						break;						
				}	
			}
			else
			{
				text.text = Localization.Get("Cup");
			}
		}
		else if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
		{
			// Team challenge has a single title regardless of progress.
			text.text = Localization.Get("TEAM_CHALLENGE");
		}
		else
		{
			text.text =Localization.Get("Friendly");
		}
	}
}
