/*
 * Handles the popup after a lost team challenge, which offers an exit or a gem-paid retry. Exit
 * and a completed purchase each set a flag and go Back. WindowHidden then reads those flags and
 * reloads a scene only in TeamChallenge mode while Main Scene is active. The gem price is
 * parameter 4 of the window configuration, the same value the view configurator puts on the
 * purchase button.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine.SceneManagement;

public class TeamChallengeLostPopupLogic : WindowLogic
{
	#region Private Fields
	private bool exitPressed;
	private bool purchaseCompleted;

	private int gemsPrice;
	#endregion

	#region Public Methods
	public void ExitPressed()
	{
		this.exitPressed = true;
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void PurchasePressed()
	{
		this.WasteGemsToRetry();
	}
	#endregion

	#region WindowLogic methods

	protected override void WindowHidden(Window window)
	{
		// Exit unloads the chosen stadium sprite, clears it and the won flag, then loads Loader
		// Scene; the return skips the purchase branch.
		if (this.exitPressed && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
		{
			if (SceneManager.GetActiveScene().name == "Main Scene")
			{
				UnityEngine.Resources.UnloadAsset(Singleton<Blackboard>.Instance.selectedStadiumSprite);
				Singleton<Blackboard>.Instance.selectedStadiumSprite = null;
				Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
				SceneManager.LoadScene("Loader Scene");
				return;
			}
		}
		if (this.purchaseCompleted && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
		{
			if (SceneManager.GetActiveScene().name == "Main Scene")
			{
				Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
				// Reloading Main Scene follows the RestartTeamChallengeMatch call made in
				// WasteGemsToRetry.
				SceneManager.LoadScene("Main Scene");
			}
		}
	}
	#endregion

	#region Private Methods
	private void WasteGemsToRetry()
	{
		// parameters[4] must be a boxed int, or the cast throws.
		this.gemsPrice = (int) this.Window.WindowViewConfigurator.Configuration.parameters[4];
		
		// A press while an in-app purchase is in progress does nothing.
		if (!Singleton<SingletonInAppManager>.Instance.Purchasing)
		{
			if (this.gemsPrice <= Singleton<SingletonCurrencyManager>.Instance.Gold)
			{
				Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold,
					this.gemsPrice);
				
				Singleton<SingletonAnalyticsManager>.Instance.ResourceUseGemsToRetry(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, this.gemsPrice);
				Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
				Singleton<GameManager>.Instance.RestartTeamChallengeMatch();
				// purchaseCompleted is set before Back so that WindowHidden sees it.
				this.purchaseCompleted = true;
				Singleton<WindowManager>.Instance.Back(true);
			}
			else
			{
				// For example, a price of 5 with 3 gems gives gemsRequired 2 for the suggested
				// pack.
				int gemsRequired = this.gemsPrice - Singleton<SingletonCurrencyManager>.Instance.Gold;
				Singleton<SingletonInAppManager>.Instance.SuggestedIAP =
					Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, gemsRequired);
				IAPCurrency iapInfo =
					Singleton<SingletonInAppManager>.Instance.GetIAPInfo(Singleton<SingletonInAppManager>.Instance
						.SuggestedIAP) as IAPCurrency;

				string suggestedText = Localization.Get("GEMSIAPOFFERED");
				suggestedText = suggestedText.Replace("GEMSNEEDED", gemsRequired.ToString());
				suggestedText = suggestedText.Replace("GEMSOFFERED", iapInfo.TotalUnits.ToString());
				suggestedText = suggestedText.Replace("PRICE", iapInfo.Price.ToString());

				Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup,
					new WindowViewConfiguration(WindowContext.SuggestGemsPurchase,
						new List<object>
							{Localization.Get("NOTENOUGHGEMS"), suggestedText, Localization.Get("Buy"),
								Localization.Get("Cancel")}));
			}
		}
	}
    #endregion
}
