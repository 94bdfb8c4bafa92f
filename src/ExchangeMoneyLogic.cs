/*
 * Buys money with gold. The gold price comes from the conversion of the requested amount; with
 * enough gold it pays, credits money, logs and closes, and otherwise it opens the shop.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class ExchangeMoneyLogic : WindowLogic
{
	public void ExchangeGold()
	{
		int needGold = Singleton<SingletonCurrencyManager>.Instance.MoneyToGoldConversion((int)this.Window.WindowViewConfigurator.Configuration.parameters[0]);

		if (Singleton<SingletonCurrencyManager>.Instance.Gold >= needGold) {

			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency (CurrencyAction.Substract, Currency.Gold, needGold);

			// The money credited is the gold price times 200, not the requested amount; for
			// example, a price of 3 gold gives 600 money.
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency (CurrencyAction.Add, Currency.Money, needGold*200);

			Singleton<SingletonAnalyticsManager>.Instance.ResourceExcangeGoldForCash(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, needGold, "Skills");

			Singleton<WindowManager>.Instance.Back(true);

		} else {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup);
		}
	}
}
