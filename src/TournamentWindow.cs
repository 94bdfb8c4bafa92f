/*
 * Lists every tournament in the save slot as a scrollable row of competition elements. Each row is
 * set up as a cup with its tournament index, both for display and for its button. Refresh redraws
 * a single element by that same index.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class TournamentWindow : WindowLogic
{
    public GameObject leaguePrefab;
    public ScrollRect scrollRect;
    public GameObject content;

    private List<CompetitionElement> competitionElements;

    private void Start()
    {
        // The capacity matches the number of tournaments, since Populate adds one element for
        // each.
        competitionElements = new List<CompetitionElement>(Singleton<Blackboard>.Instance.slot.Tournaments.Count);
        Populate();
    }

    private void Populate()
    {
        // Old children are destroyed first, so the content holds only the elements created below.
        content.transform.DestroyChildren();

        for (int i = 0; i < (Singleton<Blackboard>.Instance.slot.Tournaments.Count); i++)
        {
            GameObject elem = Instantiate(leaguePrefab);
            elem.transform.SetParent(content.transform);
            elem.transform.localScale = Vector3.one;
            competitionElements.Add(elem.GetComponent<CompetitionElement>());
            // Elements are added in tournament order, so list position i and tournament index i
            // stay equal, which Refresh relies on.
            competitionElements[i].SetCompetition(CompetitionType.Cup, i);
            
            elem.GetComponent<CompetitionButton>().Init(CompetitionType.Cup, i);
        }
        // A value of 0 scrolls the list back to its left edge.
        scrollRect.horizontalNormalizedPosition = 0;
    }

    public void Refresh(int index)
    {
        competitionElements[index].SetCompetition(CompetitionType.Cup, index);
    }    
}
