using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button of one league or cup in the competition lists. A locked competition offers its
/// unlock; an open one is picked, asking first whether to continue one already in progress.
/// </summary>
[RequireComponent(typeof(Button))]
public class CompetitionButton : MonoBehaviour
{
	/// <summary>
	/// Gems asked for each level the user still lacks to unlock the competition.
	/// </summary>
	public int unlockPricePerLevel = 10;

	private CompetitionType type;
	private int index;

	public void Init(CompetitionType type, int index)
	{
		this.type = type;
		this.index = index;
		GetComponent<Button>().onClick.AddListener(Select);
	}

	public void Select()
	{
		Singleton<SoundManager>.Instance.playSfx("FX_Menu_Button");

		if (LevelsToUnlock() > 0)
		{
			OfferUnlock();
		}
		else if (this.type == CompetitionType.League)
		{
			SelectLeague();
		}
		else
		{
			SelectCup();
		}
	}

	private void SelectLeague()
	{
		HeadSoccerSlot slot = Singleton<Blackboard>.Instance.slot;
		Singleton<Blackboard>.Instance.gameMode = Blackboard.GameMode.League;
		if (slot.CurrentLeague != null && slot.CurrentLeague.Active)
		{
			AskToContinue(WindowContext.ContinueLeague, slot.Leagues[slot.SelectedLeague].name);
			return;
		}
		slot.SelectedLeague = this.index;
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
	}

	private void SelectCup()
	{
		HeadSoccerSlot slot = Singleton<Blackboard>.Instance.slot;
		Singleton<Blackboard>.Instance.gameMode = Blackboard.GameMode.Tournament;
		if (slot.CurrentTournament != null && slot.CurrentTournament.Active)
		{
			AskToContinue(WindowContext.ContinueTournament, slot.Tournaments[slot.SelectedTournament].name);
			return;
		}
		slot.SelectedTournament = this.index;
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
	}

	/// <summary>
	/// The competition in progress is the one selected before; YesOrNoPopupLogic continues it or
	/// drops it and comes back to the list.
	/// </summary>
	private void AskToContinue(WindowContext context, string competitionName)
	{
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup,
			new WindowViewConfiguration(context, new List<object>
				{ Localization.Get(competitionName), Localization.Get("CONTINUE_COMPETITION"), Localization.Get("CONTINUE"), Localization.Get("NEW") }));
	}

	/// <summary>
	/// Parameters as UnlockCompetitionLogic reads them: message, price, logo path, index.
	/// </summary>
	private void OfferUnlock()
	{
		bool league = this.type == CompetitionType.League;
		string competitionName = league
			? Singleton<Blackboard>.Instance.slot.Leagues[this.index].name
			: Singleton<Blackboard>.Instance.slot.Tournaments[this.index].name;
		string logo = (league ? "Cups/Liga_" : "Cups/Copa_") + (this.index + 1);
		int price = LevelsToUnlock() * this.unlockPricePerLevel;

		Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockCompetitionPopup,
			new WindowViewConfiguration(league ? WindowContext.UnlockCompetitionLeague : WindowContext.UnlockCompetitionTournament, new List<object>
				{ Localization.Get("UNLOCK_COMPETITION").Replace("XXXX", Localization.Get(competitionName)), price.ToString(), logo, this.index.ToString() }));
	}

	/// <summary>
	/// How many user levels the competition is ahead, with the same test the list uses to show the
	/// lock; 0 when it is open.
	/// </summary>
	private int LevelsToUnlock()
	{
		HeadSoccerSlot slot = Singleton<Blackboard>.Instance.slot;
		bool locked = this.type == CompetitionType.League ? slot.Leagues[this.index].locked : slot.Tournaments[this.index].locked;
		int ahead = this.index - (slot.UserLevel - 1);
		return locked && ahead > 0 ? ahead : 0;
	}
}
