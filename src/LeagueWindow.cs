using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The League window: one element per league of the slot, each with its CompetitionButton.
/// </summary>
public class LeagueWindow : WindowLogic
{
	public GameObject leaguePrefab;
	public ScrollRect scrollRect;
	public GameObject content;

	private List<CompetitionElement> competitionElements;

	private void Start()
	{
		competitionElements = new List<CompetitionElement>(Singleton<Blackboard>.Instance.slot.Leagues.Count);
		Populate();
	}

	private void Populate()
	{
		content.transform.DestroyChildren();

		for (int i = 0; i < Singleton<Blackboard>.Instance.slot.Leagues.Count; i++)
		{
			GameObject elem = Instantiate(leaguePrefab);
			elem.transform.SetParent(content.transform);
			elem.transform.localScale = Vector3.one;
			competitionElements.Add(elem.GetComponent<CompetitionElement>());
			competitionElements[i].SetCompetition(CompetitionType.League, i);

			elem.GetComponent<CompetitionButton>().Init(CompetitionType.League, i);
		}
		scrollRect.horizontalNormalizedPosition = 0;
	}

	/// <summary>
	/// Redraws one league, after it was unlocked.
	/// </summary>
	public void Refresh(int competitionIndex)
	{
		competitionElements[competitionIndex].SetCompetition(CompetitionType.League, competitionIndex);
	}
}
