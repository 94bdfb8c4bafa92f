/*
 * Fills in and updates a match heads-up display for two sides: a countdown label and fill bar,
 * each side's player name, team name, emblem, score, powerup bar and powerup avatar, plus a list
 * of control objects that are switched on or off together. DynamicConfigure resets the display,
 * setting the timer text to 60, the timer bar to full, both scores to 0 and both powerup bars to
 * empty. It then reads six string parameters by position: left name, right name, left team, right
 * team, then the left and right emblem resource paths. SetLeftTeam and SetRightTeam instead take
 * the team choices from the shared Blackboard singleton, and each remaining setter changes one
 * widget.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ElmeNex.Core.Utils;

public class MatchGUIConfigurator : WindowViewConfigurator {

    [SerializeField]
    [Header("Time")]
    Text TimerText;
    [SerializeField]
    Image TimerImage;

    [SerializeField]
    [Header("Left player")]
    Image LeftEmblem;
    [SerializeField]
    Text LeftName;
    [SerializeField]
    Image LeftPowerupBar;
    [SerializeField]
    Image LeftPowerupAvatar;
    [SerializeField]
    Text LeftScore;
    [SerializeField]
    Text LeftTeamName;

    [SerializeField]
    [Header("Right player")]
    Image RightEmblem;
    [SerializeField]
    Text RightName;
    [SerializeField]
    Image RightPowerupBar;
    [SerializeField]
    Image RightPowerupAvatar;
    [SerializeField]
    Text RightScore;
    [SerializeField]
    Text RightTeamName;

    [Header("Controllers")]
    [SerializeField]
    List<GameObject> controllers;

    [SerializeField]
    [Header("Buttons")]
    Image powerUpImage;

    [SerializeField]
    [Header("Sprites")]
    Sprite powerUpOn;
    [SerializeField]
    Sprite powerUpOff;

    protected internal override void StaticConfigure () {
		// Starts with the left powerup button dimmed and ignoring clicks.
		SetLeftPoweupImage (false);
	}

    protected override void DynamicConfigure(WindowViewConfiguration configuration) {

        TimerText.text = 60.ToString();
        TimerImage.fillAmount = 1;

        LeftScore.text = 0.ToString();
        RightScore.text = 0.ToString();

        LeftPowerupBar.fillAmount = 0;
        RightPowerupBar.fillAmount = 0;

        // Parameters are read with as string, so a non-string entry at any of these positions
        // yields null rather than an invalid-cast exception.
        LeftName.text = configuration.parameters[0] as string;
        RightName.text = configuration.parameters[1] as string;

        LeftTeamName.text = configuration.parameters[2] as string;
        RightTeamName.text = configuration.parameters[3] as string;

        LeftEmblem.sprite = Resources.Load<Sprite>(configuration.parameters[4] as string);
        RightEmblem.sprite = Resources.Load<Sprite>(configuration.parameters[5] as string);
        
    }

    public void SetLeftTeam() {

        // When the player index is -1 in TeamChallenge mode, the left emblem comes from the custom
        // player's TeamId and the team label is a fixed string; in every other case the team is
        // looked up in Constants.teams by IndexTeam.
        if (Singleton<Blackboard>.Instance.slot.PlayerTeamIndex == -1
            && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            string teamEmblemPath = "Teams/EURO/" + Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId + "_Emblem";
            LeftTeamName.text = "AlleRo";
            LeftEmblem.sprite = (Sprite)Resources.Load(teamEmblemPath, typeof(Sprite));
            
            
        } else {
            Team team = Constants.teams [Singleton<Blackboard>.Instance.IndexTeam];
            LeftTeamName.text = team.Name;
            // Emblem paths follow Teams/EURO/<ID>_Emblem, so a team whose ID is X loads
            // Teams/EURO/X_Emblem from Resources.
            string teamEmblemPath = "Teams/EURO/" + team.ID + "_Emblem";
            LeftEmblem.sprite = (Sprite)Resources.Load(teamEmblemPath, typeof(Sprite));
        }

        
    }

    public void SetRightTeam() {
        Team team = Constants.teams [Singleton<Blackboard>.Instance.IndexOpponent];
        RightTeamName.text = team.Name;

        string teamEmblemPath = "Teams/EURO/" + team.ID + "_Emblem";
        RightEmblem.sprite = (Sprite)Resources.Load(teamEmblemPath, typeof(Sprite));
    }

    public void SetLeftPlayerName(string name) {
        LeftName.text = name;
    }

    public void SetRightPlayerName(string name) {
        RightName.text = name;
    }

    public void SetTimerLineFill (float fillAmount){
		// This subtracts rather than assigns, so each call shortens the bar by the given amount;
		// from the full bar set in DynamicConfigure, ten calls with 0.1 empty it.
		TimerImage.fillAmount -= fillAmount;
	}

	public void SetTime (int newTime){
		// Appends two apostrophes, so 45 is shown as 45''.
		TimerText.text = newTime.ToString ()+"''";
	}

	public void SetTimeColor (Color color){
		TimerText.color = color;
	}

	public void SetLeftScore (int newScore){
		LeftScore.text = newScore.ToString ();
	}

	public void SetRightScore (int newScore){
		RightScore.text = newScore.ToString ();
	}

	public void SetLeftPowerupBar (float fillAmount){
		LeftPowerupBar.fillAmount = fillAmount;
	}

	public void SetRightPowerupBar (float fillAmount){
		RightPowerupBar.fillAmount = fillAmount;
	}

	public void SetLeftPoweupImage (bool on){
        // Besides swapping the left avatar sprite, on makes the powerup button take raycasts at
        // full opacity, and off makes it ignore them at half alpha.
        if (on) {
            powerUpImage.raycastTarget = true;
            LeftPowerupAvatar.sprite = powerUpOn;
            powerUpImage.color = new Color(1, 1, 1, 1);
        } else {
            powerUpImage.raycastTarget = false;
            LeftPowerupAvatar.sprite = powerUpOff;
            powerUpImage.color = new Color(1, 1, 1, 0.5f);
        }
}

	public void SetRightPoweupImage (bool on){
		// The right side only swaps its avatar sprite; no button is enabled or dimmed here.
		if (on) {
			RightPowerupAvatar.sprite = powerUpOn;
		} else {
			RightPowerupAvatar.sprite = powerUpOff;
		}
	}

    public void SetControlsActive(bool active) {
        foreach (GameObject controler in controllers) {
            controler.SetActive(active);
        }
    }

}
