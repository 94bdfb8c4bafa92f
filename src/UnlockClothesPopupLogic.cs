/*
 * Buys an outfit with gold. The price is read back from the configurator's price label. If the
 * player has enough gold, the price is deducted, the matching outfit is unlocked, analytics are
 * sent, the blackboard is saved and the popup goes back. Otherwise the shop popup opens. Before
 * hiding, it refreshes both players of the current window.
 */
using DebugTools;
using ElmeNex.Core.Utils;

public class UnlockClothesPopupLogic : WindowLogic {

	public void BuyClothes() {
		UnlockClothesPopupViewConfigurator configurator = this.Window.WindowViewConfigurator as UnlockClothesPopupViewConfigurator;
		// int.Parse throws unless the label holds a plain integer, so the displayed price must
		// stay a bare number.
		int premiumCurrency = int.Parse(configurator.price.text);
		if (Singleton<SingletonCurrencyManager>.Instance.Gold >= premiumCurrency) {
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, premiumCurrency);
			// Clothes 1 unlocks the second outfit and 2 unlocks the third; any other value only
			// logs an error.
			switch (configurator.Clothes) {
				case 1:
					Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked = true;
					break;
				case 2:
					Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked = true;
					break;
				default:
					Debugger.LogError("Bad Clothes setting!");
					break;
			}

			Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedUniform(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, premiumCurrency, configurator.Clothes.ToString());

			Singleton<Blackboard>.Instance.Save();
			Singleton<WindowManager>.Instance.Back(true);
		}
		else {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup);
		}
	}

	protected override void WindowPreHide(Window window, bool forward) {
		// Requires the current window's logic to be MatchPlayers; otherwise the as cast gives
		// null.
		MatchPlayers matchPlayersWindow = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as MatchPlayers;

		matchPlayersWindow.player.Refresh();
		matchPlayersWindow.opponent.Refresh();
	}
}
