/*
 * Drives the pre-match loading screen. Before it shows, the progress bar is emptied and a stadium
 * is chosen, and its name and thumbnail sprite are stored on the Blackboard singleton. Once the
 * screen is shown, a coroutine waits two seconds and then loads Main Scene. Update advances the
 * bar every frame, independent of any real loading progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using ElmeNex.Core.Utils;

public class MatchLoader : WindowLogic {

    public Image scrollBar;
    public Text stadiumNameLabel;

    float initialBarSize;
    
    
    void SetScrollBar() {
		scrollBar.fillAmount = 0;
	}

    protected override void WindowPreShow(Window window, bool forward) {
        SetScrollBar();
        SetStadium();        
    }

    protected override void WindowShown(Window window) {
        StartCoroutine (LoadMatch ());
    }

    void Update () {
		FillScrollBar ();
	}

	void FillScrollBar ()
    {
        if (scrollBar != null && scrollBar.fillAmount < 1) {
            // At 0.0075 per frame the bar needs 134 frames to reach 1, about 2.2 seconds at 60
            // fps, so its timing depends on the frame rate.
            scrollBar.fillAmount += 0.0075f;
        }
	}

	IEnumerator LoadMatch(){
		yield return new WaitForSeconds (2);
		SceneManager.LoadScene ("Main Scene");
	}

    void SetStadium() {

		// TeamChallenge always uses the last Constants.stadiums entry and hides the name label.
		if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {
			Singleton<Blackboard>.Instance.selectedStadiumSprite = new Sprite ();
			Singleton<Blackboard>.Instance.selectedStadiumSprite = (Sprite)Resources.Load (Constants.stadiums[Constants.stadiums.Length -1 ], typeof(Sprite));
			stadiumNameLabel.text = "Stadium_EDITOR";
			stadiumNameLabel.gameObject.SetActive (false);
		} else {
			string teamStadium = Constants.teams [Singleton<Blackboard>.Instance.IndexTeam].Stadium;
			string opponentStadium = Constants.teams [Singleton<Blackboard>.Instance.IndexOpponent].Stadium;
			Random.seed = Random.Range (0, 101);
			// Random.value spans 0 to 1 inclusive, so this gives 0 to 100: values 0-49 pick the
			// home team's stadium and 50-100 pick the opponent's.
			int random = (int)(Random.value * 100);
			if (random < 50) {
				Singleton<Blackboard>.Instance.selectedStadiumName = teamStadium;
			} else {
				Singleton<Blackboard>.Instance.selectedStadiumName = opponentStadium;
			}

			stadiumNameLabel.text = Team.GetTeamWithStadium (Singleton<Blackboard>.Instance.selectedStadiumName).StadiumNickname;

			// Takes the first stadium path that contains the chosen name; if none matches,
			// FirstOrDefault returns null.
			string stadiumThumb = Constants.stadiums.Where (path => path.Contains (Singleton<Blackboard>.Instance.selectedStadiumName)).FirstOrDefault ();
			Singleton<Blackboard>.Instance.selectedStadiumSprite = (Sprite)Resources.Load (stadiumThumb, typeof(Sprite));

		
		}
    }
}
