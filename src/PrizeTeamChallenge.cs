/*
 * Shows the end screen of a team challenge, based on the slot's TeamChallengeWon flag. Before the
 * window shows, a win first moves the custom player into the opponent's team and saves the slot.
 * Then the podium player is loaded, the player and winner objects are placed on the win or lose
 * anchors, the emblem and label are set, and an animation starts. A loss leaves the player's team
 * unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using System.Collections.Generic;

public class PrizeTeamChallenge:WindowLogic
{
	[SerializeField]
	private GameObject player;
	[SerializeField]
	private Animator playerAnimator;
	[SerializeField]
	private GameObject winner;
	[SerializeField]
	private GameObject arch;
	[SerializeField]
	private List<GameObject> spotlights;

	[Space(5)]

	[SerializeField]
	private Transform winPos;
	[SerializeField]
	private Transform losePos;
	[SerializeField]
	private Transform winPodiumPos;
	[SerializeField]
	private Transform losePodiumPos;

	[Space(5)]

	[SerializeField]
	private Image emblem;
	[SerializeField]
	private PlayerLoader playerLoader;
	[SerializeField]
	private Text bottomLabel;

	/// <summary>
	/// Cached in WindowPreShow so LoadUI and LaunchPlayerAnimation use the same value.
	/// </summary>
	private bool hasWon;

	/// <summary>
	/// EditorPlayerJoinsTeam runs before LoadUI, so on a win the emblem path LoadUI builds from
	/// CustomPlayer.TeamId already points to the opponent's emblem.
	/// </summary>
	protected override void WindowPreShow (Window window, bool forward)
	{
		hasWon = Blackboard.Instance.slot.TeamChallengeWon;
		if (hasWon) {
			SoundManager.Instance.playSfx("Jingle_Win");
			EditorPlayerJoinsTeam();
		} else {
			SoundManager.Instance.playSfx("Jingle_Lose");
		}
		playerLoader.PodiumLoadEditorPlayer ();
		LoadUI();
		LaunchPlayerAnimation();
	}

	private void LoadUI(){
		if (hasWon) {
			// Reparenting and then zeroing localPosition snaps each object onto its anchor
			// transform.
			player.transform.parent = winPos;
			player.transform.localPosition = Vector3.zero;

			winner.transform.parent = winPodiumPos;
			winner.transform.localPosition = Vector3.zero;

			arch.SetActive (true);
			foreach (GameObject spot in spotlights) {
				spot.SetActive(true);
			}
			string emblempath = "Teams/EURO/"+ Blackboard.Instance.slot.CustomPlayer.TeamId +"_Emblem";
			emblem.sprite = Resources.Load(emblempath, typeof(Sprite)) as Sprite;
			bottomLabel.text = Localization.Get("TEAM_CHALLENGE_WON");
			// Both labels replace XXX with the opponent team's name from Constants.teams.
			bottomLabel.text = bottomLabel.text.Replace("XXX", Constants.teams[Blackboard.Instance.IndexOpponent].Name);
		} else {
			player.transform.parent = losePos;
			player.transform.localPosition = Vector3.zero;

			winner.transform.parent = losePodiumPos;
			winner.transform.localPosition = Vector3.zero;

			arch.SetActive (false);
			foreach (GameObject spot in spotlights) {
				spot.SetActive(false);
			}
			string emblempath = "Teams/EURO/"+ Constants.teams[Blackboard.Instance.IndexOpponent].ID +"_Emblem";
			emblem.sprite = Resources.Load(emblempath, typeof(Sprite)) as Sprite;
			bottomLabel.text = Localization.Get("TEAM_CHALLENGE_LOSE");
			bottomLabel.text = bottomLabel.text.Replace("XXX", Constants.teams[Blackboard.Instance.IndexOpponent].Name);
		}
	}

	private void LaunchPlayerAnimation(){
		if (hasWon) {
			// Range(1, 4) yields 1 to 3, choosing win01, win04 or win05. Each case first lowers
			// winPos, and the player parented to it, to y -60.
			int randomPick = UnityEngine.Random.Range (1, 4);
			switch (randomPick) {
			case 1:
				winPos.localPosition = new Vector3(winPos.localPosition.x, -60, winPos.localPosition.z);
				playerAnimator.Play ("Base Layer.Playerstandar_win01");
				break;
			case 2:
				winPos.localPosition = new Vector3(winPos.localPosition.x, -60, winPos.localPosition.z);
				playerAnimator.Play ("Base Layer.Playerstandar_win04");
				break;
			case 3:
				winPos.localPosition = new Vector3(winPos.localPosition.x, -60, winPos.localPosition.z);
				playerAnimator.Play ("Base Layer.Playerstandar_win05");
				break;
			default:
				winPos.localPosition = new Vector3(winPos.localPosition.x, -60, winPos.localPosition.z);
				playerAnimator.Play ("Base Layer.Playerstandar_win01");
				break;
			}

		} else {
			// A loss plays loser01 and leaves losePos where it is.
			playerAnimator.Play ("Base Layer.Playerstandar_loser01");
		}
	}

	private void EditorPlayerJoinsTeam(){
		// Array.IndexOf returns the first index holding an entry equal to the opponent team, which
		// is IndexOpponent unless an equal entry comes earlier.
		Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, Constants.teams[Blackboard.Instance.IndexOpponent]);
		Blackboard.Instance.slot.CustomPlayer.TeamId = Constants.teams[Blackboard.Instance.IndexOpponent].ID;
		Blackboard.Instance.slot.PlayerTeamIndex = Blackboard.Instance.IndexOpponent;
		// Adds an equipment entry of 0 for the new team only if none exists, so an existing value
		// for that team is kept.
		if(!Blackboard.Instance.slot.UserEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexTeam].ID)){
			Blackboard.Instance.slot.UserEquipation.Add(Constants.teams[Blackboard.Instance.IndexTeam].ID, 0);
		}
		// Clothes and EditorPlayerEQ reset to 0 on joining, then the slot is saved.
		Blackboard.Instance.slot.Clothes = 0;
		Blackboard.Instance.slot.EditorPlayerEQ = 0;
		SingletonAnalyticsManager.Instance.DesignSlotSave("EditorPlayerJoinsTeam");
		Blackboard.Instance.Save();
	}
}
