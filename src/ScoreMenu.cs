/*
 * Builds the post-match score screen and credits its coin reward. Start reads the final goals from
 * Blackboard and sets the result text, advancing or resetting the survival round. It then works
 * out a per-mode match reward and a goals-tier bonus, doubles the total when the slot owns double
 * coins, and credits it through the currency manager. Event handlers subscribed in Awake and
 * OnEnable credit totalCoins again when a reward video is watched or double coins are bought.
 * GoToNext first advances competition state, then picks the next window, both by branching on the
 * game mode. A separate path captures the screen at end of frame and posts it to Facebook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Extensions;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// This class manages the score screen after a match.
/// </summary>
public class ScoreMenu : WindowLogic
{
    public Text playerScore;
    public Text opponentScore;
	public GameObject scorePanel;
	public Text result;
	public Text matchReward;
	public Text goalsCounter;
	public Text goalsReward;
	public Text totalReward;
	public GameObject survivalRecord;
	// ADS & SOCIAL
	public Button buttonX2;
	public Text buttonX2price;
	public GameObject X2Badge;
	public GameObject x2Video;
	public Animator x2VideoAnimator;
	public Text x2VideoText;
	public GameObject everyplayOnWdiget;
	public RawImage everyplayThumbnail;
	public Text everyplayReward;
	public GameObject everyplayOffWidget;

	/// <summary>
	/// Match reward for the current mode, rounded down to a multiple of 5 in Start before it is
	/// added to the total.
	/// </summary>
	private int matchCoins;
    /// <summary>
    /// Goals-tier bonus; it stays 0 when the player scored no goals, because it is only assigned
    /// inside the goals branch of Start.
    /// </summary>
    private int goalsCoins;
    /// <summary>
    /// Match plus goals coins, doubled when DoubleCoins is set; this same amount is added again by
    /// a watched video or a double-coins purchase.
    /// </summary>
    private int totalCoins;
    private uint playerGoals;
	private uint opponentGoals;
    private bool videoWatched;
    public GameObject facebook;
    /// <summary>
    /// Outcome message picked in Start; TakeScreenshot clears it before the form is built.
    /// </summary>
    private string facebookText;
    /// <summary>
    /// Share prize: half the match coins, or a quarter of the base award when the match paid
    /// nothing. TakeScreenshot resets it to 0 before handing it to the video ads manager.
    /// </summary>
    private int facebookPrize;

	/// <summary>
	/// The engagement events are attached here and detached only in OnDestroy, so they stay live
	/// while the window is disabled; ad and purchase events instead follow OnEnable/OnDisable.
	/// </summary>
	void Awake()
	{
		SingletonEngagementManager.Instance.OnEveryplayVideoUpLoaded += EveryplayVideoSuccessfullyLoaded;
		SingletonEngagementManager.Instance.OnEveryplayVideoUpLoadError += EveryplayVideoNotLoaded;
		SingletonEngagementManager.Instance.OnEveryplayThumbnailLoaded += EveryplaySetScreenshot;
	}

	/// <summary>
	/// Start runs once per instance, so the reward below is computed and credited a single time
	/// even if the window is shown again.
	/// </summary>
	void Start () 
	{
		ShowDoubleCoinsPrize();
		playerGoals = Blackboard.Instance.userScore;
        opponentGoals = Blackboard.Instance.cpuScore;

		// LABEL CHALLENGE (?)

		UpdateLabelChallengeAndMedal();
        // Find the teams
        var localName = string.Empty;
        var visitorName = string.Empty;
        // Both names come from IndexTeam and IndexOpponent on the first pass, not from the loop
        // counter, and the loop breaks as soon as both are non-empty.
        for (var i = 0; i < Constants.teams.Length; i++)
        {
            if (localName == string.Empty)
            {
                localName = Constants.teams[Blackboard.Instance.IndexTeam].Name;
            }
            if (visitorName == string.Empty)
            {
                visitorName = Constants.teams[Blackboard.Instance.IndexOpponent].Name;
            }
            i++;
            if (localName != string.Empty && visitorName != string.Empty)
            {
                break;
            }
        }

		// In Survival a draw falls into the losing branch. Example: at Round 3 a win makes Round
		// 4, shows "4!" and raises SurvivalRecord to 4 if it was 3; a loss shows "3!" and then
		// resets Round to 0.
		if(Blackboard.Instance.gameMode == Blackboard.GameMode.Survival)
		{
			survivalRecord.SetActive (true);
			if (playerGoals > opponentGoals)
			{
                Blackboard.Instance.slot.CurrentSurvival.Round++;
	            if (Blackboard.Instance.slot.CurrentSurvival.Round > Blackboard.Instance.slot.SurvivalRecord)
	            {
		            Blackboard.Instance.slot.SurvivalRecord = Blackboard.Instance.slot.CurrentSurvival.Round;
	            }
                //Set result
				result.text = Localization.Get("YOUWINROUND") + " " + Blackboard.Instance.slot.CurrentSurvival.Round + "!";
			}
			else
			{
				result.text = Localization.Get("YOULOSEROUND") + " " + Blackboard.Instance.slot.CurrentSurvival.Round + "!";
				Blackboard.Instance.slot.CurrentSurvival.Round = 0;
			}
		}
		else
		{
			survivalRecord.SetActive (false);
			if (playerGoals > opponentGoals) 
			{
				result.text = Localization.Get("YOUWIN");
			}
			else if(playerGoals == opponentGoals)
			{
				result.text = Localization.Get("DRAW");
			}
			else 
			{
				result.text = Localization.Get("YOULOSE");
			}
		}

		// Scores are uint, so ToString prints plain non-negative numbers.
		playerScore.text = playerGoals.ToString ();
		opponentScore.text = opponentGoals.ToString ();

        // FB RANDOM MESSAGE RATE
        float outcomeMultiplier = 0f;
        // Share of the match coins granted as facebookPrize when the match paid something.
        float rate = 0.5f;
        if (playerGoals > opponentGoals)
        {
            outcomeMultiplier = 1.0f;
            facebookText = SingletonAlertManager.Instance.facebookMessageVictory();
        }
        else if (playerGoals == opponentGoals)
        {
            outcomeMultiplier = 0.5f;
            facebookText = SingletonAlertManager.Instance.facebookMessageDraw();
        }
        else
        {
            outcomeMultiplier = 0.0f;
            facebookText = SingletonAlertManager.Instance.facebookMessageLost();
        }
        
        // Check coins reward:
		if (Blackboard.Instance.gameMode == Blackboard.GameMode.None)
		{
			// Mode None pays nothing; facebookPrize is 0 as well.
			matchCoins = 0;
            facebookPrize = 0;
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly)
		{
			// The friendly award is indexed by UserLevel - 1, so UserLevel must be 1 or more and
			// within the list. Example: a base of 200 pays 100 on a draw with a prize of 50; on a
			// loss it pays 0 and the prize falls back to 200 * 0.25 = 50.
			matchCoins = (int) (Constants.awardsFriendlyList[Blackboard.Instance.slot.UserLevel - 1] * outcomeMultiplier);
            
            // Calculamos el 50% de lo conseguido
	        if (matchCoins != 0)
	        {
		        facebookPrize = Mathf.FloorToInt(matchCoins * rate);
	        } else
	        {
		        facebookPrize = (int)(Constants.awardsFriendlyList[Blackboard.Instance.slot.UserLevel - 1] * 0.25f);
	        }
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival)
		{
			// Round was already incremented above on a win, so the first won round gives
			// currentRound 0 and 50 coins. Winning when Round becomes 3 gives 50 + 25 * 2 = 100
			// coins and a prize of 50.
			int currentRound = Blackboard.Instance.slot.CurrentSurvival.Round - 1;
            matchCoins = Mathf.RoundToInt((50f + (25f * currentRound)) * outcomeMultiplier);
            
            // Calculamos el 50% de lo conseguido
	        if (matchCoins != 0)
	        {
		        facebookPrize = Mathf.FloorToInt(matchCoins * rate);
	        } else
	        {
		        // After a loss Round was reset to 0, so currentRound is -1 and the fallback is
		        // RoundToInt(25 * 0.25) = 6, floored to 5 below.
		        facebookPrize = Mathf.RoundToInt((50f + (25f * currentRound)) * 0.25f);
	        }
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
		{
			// The league award is indexed by SelectedLeague; the tournament branch below uses
			// SelectedTournament in the same way.
			matchCoins = (int) (Constants.awardsLeagueList[Blackboard.Instance.slot.SelectedLeague] * outcomeMultiplier);
            
            // Calculamos el 50% de lo conseguido
	        if (matchCoins != 0)
	        {
		        facebookPrize = Mathf.FloorToInt(matchCoins * rate);
	        } else
	        {
		        facebookPrize = (int)(Constants.awardsLeagueList[Blackboard.Instance.slot.SelectedLeague] * 0.25f);
	        }
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
		{
			matchCoins = (int) (Constants.awardsTournamentList[Blackboard.Instance.slot.SelectedTournament] * outcomeMultiplier);
            
            // Calculamos el 50% de lo conseguido
	        if (matchCoins != 0)
	        {
		        facebookPrize = Mathf.FloorToInt(matchCoins * rate);
	        } else
	        {
		        facebookPrize = (int)(Constants.awardsTournamentList[Blackboard.Instance.slot.SelectedTournament] * 0.25f);
	        }
		}

		// Both amounts are floored to a multiple of 5, for example 137 becomes 135 and 6 becomes
		// 5.
		matchCoins = Mathf.FloorToInt(matchCoins / 5f) * 5;
	    facebookPrize = Mathf.FloorToInt(facebookPrize / 5f) * 5;
		// N0 with the culture from SpecificCulture prints whole numbers with that culture's
		// thousands separator.
		matchReward.text = matchCoins.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));

		var index = 0;
		Dictionary<string, int> goalsInfo;
		var goalsFind = false;
		// With 0 goals the tier search is skipped, the goals labels keep their scene text and
		// goalsCoins stays 0.
		if (playerGoals > 0)
		{
			// Find the goals reward tier reached
			
			while (!goalsFind)
			{
				// Walks the tiers until one needs more goals than were scored, then steps back
				// one. If every tier is reached, the last tier is kept. Example: tiers needing 1,
				// 3 and 5 goals and a score of 4 stop at index 2 and step back to the 3-goal tier.
				// This relies on the list being ordered by ascending goals.
				goalsInfo = Constants.awardsGoalsList[index];
				if (playerGoals < goalsInfo ["goals"])
				{
					goalsFind = true;
					index--;
				}
				else if (index == Constants.awardsGoalsList.Count - 1)
				{
					goalsFind = true;
				}
				else
				{
					index++;
				}
			}
			goalsInfo = Constants.awardsGoalsList[index];

			// The label shows the tier's goal threshold, not the exact goals scored.
			goalsCounter.text = "+" + goalsInfo ["goals"] + " " + Localization.Get("GOALS") + "!";
			goalsReward.text = goalsInfo ["coins"].ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
			goalsCoins = goalsInfo ["coins"];
		}

		// Example: 135 match coins plus a 20-coin tier give 155, which becomes 310 with double
		// coins.
		totalCoins = matchCoins + goalsCoins;

        // Check if two times coins is available
        if (Blackboard.Instance.slot.DoubleCoins)
        {
            totalCoins = totalCoins * 2;
        }
        
        // Show reward
        totalReward.text = totalCoins.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
		ManageDoubleCoinsButton ();
		// Credits totalCoins now; everything above only computed and displayed it.
		ManageTheRewardObtained ();

		// Runs the same handler the thumbnail event uses, so the widget state and any existing
		// thumbnail are applied at once.
		EveryplaySetScreenshot();
    }

    void OnEnable()
    {
		// Only the matching widget is switched on here; EveryplaySetScreenshot turns the other one
		// off.
		if (Blackboard.Instance.user.EveryplayEnabled) {
			everyplayOnWdiget.SetActive (true);
		} 
		else
			everyplayOffWidget.SetActive (true);

		if (Blackboard.Instance.user.SoundsEnabled) {
			SoundManager.Instance.playMusic ("Music_Menu");
		}
		// These handlers are attached on every enable and detached in OnDisable, which keeps them
		// to one subscription each.
		SingletonVideoAdsManager.Instance.SingletonManagerStateChanged += VideoAdsStateChanged;
		SingletonInAppManager.Instance.OnDoubleCoinsBought += OnDoubleCoinsBought;
		SingletonInAppManager.Instance.OnAnyItemBought += OnAnyItemBougth;
		SingletonInAppManager.Instance.OnPurchaseCancelled += OnPurchaseCancelled;
		SingletonInAppManager.Instance.OnPurchaseFailed += OnPurchaseFailed;
    }

    void OnDisable()
    {
		// IsInstanceValid is checked first so that Instance is not touched once the manager is
		// gone.
		if (SingletonVideoAdsManager.IsInstanceValid) {
			SingletonVideoAdsManager.Instance.SingletonManagerStateChanged -= VideoAdsStateChanged;
		}
		if (SingletonInAppManager.IsInstanceValid)
		{
			SingletonInAppManager.Instance.OnDoubleCoinsBought -= OnDoubleCoinsBought;
			SingletonInAppManager.Instance.OnAnyItemBought -= OnAnyItemBougth;
			SingletonInAppManager.Instance.OnPurchaseCancelled -= OnPurchaseCancelled;
			SingletonInAppManager.Instance.OnPurchaseFailed -= OnPurchaseFailed;
		}

		// Drops the reference to the engagement manager's thumbnail texture.
		everyplayThumbnail.texture = null;
    }

	void OnDestroy()
	{
		if (SingletonVideoAdsManager.IsInstanceValid) {
			SingletonVideoAdsManager.Instance.SingletonManagerStateChanged -= VideoAdsStateChanged;
			SingletonVideoAdsManager.Instance.SingletonManagerStateChanged -= VideoAdsStateChanged;
		}

		if (SingletonEngagementManager.IsInstanceValid) {
			SingletonEngagementManager.Instance.OnEveryplayVideoUpLoaded -= EveryplayVideoSuccessfullyLoaded;
			SingletonEngagementManager.Instance.OnEveryplayVideoUpLoadError -= EveryplayVideoNotLoaded;
			SingletonEngagementManager.Instance.OnEveryplayThumbnailLoaded -= EveryplaySetScreenshot;
		}
	}

    /// <summary>
    /// Only raises the prize-pending flags; it never clears them. GoToNextLogic calls it for League
    /// and Tournament before it asks for the next match.
    /// </summary>
    public void ViewWillAppear()
	{
		// Verify if the league has ended
		if (LeagueEnded())
		{
			Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived = true;
		}

		// Verify if the tournament has ended
		if (TournamentEnded())
		{
			Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived = true;
		}
    }

	bool LeagueEnded()
	{
		// The league counts as ended when CurrentStage equals Stages.Count. For example, with 10
		// stages it ends at CurrentStage 10, and only while the league is Active.
		return Blackboard.Instance.slot.CurrentLeague.Active && Blackboard.Instance.slot.CurrentLeague.CurrentStage ==
			Blackboard.Instance.slot.CurrentLeague.Stages.Count;
	}

	bool TournamentEnded()
	{
		return Blackboard.Instance.slot.CurrentTournament.Active && Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended;
	}

	void OnApplicationPause (bool pauseStatus)
	{
	}

	void ShowDoubleCoinsPrize()
	{
		// Shows the store price text for the double-coin purchase on the x2 button.
		buttonX2price.text = SingletonInAppManager.Instance.GetIAPInfo(IAPType.DoubleCoin).Price;
	}

    /// <summary>
    /// Will share Everyplay gameplay video
    /// </summary>
    public void ManageEveryplay()
    {
		// Passes the user level and both scores to the engagement manager's video share.
		SingletonEngagementManager.Instance.EveryplayShareVideo(Blackboard.Instance.slot.UserLevel, Blackboard.Instance.userScore, Blackboard.Instance.cpuScore);
    }


    /// <summary>
    /// Callback from uploader class when the gameplay video has been uploaded to Everyplay.
    /// </summary>
    public void EveryplayVideoSuccessfullyLoaded()
    {
        // Credit user with currency
        SingletonEngagementManager.Instance.RewardTheUser(true);
    }

    /// <summary>
    /// Callback from uploader class when the gameplay video FAILS to upload to Everyplay.
    /// </summary>
    public void EveryplayVideoNotLoaded()
    {
        // Nothing is credited on a failed upload; only the success callback rewards the user.
        Debug.Log("[SCOREPANEL] - Everyplay video not loaded.");
    }

    /// <summary>
    /// Handler for the thumbnail-loaded event, also called directly from Start.
    /// </summary>
    void EveryplaySetScreenshot()
    {
		if (Blackboard.Instance.user.EveryplayEnabled)
        {
	        everyplayOnWdiget.SetActive(true);
			if (everyplayOffWidget.activeSelf)
			{
				everyplayOffWidget.gameObject.SetActive (false);
			}

	        // When no reward is available the label is forced to "+ 0"; otherwise it keeps the
	        // text it already has.
	        if (!SingletonEngagementManager.Instance.IsRewardAvailable())
	        {
		        everyplayReward.text = "+ 0";
	        }

	        // A null thumbnail leaves the current texture unchanged.
	        if (SingletonEngagementManager.Instance.videoThumbnail != null)
	        {
			    everyplayThumbnail.texture = SingletonEngagementManager.Instance.videoThumbnail;
	        }
        }
        else
        {
			everyplayOnWdiget.SetActive (false);
			everyplayOffWidget.gameObject.SetActive (true);
        }
    }
    
    /// <summary>
    /// Credits nothing when totalCoins is 0. Analytics are sent only for a win or a draw, so coins
    /// earned on a loss through the goals bonus are credited without an analytics event.
    /// </summary>
    void ManageTheRewardObtained()
	{
		if (totalCoins > 0) {
			SingletonCurrencyManager.Instance.ModifyCurrency (CurrencyAction.Add, Currency.Money, totalCoins);
			if (playerGoals > opponentGoals) {
				//resource receiving player credibility
				SingletonAnalyticsManager.Instance.ResourceWinMatch (SingletonAnalyticsManager.resourceCurrency.mainCurrency, totalCoins, Blackboard.Instance.gameMode.ToString ());
			} else if (playerGoals == opponentGoals) {
				//resource receiving player credibility
				SingletonAnalyticsManager.Instance.ResourceTieMatch (SingletonAnalyticsManager.resourceCurrency.mainCurrency, totalCoins, Blackboard.Instance.gameMode.ToString ());			
			}

			updateUserInfo();
		}
		ManageDoubleCoinsButton ();
	}

    /// <summary>
    /// Counts the completed challenges stored for the opponent team, looked up by the ID returned
    /// from Team.GetTeamByID. It returns early when the team has no ID.
    /// </summary>
    public void UpdateLabelChallengeAndMedal()
    {
        var id = Constants.teams[Blackboard.Instance.IndexOpponent].ID;
        if (string.IsNullOrEmpty(id))
        { return; }


        var numComplete =0;
        var challenges = Blackboard.Instance.slot.Challenges [Team.GetTeamByID (id).ID];

	    foreach (Challenge c in challenges)
	    {
	        if (c.Completed)
	        {
	            numComplete++;
	        }
	    }
    }
    /// <summary>
    /// Will trigger the overlay to load and then the Facebook feed will open and prefill with the text and image set in the prefab overlay canvas for Facebook
    /// </summary>
    public void ShareByFacebook()
    {
		//  Time to Turn Off This
		facebook.SetActive (false);

        Debug.Log("FB: ShareByFacebook in ScorePanel...");

        SoundManager.Instance.playSfx("FX_Menu_Button");
		// Without a session it first asks for publish_actions and continues in AuthCallback; with
		// a session it posts straight away.
		if(!FB.IsLoggedIn)
        {
            FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, AuthCallback);
        }
        else
        {
            Debug.Log("FB SHARE BY: Posting in ScorePanel...");
            postLinkToFacebook();
        }   
    }

    public void X2Button()
    {
        // The outcome arrives later through OnDoubleCoinsBought, OnPurchaseCancelled or
        // OnPurchaseFailed.
        SingletonInAppManager.Instance.Purchase(IAPType.DoubleCoin);
    }
    
    #region Facebok Callback Rutines

    /// <summary>
    /// The login result is not inspected; posting waits on the FacebookHelper.FBLogged coroutine.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        StartCoroutine(FacebookHelper.FBLogged(() =>
        {

            postLinkToFacebook();
        }));
    }

    private void ShareCallback(IShareResult response)
    {
        Debug.Log("ShareByFacebook" + response.RawResult);
        // A response counts as a share only when there is no error and the raw result does not
        // contain "cancelled"; nothing is done in that case.
        if (response.Error == null && !response.RawResult.Contains("cancelled"))
        {
		}
    }

    #endregion

	void postLinkToFacebook()
    {
		SingletonAnalyticsManager.Instance.DesignFacebookShare("Score");
        Debug.Log("[FB] - STARTING COROUTINE...");
        // The capture must run as a coroutine, because it has to wait for the frame to finish
        // rendering.
        StartCoroutine(TakeScreenshot());
    }

    private IEnumerator TakeScreenshot()
    {
        Debug.Log("[FB] - WAITING TO THE END OF FRAME...");
        // ReadPixels needs the completed frame, so the capture waits until the end of the frame.
        yield return new WaitForEndOfFrame();
        Debug.Log("[FB] - TAKING CAPTURE...");
        var width = Screen.width;
        var height = Screen.height;
        // RGB24 without mipmaps, the full screen size; Apply pushes the read pixels to the texture
        // before encoding.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        var screenshot = tex.EncodeToPNG();
        // Only the PNG bytes are needed after encoding, so the texture is destroyed to free it.
        Destroy(tex);
        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "headSoccer.png");
        facebookText = string.Empty;
        wwwForm.AddField("message", facebookText);
        facebookPrize = 0;
        // The prize handed to the video ads manager is 0, which matches the
        // FacebookSharingWithoutPrice callback used for the post.
        SingletonVideoAdsManager.Instance.facebookPrize = facebookPrize;
        Debug.Log("[FB] - POSTING IN FACEBOOK...");
        // Posts the form, holding the image and the message, as a photo on the logged-in user's
        // feed.
        FB.API("me/photos", HttpMethod.POST, SingletonVideoAdsManager.Instance.FacebookSharingWithoutPrice, wwwForm);
        
   		facebook.SetActive(false);
    }
    
	void ManageDoubleCoinsButton()
	{
		// The badge shows, and the button is disabled, whenever the slot already owns double
		// coins. buttonX2 is null-checked but X2Badge is not.
		X2Badge.SetActive (Blackboard.Instance.slot.DoubleCoins);
		if (buttonX2 != null)
		    buttonX2.interactable = !Blackboard.Instance.slot.DoubleCoins;
	}

    /// <summary>
    /// Only Watched is handled: it clears the request flag, credits totalCoins a second time and
    /// plays the button's exit animation.
    /// </summary>
    void VideoAdsStateChanged(SingletonVideoAdsState state)
    {
        switch (state)
        {
        case SingletonVideoAdsState.Watched:
            SingletonVideoAdsManager.Instance.requestInProgress = false;
            SoundManager.Instance.playSfx ("FX_Menu_Gems");
            SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, totalCoins);
            X2RewardVideoWatched ();
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// This function will tell the player professional account data to the server and then it will save it.
    /// </summary>
    private void updateUserInfo()
    {
        SoundManager.Instance.playSfx("FX_Menu_Gems");
        //Update the player information to the server
        Blackboard.Instance.UpdatePlayerInformation();
    }

	#region Navegation

	/// <summary>
	/// The logic step runs first because it updates the slot and competition state, such as the
	/// tournament phase, that the navigation step reads.
	/// </summary>
	public void GoToNext()
	{
		GoToNextLogic();
		GoToNextNavigation ();
	}

	public void GoToNextLogic()
	{
		// Friendly, None and TeamChallenge change no state; any other mode value throws
		// ArgumentOutOfRangeException.
		if(Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly)
		{
		}
		else if(Blackboard.Instance.gameMode == Blackboard.GameMode.Survival)
		{
			// A survival win stores the final score in CurrentSurvivalMatch before the next match
			// is requested; a loss only restarts the menu music if sounds are on.
			if (Blackboard.Instance.userScore > Blackboard.Instance.cpuScore)
			{
				Blackboard.Instance.slot.CurrentSurvivalMatch.ScoreLocal = (int)Blackboard.Instance.userScore;
				Blackboard.Instance.slot.CurrentSurvivalMatch.ScoreVisitor = (int)Blackboard.Instance.cpuScore;
				Blackboard.Instance.competitionManager.GetNewSurvivalMatch();
			}
			else if (Blackboard.Instance.user.SoundsEnabled)
			{
				SoundManager.Instance.playMusic("Music_Menu");
			}
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
		{
			ViewWillAppear();
			// A new league match is requested only while stages remain, the same condition under
			// which LeagueEnded is false.
			if (Blackboard.Instance.slot.CurrentLeague != null && Blackboard.Instance.slot.CurrentLeague.CurrentStage < Blackboard.Instance.slot.CurrentLeague.Stages.Count)
			{
				Blackboard.Instance.competitionManager.GetNewLeagueMatch(Blackboard.Instance.slot.CurrentLeague);
			}
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
		{
			ViewWillAppear();
			// No new match is requested once the tournament phase is Ended.
			if (Blackboard.Instance.slot.CurrentTournament != null && Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended)
				return;
			if (Blackboard.Instance.slot.CurrentTournament != null)
            {
				Debug.Log("Picking a new Tournament match in phase: " + Blackboard.Instance.slot.CurrentTournament.CurrentPhase);
				Blackboard.Instance.competitionManager.GetNewTournamentMatch();
			}
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.None)
		{
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
		{
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
	}

	public void GoToNextNavigation()
	{
		// Mode None matches no branch here, so no navigation happens.
		if(Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly)
		{
			WindowManager.Instance.NavigateTo (WindowId.FriendlyTeamsSelection);
		}
		else if(Blackboard.Instance.gameMode == Blackboard.GameMode.Survival)
		{
			// SURVIVAL
			NextFromSurvival();
		}
		else if(Blackboard.Instance.gameMode == Blackboard.GameMode.League)
		{
			// LEAGUE
			WindowManager.Instance.NavigateTo (WindowId.LeagueTable);
		}
		else if(Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
		{
			// This first case covers a finished tournament, and a group stage at CurrentStage 3
			// when the player did not continue. An unfinished Complete tournament, or a user who
			// got through the groups, goes to the table; otherwise it goes to
			// TournamentPreviousLeague.
			if(Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended
			    || (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.GroupStage &&
			        Blackboard.Instance.slot.CurrentTournament.Groups[0].CurrentStage == 3 && !Blackboard.Instance.slot.CurrentTournament.PlayerTeamStillContinueInTournamentAfterGroupPhase()))
			{
				if(Blackboard.Instance.slot.CurrentTournament.Type != TournamentType.Complete && Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended && !Blackboard.Instance.slot.CurrentTournament.TheUserGotThroughTheGroupStage())
				{
					WindowManager.Instance.NavigateTo (WindowId.TournamentPreviousLeague);
				}
				else
				{
					WindowManager.Instance.NavigateTo (WindowId.TournamentTable);
				}
			}
			else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.RoundOf16 && Blackboard.Instance.slot.CurrentTournament.Teams.Count == 32 && Blackboard.Instance.slot.CurrentTournament.Groups[0].CurrentStage == 3)
			{
				WindowManager.Instance.NavigateTo(WindowId.TournamentPreviousLeague);
			}
			else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.GroupStage)
			{
				WindowManager.Instance.NavigateTo (WindowId.TournamentPreviousLeague);
			}
			else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal && Blackboard.Instance.slot.CurrentTournament.Type != TournamentType.Complete)
			{
				WindowManager.Instance.NavigateTo (WindowId.TournamentPreviousLeague);
			}
			else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal && Blackboard.Instance.slot.CurrentTournament.Type == TournamentType.Complete)
			{
				WindowManager.Instance.NavigateTo (WindowId.TournamentTable);
			}
			// SEMIS
			else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.SemiFinal || Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Final)
			{
				WindowManager.Instance.NavigateTo (WindowId.TournamentTable);
			}
			else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended)
			{
				WindowManager.Instance.NavigateTo (WindowId.Prize);
			}
		}
		else if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
		{
			WindowManager.Instance.NavigateTo (WindowId.Prize);
		}
	}

	/// <summary>
	/// Reads the scores from Blackboard rather than the instance fields, which lets it be static.
	/// </summary>
	static void NextFromSurvival()
	{
		if (Blackboard.Instance.userScore > Blackboard.Instance.cpuScore)
		{
			// INFINITE RUN
			WindowManager.Instance.NavigateTo (WindowId.MatchPlayers);
		}
		else
		{
			WindowManager.Instance.NavigateTo (WindowId.Main);
		}
	}

	#endregion

	protected override void WindowPreShow (Window window, bool forward)
	{
		// The x2 video button stays hidden during the transition; WindowShown decides whether to
		// reveal it.
		x2Video.SetActive (false);
    }

    protected override void WindowShown(Window window)
    {
		ManageX2VideoButton ();
		// The interstitial is shown only when MustShowAds allows it, after the x2 button has been
		// handled.
		if(Blackboard.Instance.MustShowAds())
        {
            AdsManager.Instance.ShowCachedInterstitial();
        }
    }

	#region x2 button

	public void ManageX2VideoButton()
	{
		// When totalCoins is 0 the button keeps the hidden state set in WindowPreShow.
		if (totalCoins > 0) {
			x2Video.SetActive (true);
			// The scale starts at zero before the Show animation plays.
			x2Video.transform.localScale = Vector3.zero;
			x2VideoAnimator.Play ("Show");
		}

    }

    void X2RewardVideoWatched()
	{
        // Shows the extra amount that the video credited, which equals totalCoins.
        x2VideoText.text = "+" + totalCoins.ToString();
        x2VideoAnimator.SetTrigger("Exit");
	}

    public void X2CashWithVideo()
    {
        // The reward is not granted here; it comes through VideoAdsStateChanged on Watched. The
        // analytics event is logged when the video is requested.
        SingletonVideoAdsManager.Instance.RequestVideo(VideoRequestZone.Score);
        SingletonAnalyticsManager.Instance.DesignAdVideoWatched("Score");
    }

	#endregion

	protected override void WindowHidden(Window window)
	{
		// Releases the engagement manager's thumbnail when the window is hidden; OnDisable
		// separately clears this window's reference to it.
		SingletonEngagementManager.Instance.DestroyEveryplayThumbnail();
	}


	void OnDoubleCoinsBought()
	{
		// Start already credited totalCoins, so adding it again here gives the doubled amount.
		// Example: 155 now plus the 155 credited in Start, shown as 310.
		SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Add,Currency.Money,totalCoins);
		totalReward.text = (totalCoins * 2).ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
		ManageDoubleCoinsButton ();
	}

	void OnAnyItemBougth()
	{
		// Each purchase outcome clears GuiPurchasing the same way.
		SingletonInAppManager.Instance.GuiPurchasing = false;
	}

	void OnPurchaseCancelled(IAPInfo iapinfo)
	{
		SingletonInAppManager.Instance.GuiPurchasing = false;
	}
	
	void OnPurchaseFailed(IAPInfo iapinfo)
	{
		SingletonInAppManager.Instance.GuiPurchasing = false;
	}

	/// <summary>
	/// Ready caches an interstitial with the server-configured timeout, Cached shows it, and Idle
	/// returns to the main window. The cache and show steps are gated by MustShowAds.
	/// </summary>
	void AdsManager_Instance_OnStateChanged (AdsManager.States state)
	{
		switch (state)
		{
		case AdsManager.States.Ready:
			if(Blackboard.Instance.MustShowAds())
            {
				AdsManager.Instance.CacheInterstitial (Blackboard.Instance.config.serverDataSave.VideoRequestTimeout);
			}
			break;
		case AdsManager.States.Cached:
			if(Blackboard.Instance.MustShowAds()) 
            {
				AdsManager.Instance.ShowCachedInterstitial ();
			}
			break;
		case AdsManager.States.Idle:
			WindowManager.Instance.NavigateTo(WindowId.Main);
			break;
		default:
			break;
		}
	}

}
