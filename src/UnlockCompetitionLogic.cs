/*
 * Lets the player unlock a league or tournament with gold, or go improve their player instead.
 * WindowPreShow caches the configuration and parses the price and the competition index from its
 * string parameters. BuyButton checks the slot's gold and deducts it. It then unlocks the entry
 * chosen by the configuration context, reports analytics, refreshes the current window, saves and
 * goes back. When gold falls short, it opens the shop instead. ImproveButton only sets a flag and
 * goes back, and WindowHidden reads that flag to open player configuration.
 */
using DebugTools;
using ElmeNex.Core.Utils;

public class UnlockCompetitionLogic : WindowLogic {
	/// <summary>
	/// Price in gold, parsed from parameter 1; the view shows the same string as the button label.
	/// </summary>
	private int Gold;
	
	/// <summary>
	/// Index into the slot's Leagues or Tournaments list, parsed from parameter 3.
	/// </summary>
	private int CompetitionIndex;
	
	private WindowViewConfiguration windowViewConfiguration;
	
	/// <summary>
	/// Set by ImproveButton so that navigation happens only in WindowHidden, after this popup has
	/// finished hiding.
	/// </summary>
	private bool improveButtonPressed;

	protected override void WindowPreShow(Window window, bool forward) {
		this.windowViewConfiguration = window.WindowViewConfigurator.Configuration;
		// Both parses throw if the parameter is missing or is not an integer string.
		this.Gold = int.Parse(this.windowViewConfiguration.parameters[1] as string);
		this.CompetitionIndex = int.Parse(this.windowViewConfiguration.parameters[3] as string);
	}

	protected override void WindowHidden(Window window) {
		if (this.improveButtonPressed) {
			// Cleared first, so a later hide of the same instance does not navigate again.
			this.improveButtonPressed = false;
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.PlayerConfiguration);
		}
	}

	public void ImproveButton() {
		this.improveButtonPressed = true;
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void BuyButton() {
		if (Singleton<Blackboard>.Instance.slot.Gold >= this.Gold) {
			// The current window's logic must be a LeagueWindow or TournamentWindow, matching the
			// context handled below.
			WindowLogic windowLogic = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic;

			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, this.Gold);

			switch (this.windowViewConfiguration.Context) {
				case WindowContext.UnlockCompetitionLeague:
					Singleton<Blackboard>.Instance.slot.Leagues[this.CompetitionIndex].locked = false;

					string leagueName = Singleton<Blackboard>.Instance.slot.Leagues[this.CompetitionIndex].name;

					Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedLeagueDesign(this.CompetitionIndex.ToString(), SingletonAnalyticsManager.UnlockMode.Purchase);
					Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedLeague(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, this.Gold, leagueName);

					LeagueWindow leagueWindow = windowLogic as LeagueWindow;
					leagueWindow.Refresh(this.CompetitionIndex);

					break;
				case WindowContext.UnlockCompetitionTournament:
					Singleton<Blackboard>.Instance.slot.Tournaments[this.CompetitionIndex].locked = false;

					string tournamentName = Singleton<Blackboard>.Instance.slot.Tournaments[this.CompetitionIndex].name;

					Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedCupDesign(this.CompetitionIndex.ToString(), SingletonAnalyticsManager.UnlockMode.Purchase);
					Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedCup(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, this.Gold, tournamentName);

					TournamentWindow tournamentWindow = windowLogic as TournamentWindow;
					tournamentWindow.Refresh(this.CompetitionIndex);

					break;
				// Contexts other than the two unlock ones throw here.
				default: throw new System.IndexOutOfRangeException();
			}

			// The save is reported to analytics, then Save writes the blackboard, then the popup
			// goes back.
			Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("MessageUnlockCupComponent");
			Singleton<Blackboard>.Instance.Save();
			Singleton<WindowManager>.Instance.Back(true);
		} else {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup);
		}
	}
}
