/*
 * When the window is shown, unlocks the tournament and league for the new level, grants the gold
 * reward and saves. Saving comes last so that both changes are stored. Facebook sharing hides its
 * button, logs in with publish permission if needed, then captures the screen and posts it with a
 * message to the user's photos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using AssemblyCSharp;

public class LevelUpPopupLogic : WindowLogic
{
	private bool sharingFB;
	
	protected override void WindowShown (Window window)
	{
		UnlockCompetitions ();
		AddPrize ();

		// Runs after UnlockCompetitions and AddPrize so that both the unlocks and the new gold are
		// saved.
		Singleton<Blackboard>.Instance.Save ();
	}
	
	private void AddPrize ()
	{
		// Parameter 1 is the same string the configurator shows as the reward text, parsed here
		// into the gold amount.
		int gold = int.Parse (this.Window.WindowViewConfigurator.Configuration.parameters [1] as string);
		Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency (CurrencyAction.Add, Currency.Gold, gold);

		Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency,gold,"LevelUp");

		Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");

		// A user level of 2 at this point means level 1 was just completed.
		if(Singleton<Blackboard>.Instance.slot.UserLevel == 2){
			AdjustEventsHelper.SendCheckpointEvent(AdjustEventsHelper.AdjustEvent.CompletedLevel1);
		}

	}

	private void UnlockCompetitions ()
	{
		// The new level maps to index UserLevel-1; for example, level 3 unlocks Tournaments[2] and
		// Leagues[2], so UserLevel must be at least 1 and within both lists.
		Singleton <Blackboard>.Instance.slot.Tournaments[Singleton <Blackboard>.Instance.slot.UserLevel-1].locked = false;
		Singleton <Blackboard>.Instance.slot.Leagues[Singleton <Blackboard>.Instance.slot.UserLevel-1].locked = false;
	}
	
	public void ShareByFacebook()
	{
		// sharingFB is never cleared in this class, so later taps on the same popup instance are
		// ignored.
		if (sharingFB) {
			return;
		}

		LevelUpPopupViewConfigurator viewConfigurator = this.Window.WindowViewConfigurator as LevelUpPopupViewConfigurator;
		if (viewConfigurator != null)
		{
			viewConfigurator.DisableFacebookButton();
		}


		sharingFB = true;

		Debug.Log("ShareByFacebook Level Up");

		Singleton<SoundManager>.Instance.playSfx("FX_Menu_Button");
		if (!Facebook.Unity.FB.IsLoggedIn)
		{		
			Debug.Log("FB: Logging in...");
			Facebook.Unity.FB.LogInWithPublishPermissions(new List<string>(){"publish_actions"}, AuthCallback);			
		}
		else
		{		
			Debug.Log("FB: Posting after loggin in...");
			postLinkToFacebook();
		}
	}
	
	void AuthCallback (Facebook.Unity.ILoginResult result)
	{
		// The login result is not inspected here; FacebookHelper.FBLogged receives
		// postLinkToFacebook as the action to run.
		StartCoroutine( FacebookHelper.FBLogged( postLinkToFacebook) );
	}

	void postLinkToFacebook()
	{

		Singleton<SingletonAnalyticsManager>.Instance.DesignFacebookShare("LevelUp");

		StartCoroutine(TakeScreenshot());

	}

	/**
	 * Take a screenshot and post it to Facebook.
	 */
	private IEnumerator TakeScreenshot()
	{
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
		yield return new WaitForEndOfFrame ();
		var width = Screen.width;
		var height = Screen.height;
		// The texture matches the screen size, with no alpha and no mipmaps, before being encoded
		// to PNG.
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0,0,width,height), 0 ,0);
		tex.Apply();
		var screenshot = tex.EncodeToPNG();
		
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "HeadSoccer.png");
		wwwForm.AddField("message", Singleton<SingletonAlertManager>.Instance.facebookMessageLevelUp());
		// The response of the photo post is handled by the video ads manager's LevelUpCallback.
		Facebook.Unity.FB.API("me/photos", Facebook.Unity.HttpMethod.POST, Singleton<SingletonVideoAdsManager>.Instance.LevelUpCallback, wwwForm);

		LevelUpPopupViewConfigurator viewConfigurator = this.Window.WindowViewConfigurator as LevelUpPopupViewConfigurator;
		if (viewConfigurator != null)
		{
			viewConfigurator.DisableFacebookButton();
		}
	}
}
