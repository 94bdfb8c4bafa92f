/*
 * Logic for the team challenge result popup. OK goes back. Once the popup is hidden in team
 * challenge mode on Main Scene, it either reloads Main Scene for another match or ends the
 * challenge as won and loads Loader Scene.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine.SceneManagement;

public class TeamChallengeResultPopupLogic : WindowLogic {

	public void OkPressed() {
		Singleton<WindowManager>.Instance.Back(true);
	}

	protected override void WindowHidden(Window window) {
		if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
			if (SceneManager.GetActiveScene().name == "Main Scene")
				if (Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed < Singleton<Blackboard>.Instance.slot.ChallengeMaxMatchesToWin) {
					Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
					SceneManager.LoadScene("Main Scene");
				} else {
					// The stadium sprite is unloaded and its reference cleared before the scene
					// changes.
					UnityEngine.Resources.UnloadAsset(Singleton<Blackboard>.Instance.selectedStadiumSprite);
					Singleton<Blackboard>.Instance.selectedStadiumSprite = null;
					Singleton<Blackboard>.Instance.slot.TeamChallengeWon = true;
					SceneManager.LoadScene("Loader Scene");
				}
	}
}
