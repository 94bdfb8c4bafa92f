/*
 * Shows the result panel at the end of a league or tournament and hands out its prize. On Start,
 * ViewWillAppear checks whether the current league or tournament is finished and sets the slot's
 * prize-pending flag. It then runs UpdateLeagueInfo or UpdateTournamentInfo, which fill in title,
 * reward text, images, sounds and effects, credit the reward on a win, deactivate the competition
 * and save the slot. ViewDidAppear then plays a win or lose animation for the current game mode
 * and saves again. The prizePanelLoaded flag keeps a result from being applied twice on one
 * instance, and the share button posts a screenshot to Facebook with the prepared message.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System.Globalization;
using System.Collections;
using ElmeNex.Core.Utils;

public class Prize : WindowLogic
{
	public Text title;
	public Text coins;
	public GameObject aura;
	public GameObject facebook;
	public GameObject particleGameObject;
	public Text facebookReward;
	public Image resultImage;
	public Text category;
	public GameObject player;
	public Animator playerAnimator;
	public Image emblem;
	public GameObject championArc;
	public GameObject championLightCannon1;
	public GameObject championLightCannon2;
	public GameObject championLightCannon3;
	public GameObject championLightCannon4;
	[Space(10)]
	int facebookPrize;
	/// <summary>
	/// Localized share message with XXXX replaced by the localized competition name; sent as the
	/// uploaded photo's message.
	/// </summary>
	string facebookText;
	/// <summary>
	/// Chooses which slot list MarkCurrentCompetitionAsWon flags as won.
	/// </summary>
	private enum Competition{
			League,
			Tournament
		}
	ParticleSystem confetiParticleSystem;
	/// <summary>
	/// Set once a result has been applied; after that the Refresh and Update methods on this
	/// instance do nothing.
	/// </summary>
	bool prizePanelLoaded=false;
	
	void Awake()
	{
		InitConfeti();
	}

	void Start(){ 
		ViewWillAppear();
	}

	/// <summary>
	/// Caches the particle system on the first successful call only, so the later call after
	/// particleGameObject is activated does nothing once cached. Play followed by Stop leaves the
	/// system stopped, so confetti shows only when PlayConfetiIfSupported plays it.
	/// </summary>
	void InitConfeti(){
		if (confetiParticleSystem == null && particleGameObject.GetComponent<ParticleSystem>() != null)
		{
			confetiParticleSystem = particleGameObject.GetComponent<ParticleSystem>();
			confetiParticleSystem.Play();
			confetiParticleSystem.Stop();
		}
	}
	
	void PlayConfetiIfSupported()
	{
		// Confetti plays only on devices flagged for high quality; otherwise the stopped system
		// stays idle.
		if (Blackboard.Instance.deviceSupportsHighQuality) {
			confetiParticleSystem.Play();
		}
	}

	/// <summary>
	/// Runs the league result only while the panel is unloaded and the slot still marks the league
	/// prize as pending; the tournament check below follows the same rule.
	/// </summary>
	void RefreshIfTheLeagueHasFinished(){
		if (!prizePanelLoaded && Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived) {
			UpdateLeagueInfo();
		}
	}

	void RefreshIfTheTournamentHasFinished(){
		if (!prizePanelLoaded && Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived) {
			UpdateTournamentInfo();
		}
	}

	void OnDestroy(){
		if(IsInvoking("TextureLoaderDelayed"))
			CancelInvoke("TextureLoaderDelayed");
	}

	/// <summary>
	/// Applies a tournament result once. It reads the selected tournament's prize and name, builds
	/// the share text, then takes the win branch if GetWinner equals the player's team and the lose
	/// branch otherwise. After any branch, including the placeholder, it sets prizePanelLoaded,
	/// deactivates the tournament and saves, so TournamentEnded is false afterwards.
	/// </summary>
	void UpdateTournamentInfo(){
		if (!prizePanelLoaded) {
			if (Blackboard.Instance.slot.CurrentTournament.Active) {
				
					// A tournament not yet Ended gets a placeholder title but is still deactivated
					// and saved below.
					if(Blackboard.Instance.slot.CurrentTournament.CurrentPhase != Phase.Ended) {
						this.title.text = "WIP...";
					} else {
						Team winner = Blackboard.Instance.slot.CurrentTournament.GetWinner();
					facebookText = Localization.Get ("IHAVEWONCUP");
					facebookText = facebookText.Replace ("XXXX", Localization.Get(Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name));
					var culture = Blackboard.Instance.SpecificCulture();
					int reward = Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].prize;
					// N0 formats with the slot culture's group separator and no decimals, e.g.
					// 12500 becomes 12,500 in an English culture.
					coins.text = reward.ToString("N0", CultureInfo.CreateSpecificCulture(culture));
					// 20% of the reward rounded to the nearest multiple of 5: reward 1234 gives
					// 246.8, divided by 5 is 49.36, rounds to 49, times 5 is 245.
					facebookPrize = Mathf.RoundToInt((reward*0.20f)/5)*5;
					facebookReward.text = "+" + facebookPrize;
					if (winner == Blackboard.Instance.slot.CurrentTournament.PlayerTeam) {
						SingletonLeaderboardManager.Instance.postWonCupIncreasingByOne();
						title.color = new Color (2 / 255f, 76 / 255f, 152 / 255f);
						title.text = Localization.Get ("COMPETITIONCHAMPION");
						// The selected tournament index picks a category key from
						// SelectedCompetition, which is then localized.
						category.text = Localization.Get (SelectedCompetition (Blackboard.Instance.slot.SelectedTournament));
						string imagepathwinner = "Prefabs/Menu/Winner-Ball";
						resultImage.sprite = Resources.Load (imagepathwinner, typeof(Sprite)) as Sprite;

						// Prize money is credited only in the win branch; the lose branch gives
						// nothing.
						SingletonCurrencyManager.Instance.ModifyCurrency (CurrencyAction.Add, Currency.Money, reward);
						SingletonAnalyticsManager.Instance.ResourceWinCup (SingletonAnalyticsManager.resourceCurrency.mainCurrency, reward);
						Blackboard.Instance.UpdatePlayerInformation ();
                        SoundManager.Instance.playSfx("FX_Menu_Gems");
                        this.facebook.SetActive(false);
						SoundManager.Instance.playSfx ("Jingle_Win");
						particleGameObject.SetActive(true);
						InitConfeti();
						PlayConfetiIfSupported ();
						this.PlayRandomWinAnimation ();
						string emblempath = "Teams/EURO/"+Blackboard.Instance.slot.CurrentTournament.PlayerTeam.ID+"_Emblem";
						emblem.sprite = Resources.Load (emblempath, typeof(Sprite)) as Sprite;
						// Queues four calls at 0.4, 0.8, 1.2 and 1.6 seconds; each call lights the
						// next inactive cannon, so the four come on one after another.
						for(int i = 0; i<4; i++){
							Invoke("ActivateLightCannons",0.4f*(i+1));
						}
						championArc.SetActive(true);
						MarkCurrentCompetitionAsWon(Competition.Tournament);
						SingletonAnalyticsManager.Instance.DesignCupWin ();
					} else {
						title.color = new Color (44 / 255f, 44 / 255f, 44 / 255f);
						title.text = Localization.Get ("LOSE");
						category.text = Localization.Get (SelectedCompetition (Blackboard.Instance.slot.SelectedTournament));
						string imagepathloser = "Prefabs/Menu/Loser-Ball";
						resultImage.sprite = Resources.Load (imagepathloser, typeof(Sprite)) as Sprite;
                        // The lose view destroys the aura object and turns off the arc and all
                        // four cannons.
                        Object.Destroy(aura);
                        this.facebook.SetActive(false);
						SoundManager.Instance.playSfx ("Jingle_Lose");
						particleGameObject.SetActive(false);
						championArc.SetActive(false);
						championLightCannon1.SetActive(false);
						championLightCannon2.SetActive(false);
						championLightCannon3.SetActive(false);
						championLightCannon4.SetActive(false);
						PlayRandomLoseAnimation();
						string emblempath = "Teams/EURO/"+Blackboard.Instance.slot.CurrentTournament.PlayerTeam.ID+"_Emblem";
						emblem.sprite = Resources.Load (emblempath, typeof(Sprite)) as Sprite;
						SingletonAnalyticsManager.Instance.DesignCupLose ();
					}
				}
				prizePanelLoaded = true;
				Blackboard.Instance.slot.CurrentTournament.Active = false;
				Blackboard.Instance.Save();
			}
		}
	}

	/// <summary>
	/// Activates the first of the four cannons that is still inactive and stops there; once all
	/// four are active, a call does nothing.
	/// </summary>
	void ActivateLightCannons(){
		if(!championLightCannon1.activeSelf){
			championLightCannon1.SetActive(true);
			return;
		}
		if(!championLightCannon2.activeSelf){
			championLightCannon2.SetActive(true);
			return;
		}
		if(!championLightCannon3.activeSelf){
			championLightCannon3.SetActive(true);
			return;
		}
		if(!championLightCannon4.activeSelf){
			championLightCannon4.SetActive(true);
			return;
		}
	}

	/// <summary>
	/// League counterpart of UpdateTournamentInfo. The winner is the first team in
	/// GetClasificationOrder. The win branch credits the prize and marks the league won but plays
	/// no player animation here; ViewDidAppear plays it.
	/// </summary>
	void UpdateLeagueInfo(){
		if (!prizePanelLoaded) {
			if (Blackboard.Instance.slot.CurrentLeague.Active) {
				var stages = Blackboard.Instance.slot.CurrentLeague.Stages.Count;
				var currentstage = Blackboard.Instance.slot.CurrentLeague.CurrentStage;
				// ViewWillAppear reaches this only when CurrentStage equals Stages.Count. With 5
				// stages, CurrentStage 5 fails 5 < 4 and the result branch runs; CurrentStage 3 or
				// lower would get the placeholder.
				if (currentstage < stages - 1) {
					this.title.text = "WIP...";
				} else {
					Team winner = Blackboard.Instance.slot.CurrentLeague.GetClasificationOrder()[0];
					facebookText = Localization.Get ("IHAVEWONLEAGUE");
					facebookText = facebookText.Replace ("XXXX", Localization.Get(Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name));
					var culture = Blackboard.Instance.SpecificCulture();
					int reward = Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].prize;
					coins.text = reward.ToString("N0", CultureInfo.CreateSpecificCulture(culture));
					facebookPrize = Mathf.RoundToInt((reward*0.20f)/5)*5;
					facebookReward.text = "+" + facebookPrize;
					if (winner == Blackboard.Instance.slot.CurrentLeague.PlayerTeam) {
						SingletonLeaderboardManager.Instance.postWonLeagueIncreasingByOne();
						title.color = new Color (2 / 255f, 76 / 255f, 152 / 255f);
						title.text = Localization.Get ("COMPETITIONCHAMPION");
						category.text = Localization.Get (SelectedCompetition (Blackboard.Instance.slot.SelectedLeague));
						string imagepathwinner = "Prefabs/Menu/Winner-Ball";
						resultImage.sprite = Resources.Load (imagepathwinner, typeof(Sprite)) as Sprite;
						SingletonCurrencyManager.Instance.ModifyCurrency (CurrencyAction.Add, Currency.Money, reward);
						SingletonAnalyticsManager.Instance.ResourceWinLeague (SingletonAnalyticsManager.resourceCurrency.mainCurrency, reward);
						Blackboard.Instance.UpdatePlayerInformation ();
                        SoundManager.Instance.playSfx("FX_Menu_Gems");
                        this.facebook.SetActive(false);
						SoundManager.Instance.playSfx ("Jingle_Win");
						particleGameObject.SetActive(true);
						InitConfeti();
						PlayConfetiIfSupported ();

						string emblempath = "Teams/EURO/"+Blackboard.Instance.slot.CurrentLeague.PlayerTeam.ID+"_Emblem";
						emblem.sprite = Resources.Load (emblempath, typeof(Sprite)) as Sprite;

						championArc.SetActive(true);
						for(int i = 0; i<4; i++){
							Invoke("ActivateLightCannons",0.4f*(i+1));
						}
						MarkCurrentCompetitionAsWon(Competition.League);
						SingletonAnalyticsManager.Instance.DesignLeagueWin ();
					} else {
						title.color = new Color (44 / 255f, 44 / 255f, 44 / 255f);
						title.text = Localization.Get ("LOSE");
						category.text = Localization.Get (SelectedCompetition (Blackboard.Instance.slot.SelectedLeague));
						string imagepathloser = "Prefabs/Menu/Loser-Ball";
						resultImage.sprite = Resources.Load (imagepathloser, typeof(Sprite)) as Sprite;
                        Object.Destroy(aura);
                        this.facebook.SetActive(false);
						SoundManager.Instance.playSfx ("Jingle_Lose");
						particleGameObject.SetActive(false);
						championArc.SetActive(false);
						championLightCannon1.SetActive(false);
						championLightCannon2.SetActive(false);
						championLightCannon3.SetActive(false);
						championLightCannon4.SetActive(false);
						string emblempath = "Teams/EURO/"+Blackboard.Instance.slot.CurrentLeague.PlayerTeam.ID+"_Emblem";
						emblem.sprite = Resources.Load (emblempath, typeof(Sprite)) as Sprite;
						SingletonAnalyticsManager.Instance.DesignLeagueLose ();
					}
				}
				prizePanelLoaded = true;
				Blackboard.Instance.slot.CurrentLeague.Active = false;
				Blackboard.Instance.Save();
			}
		}
	}

	/// <summary>
	/// Sets the slot's prize-pending flag before refreshing, because the Refresh methods act only
	/// when that flag is set. The league is checked first; if it loads the panel, prizePanelLoaded
	/// blocks the tournament refresh in the same call.
	/// </summary>
	public void ViewWillAppear(){
		if (LeagueEnded ()) {
			Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived = true;
			RefreshIfTheLeagueHasFinished ();
		}
		if (TournamentEnded ()) {
			Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived = true;
			RefreshIfTheTournamentHasFinished ();
		}
	}

	bool LeagueEnded(){
		// Finished means CurrentStage has moved one past the last stage index, e.g. 5 with 5
		// stages.
		return Blackboard.Instance.slot.CurrentLeague.Active && Blackboard.Instance.slot.CurrentLeague.CurrentStage == Blackboard.Instance.slot.CurrentLeague.Stages.Count;
	}

	bool TournamentEnded(){
		return Blackboard.Instance.slot.CurrentTournament.Active && Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended;
	}

	void PlayRandomWinAnimation(){
		// Integer Random.Range excludes the maximum, so this picks 1 to 6, formatted with D2 as
		// win01 to win06.
		int randomPick = Random.Range (1, 7);
		playerAnimator.Play ("Base Layer.Playerstandar_win"+randomPick.ToString("D2"));
	}

	void PlayRandomLoseAnimation(){
		// Picks 1 to 3, giving loser01 to loser03.
		int randomPick = Random.Range (1, 4);
		playerAnimator.Play ("Base Layer.Playerstandar_loser"+randomPick.ToString("D2"));
	}

	/// <summary>
	/// Chooses win or lose by the same rule as the Update methods: the league leader or the
	/// tournament winner equals the player team. Other game modes play nothing.
	/// </summary>
	void PlayWinOrLoseAnimationForMode(Blackboard.GameMode gameMode){
		if(gameMode == Blackboard.GameMode.League){
			if(Blackboard.Instance.slot.CurrentLeague.PlayerTeam == Blackboard.Instance.slot.CurrentLeague.GetClasificationOrder()[0]) {
				PlayRandomWinAnimation();
			} else {
				PlayRandomLoseAnimation();
			}
		} else if(gameMode == Blackboard.GameMode.Tournament){
			if(Blackboard.Instance.slot.CurrentTournament.GetWinner() == Blackboard.Instance.slot.CurrentTournament.PlayerTeam) {
				PlayRandomWinAnimation();
			} else {
				PlayRandomLoseAnimation();
			}
		}
	}

	/// <summary>
	/// Plays the animation only when the prize-pending flag belongs to the current game mode, then
	/// deactivates that competition. The slot is saved in every case.
	/// </summary>
	public void ViewDidAppear(){
		if (TheUserIsReceivingTheLeaguePrize ()) {
			PlayWinOrLoseAnimationForMode(Blackboard.Instance.gameMode);
			Blackboard.Instance.slot.CurrentLeague.Active = false;
		} else if (TheUserIsReceivingTheTournamentPrize ()) {
			PlayWinOrLoseAnimationForMode(Blackboard.Instance.gameMode);
			Blackboard.Instance.slot.CurrentTournament.Active = false;
		}
		SingletonAnalyticsManager.Instance.DesignSlotSave ("PrizePanel");
		Blackboard.Instance.Save();
	}

	bool TheUserIsReceivingTheLeaguePrize(){
		return Blackboard.Instance.gameMode == Blackboard.GameMode.League && Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived;
	}

	bool TheUserIsReceivingTheTournamentPrize(){
		return Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament && Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived;
	}

	void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			Debug.Log ("FB: Posting in PrizePanel...");
			postLinkToFacebook ();
		} else {
			Debug.Log ("User cancelled login");
		}
	}

	/// <summary>
	/// Hides the share button at once and passes postLinkToFacebook to the FacebookHelper.FBLogged
	/// coroutine.
	/// </summary>
	public void ShareByFacebook(){
        facebook.SetActive(false);
        SoundManager.Instance.playSfx ( "FX_Menu_Button" );
        StartCoroutine(FacebookHelper.FBLogged(postLinkToFacebook));
	}

	/// <summary>
	/// A RawResult containing "cancelled" counts as not posted, so the button stays visible.
	/// </summary>
	void ShareByFacebookCallback (IShareResult response){
		//Hide the button only when success to post
		if (response.Error == null && !response.RawResult.Contains("cancelled")) {
			this.facebook.SetActive(false);
		}
	}

	/// <summary>
	/// Logs the share for analytics and defers the capture to a coroutine, because the screen is
	/// read at the end of the frame.
	/// </summary>
	private void postLinkToFacebook(){
		SingletonAnalyticsManager.Instance.DesignFacebookShare ("Prize");
		StartCoroutine(TakeScreenshot());
	}

	IEnumerator TakeScreenshot()
	{
		// ReadPixels reads the current render target, so it waits until the frame has finished
		// rendering.
		yield return new WaitForEndOfFrame();

		var width = Screen.width;
		var height = Screen.height;
		// Full-screen RGB24 texture without mipmaps.
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		byte[] screenshot = tex.EncodeToPNG();
		// The PNG bytes are already held, so the texture is destroyed to free its memory.
		Destroy(tex);

		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData ("image", screenshot, "headSoccer.png");
		wwwForm.AddField("message", facebookText);
		// The bonus is stored on the ads manager before the upload, whose result goes to that
		// manager's FacebookSharingWithoutPrice callback.
		SingletonVideoAdsManager.Instance.facebookPrize = facebookPrize;
		// Uploads the PNG as "image" to the logged-in user's photos through the Graph API, with
		// facebookText as "message".
		FB.API("me/photos", HttpMethod.POST, SingletonVideoAdsManager.Instance.FacebookSharingWithoutPrice, wwwForm);
		this.facebook.SetActive(false);
	}

	void MarkCurrentCompetitionAsWon(Competition type){
		if (type == Competition.League) {
			Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].won = true;
		}else if (type == Competition.Tournament) {
			Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].won = true;
		}
	}

	/// <summary>
	/// Maps competition index 0 to 8 to a category key passed to Localization.Get; any other index
	/// gives "Head Soccer".
	/// </summary>
	string SelectedCompetition(int competition){
		switch (competition) {
			case 0:
				return "Newbie";
			case 1:
				return "Amateur";
			case 2:
				return "Rookie";
			case 3:
				return "Professional";
			case 4:
				return "Master";
			case 5:
				return "Champion";
			case 6:
				return "All-Star";
			case 7:
				return "Legend";
			case 8:
			    return "World";
			default:
				return "Head Soccer";
		
		}
	}

	public void GoToNext(){
		WindowManager.Instance.NavigateTo(WindowId.Main);
	}
}
