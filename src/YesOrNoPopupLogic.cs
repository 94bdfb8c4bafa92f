/*
 * Records whether a yes/no popup was accepted and goes back, then acts on the answer once the
 * popup is hidden. The configuration context chooses the action: continue or restart a league or
 * tournament, send an advertisement analytics event, or start a suggested in-app purchase. Both
 * flags are reset after handling, so the next display starts unanswered.
 */
using DebugTools;
using ElmeNex.Core.Utils;

public class YesOrNoPopupLogic : WindowLogic {

	/// <summary>
	/// Stays false if the popup is hidden without either button, in which case WindowHidden does
	/// nothing.
	/// </summary>
	private bool answered;
	private bool accepted;

	public void AcceptQuestion() {
		this.accepted = true;
		this.answered = true;
		Singleton<WindowManager>.Instance.Back(false);
	}

	public void CancelQuestion() {
		this.accepted = false;
		this.answered = true;
		Singleton<WindowManager>.Instance.Back(false);
	}

	protected override void WindowHidden(Window window) {
		if (!this.answered)
			return;

		// Contexts not listed take no action, but the flags are still reset below.
		switch (this.Window.WindowViewConfigurator.Configuration.Context) {
			case WindowContext.ContinueLeague:
				this.ManageLeague();
				break;
			case WindowContext.ContinueTournament:
				this.ManageTournament();
				break;
			case WindowContext.BRIBERIXAdvertisement:
				this.ManageBRIBERIXAdvertisement();
				break;
			case WindowContext.SuggestGemsPurchase:
				this.ManageGemsPurchase();
				break;
			default:
				break;
		}

		this.answered = false;
		this.accepted = false;
	}
	private void ManageTournament() {
		if (this.accepted) {
			this.ContinueTournament();
		} else {
			this.NewTournament();
		}
	}

	private void ManageLeague() {
		if (this.accepted) {
			this.ContinueLeague();
		} else {
			this.NewLeague();
		}
	}

	private void NewLeague() {
		// Declining marks the current league inactive before the league window opens.
		Singleton<Blackboard>.Instance.slot.CurrentLeague.Active = false;
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.League);
	}

	private void NewTournament() {
		Singleton<Blackboard>.Instance.slot.CurrentTournament.Active = false;
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.Tournament);
	}

	private void ContinueLeague() {
		// An active league whose current stage equals its stage count, for example stage 5 of 5,
		// is treated as finished, so the prize window opens.
		if (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage == Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count) {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
			return;
		}

		// A new match is first generated into the league, then the user's next match is stored
		// before the match window opens.
		Singleton<Blackboard>.Instance.competitionManager.GetNewLeagueMatch(Singleton<Blackboard>.Instance.slot.CurrentLeague);
		Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
	}

	private void ContinueTournament() {
		// An active tournament in the Ended phase goes to the prize window instead of a new match.
		if (Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended) {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
			return;
		}

		Singleton<Blackboard>.Instance.competitionManager.GetNewTournamentMatch();
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
	}
	
	private void ManageBRIBERIXAdvertisement(){
		if(this.accepted){
			// The event is sent only on acceptance, using the key from the server configuration;
			// declining sends nothing.
			Singleton<SingletonAnalyticsManager>.Instance.SendBRIBERIXAdvertisement(true, Singleton<Blackboard>.Instance.config.serverDataSave.BRIBERIXAdvertisingAnalyticsKey);
		}
	}

	private void ManageGemsPurchase() {
		// Declining does nothing.
		if(this.accepted)
			Singleton<SingletonInAppManager>.Instance.PurchaseSuggestedIAP();
	}
}
