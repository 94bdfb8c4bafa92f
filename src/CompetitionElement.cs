/*
 * Fills one competition card from the saved slot on the Blackboard. SetCompetition picks the
 * league or cup view by type, and each view reads the league or tournament entry at the given
 * index to set the localized name, team count, culture-formatted prize, champion badge, lock
 * overlay and logo sprite.
 */
using ElmeNex.Core.Utils;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;


public class CompetitionElement : MonoBehaviour {
    
    public Text name;
    public Text teams;
    public Text reward;
    public Image champion;
    public Image locked;
    public Image logo;

    /// <summary>
    /// Any type other than League or Cup leaves the card unchanged. The same index selects the slot
    /// entry and, plus one, the logo number.
    /// </summary>
    public void SetCompetition(CompetitionType competition, int index){

        switch (competition)
        {
            case CompetitionType.League:
                GenerateLeagueView(index);
                break;
            case CompetitionType.Cup:
                GenerateCupView(index);
                break;
        }

    }

    public void GenerateLeagueView(int index){

        name.text = Localization.Get(Blackboard.Instance.slot.Leagues[index].name);
		// Team count comes from the match count with integer division: 14 matches gives 14/2 + 1 =
		// 8 teams, and 15 matches also gives 8.
		int numberOfTeams = Blackboard.Instance.slot.Leagues[index].matches/2 + 1;
		teams.text = numberOfTeams + " " + Localization.Get("teams");
		// N0 adds group separators and drops decimals in the culture returned by the Blackboard,
		// e.g. 25000 becomes 25,000 in en-US.
		reward.text = Blackboard.Instance.slot.Leagues[index].prize.ToString("N0", CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
        champion.gameObject.SetActive(Blackboard.Instance.slot.Leagues[index].won);
        // The lock shows only when the entry is flagged locked and lies beyond the user's level.
        // With UserLevel 3, indexes 0 to 2 never show it, and index 3 shows it if flagged.
        locked.gameObject.SetActive(Blackboard.Instance.slot.Leagues[index].locked && ((Blackboard.Instance.slot.UserLevel - 1) < index));

        string imagePath;
        // The same condition picks the locked art. Sprite names start at 1, so index 0 loads
        // Cups/Liga_1 or Cups/Liga_Locked_1.
        if (Blackboard.Instance.slot.Leagues[index].locked && ((Blackboard.Instance.slot.UserLevel - 1) < index))
        {
            imagePath = "Cups/Liga_Locked_" + (index + 1);
        }
        else
        {
            imagePath = "Cups/Liga_" + (index + 1);
        }

        // If no sprite exists at the path, Resources.Load returns null and the logo is left with
        // no sprite.
        logo.sprite = (Sprite)Resources.Load(imagePath, typeof(Sprite));

    }

    public void GenerateCupView(int index){

        name.text = Localization.Get(Blackboard.Instance.slot.Tournaments[index].name);
		// Unlike leagues, a tournament's matches value is shown directly as its team count.
		int numberOfTeams = Blackboard.Instance.slot.Tournaments[index].matches;
		teams.text = numberOfTeams + " " + Localization.Get("teams");
		reward.text = Blackboard.Instance.slot.Tournaments[index].prize.ToString("N0", CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
        champion.gameObject.SetActive(Blackboard.Instance.slot.Tournaments[index].won);
        // Same lock rule and 1-based sprite numbering as the league view, using the Copa sprite
        // names.
        locked.gameObject.SetActive(Blackboard.Instance.slot.Tournaments[index].locked && ((Blackboard.Instance.slot.UserLevel - 1) < index));

        string imagePath;
        if (Blackboard.Instance.slot.Tournaments[index].locked && ((Blackboard.Instance.slot.UserLevel - 1) < index))
        {
            imagePath = "Cups/Copa_Locked_" + (index + 1);
        }
        else
        {
            imagePath = "Cups/Copa_" + (index + 1);
        }

        logo.sprite = (Sprite)Resources.Load(imagePath, typeof(Sprite));
    }
}
