/*
 * Fills one row of a standings table, either for the current league or for the player's group in
 * the current tournament. The row index is a position in the classification order, and it sets the
 * team shown, the 1-based position and, for leagues, the striped background. Points come from the
 * classification dictionary, and goal and result counts come from per-team dictionaries keyed by
 * team ID under Favor, Against, Lost, Draw and Won. The player's own row is recolored with white
 * text and reports its position to analytics.
 */
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueTableContentFiller : MonoBehaviour {

    public Text position;
    public Text teamName;
	public Text played;
	public Text wins;
    public Text tie;
    public Text loses;
    public Text goalsScored;
    public Text goalsAgainst;
    public Text points;

    public Image background;

    /// <summary>
    /// index must fall inside the league's classification order. The team is looked up once, and
    /// its ID is then used for every stat.
    /// </summary>
    public void SetLeagueTableContent(int index)
    {
        Team currentTeamInOrderPosition = Blackboard.Instance.slot.CurrentLeague.GetClasificationOrder()[index];
		teamName.text = currentTeamInOrderPosition.Name;
		position.text = (index + 1) + "";
        points.text = Blackboard.Instance.slot.CurrentLeague.Clasification[currentTeamInOrderPosition.ID] + "";
        // Games played is the league's current stage, so every row shows the same number.
        played.text = Blackboard.Instance.slot.CurrentLeague.CurrentStage + "";
		goalsScored.text = Blackboard.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[currentTeamInOrderPosition.ID]["Favor"] + "";
		goalsAgainst.text = Blackboard.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[currentTeamInOrderPosition.ID]["Against"] + "";
        loses.text = Blackboard.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[currentTeamInOrderPosition.ID]["Lost"] + "";
        tie.text = Blackboard.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[currentTeamInOrderPosition.ID]["Draw"] + "";
        wins.text = Blackboard.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[currentTeamInOrderPosition.ID]["Won"] + "";

        // Even indexes (positions 1, 3, 5 and so on) get light grey and odd indexes get white,
        // which gives striped rows.
        if (index % 2 == 0)
        {
            background.color = new Color(243 / 255f, 243 / 255f, 243 / 255f);
        }
        else
        {
            background.color = Color.white;
        }

        // The player's team is matched by name, not ID, and its colour replaces the stripe.
        if (Blackboard.Instance.slot.CurrentLeague.PlayerTeam.Name == currentTeamInOrderPosition.Name)
        {
            background.color = new Color(2 / 255f, 75 / 255f, 149 / 255f);

            teamName.color = Color.white;
            position.color = Color.white;
            points.color = Color.white;
            played.color = Color.white;
            goalsScored.color = Color.white;
            goalsAgainst.color = Color.white;
            loses.color = Color.white;
            tie.color = Color.white;
            wins.color = Color.white;
            
            // Analytics receives the 0-based index, so first place reports 0.
            SingletonAnalyticsManager.Instance.RankingLeague(index);
        }
    }

    /// <summary>
    /// Uses the first group whose classification contains the player's team ID and fills the row
    /// from that group.
    /// </summary>
    public void SetCupTableContent(int index){

        League playerGroup = new League();
        List<Team> orderList = new List<Team>();
        Dictionary<string, int> rankingList = new Dictionary<string, int>();
        // Precondition: the player's team must be in some group. Otherwise orderList stays empty
        // and orderList[index] throws.
        int group = -1;
        for (int i = 0; i < Blackboard.Instance.slot.CurrentTournament.Groups.Count; i++)
        {
            if(Blackboard.Instance.slot.CurrentTournament.Groups[i].Clasification.ContainsKey(Blackboard.Instance.slot.CurrentTournament.PlayerTeam.ID)){
                playerGroup = Blackboard.Instance.slot.CurrentTournament.Groups[i];
                orderList = Blackboard.Instance.slot.CurrentTournament.Groups[i].GetClasificationOrder();
                rankingList = Blackboard.Instance.slot.CurrentTournament.Groups[i].Clasification;
                group = i;
                break;
            }
        }

        teamName.text = orderList[index].Name;
        position.text = (index + 1) + "";
        points.text = rankingList[orderList[index].ID] + "";
        // Cup rows get no stripes, and only the player's row is given a background colour.
        if (orderList[index].Name == Blackboard.Instance.slot.CurrentTournament.PlayerTeam.Name){

            background.color = new Color(91 / 255f, 112 / 255f, 221 / 255f);
            
			teamName.color = Color.white;
			position.color = Color.white;
			points.color = Color.white;
			played.color = Color.white;
			goalsScored.color = Color.white;
			goalsAgainst.color = Color.white;
			loses.color = Color.white;
			tie.color = Color.white;
			wins.color = Color.white;
            
			// As in the league view, the reported position is 0-based.
			SingletonAnalyticsManager.Instance.DesignRankingCupPreLeague(index);
		}
        // Played is the group's current stage for every row, and stats are read from the same
        // group through playerGroup.
        played.text = Blackboard.Instance.slot.CurrentTournament.Groups[group].CurrentStage + "";
        goalsScored.text = playerGroup.teamDataInTheCurrentLeague[orderList[index].ID]["Favor"] + "";
        goalsAgainst.text = playerGroup.teamDataInTheCurrentLeague[orderList[index].ID]["Against"] + "";
        loses.text = playerGroup.teamDataInTheCurrentLeague[orderList[index].ID]["Lost"] + "";
        tie.text = playerGroup.teamDataInTheCurrentLeague[orderList[index].ID]["Draw"] + "";
        wins.text = playerGroup.teamDataInTheCurrentLeague[orderList[index].ID]["Won"] + "";
    }
}
