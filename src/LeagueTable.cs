using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// The LeagueTable window: one row per team of the current league in table order. Reached from
/// MatchPlayers it goes back; after a match it goes on to the next match or the prize.
/// </summary>
public class LeagueTable : WindowLogic
{
	public GameObject leagueContentPrefab;
	public GameObject content;
	public GameObject backButton;
	public GameObject nextButton;

	protected override void WindowPreShow(Window window, bool forward)
	{
		for (int i = 0; i < Singleton<Blackboard>.Instance.slot.CurrentLeague.Clasification.Count; i++)
		{
			GameObject row = Instantiate(leagueContentPrefab);
			row.transform.SetParent(content.transform);
			row.GetComponent<LeagueTableContentFiller>().SetLeagueTableContent(i);
		}

		bool canReturn = Singleton<WindowManager>.Instance.CurrentWindow.CanReturnToPreviousWindow;
		backButton.SetActive(canReturn);
		nextButton.SetActive(!canReturn);
	}

	public void GoToNext()
	{
		League league = Singleton<Blackboard>.Instance.slot.CurrentLeague;
		Singleton<WindowManager>.Instance.NavigateTo(league.CurrentStage == league.Stages.Count ? WindowId.Prize : WindowId.MatchPlayers);
	}
}
