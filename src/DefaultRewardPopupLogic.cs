/*
 * Implements a general reward popup. Before showing, it reads the currency type, description and
 * amount from the window configuration. On accept it adds the currency, logs analytics with a
 * source chosen by comparing the description to localized texts, and closes the window.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class DefaultRewardPopupLogic : WindowLogic
{	
	private WindowViewConfiguration windowViewConfiguration;

	private bool Gems;
	private int amount;
	private string description;
	protected override void WindowPreShow (Window window, bool forward)
	{
		WindowViewConfiguration windowViewConfiguration = window.WindowViewConfigurator.Configuration;
		// Parameter 5 is a boolean selecting Gold (true) or Money (false); parameters 1 and 2 hold
		// the description and amount shown by DefaultRewardPopupViewConfigurator.
		Gems = (bool)windowViewConfiguration.parameters[5];
		description = windowViewConfiguration.parameters[1] as string;
		// The amount arrives as a string, so a non-numeric value makes int.Parse throw here before
		// the popup shows.
		amount = int.Parse(windowViewConfiguration.parameters[2] as string);
	}

	public void AcceptReward ()
	{
		// Gems maps to Gold and otherwise to Money.
		Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Gems?Currency.Gold:Currency.Money, amount);

		if(Gems){
			// The source is detected by exact text match, so the caller must pass the description
			// as the same localized string for the share event to be logged.
			if(description == Localization.Get("HEREISYOURCOINS")){
				Singleton<SingletonAnalyticsManager>.Instance.ResourceSocial(SingletonAnalyticsManager.resourceCurrency.premiumCurrency,amount,"Everyplay_Share");
			}
			else{
				Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency,amount,"Default");
			}
		}
		else{
			// The challenge reward is logged against the ID of the team selected on the
			// Blackboard.
			if(description==Localization.Get("CHALLENGES_COMPLETED")){
				//Completed tournaments/competitions
				Singleton<SingletonAnalyticsManager>.Instance.ResourceChallengeCompleted(SingletonAnalyticsManager.resourceCurrency.mainCurrency,amount,Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID);
			}else{
				Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.mainCurrency,amount,"Default");
			}
		}

		Singleton<WindowManager>.Instance.Back(true);
	}
}
