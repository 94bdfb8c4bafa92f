/*
 * Shows a team's emblem, name and optional rating, reading the player's or the opponent's team
 * from the Blackboard according to isOpponent. It fills the widgets once when enabled. It then
 * subscribes LoadSelectedTeam to the matching Blackboard change event and removes it on disable,
 * so isOpponent should not change while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using DebugTools;

public class GUITeamInfo : MonoBehaviour
{
	public bool isOpponent;
	public  Image emblem;
	public  Text name;
	public GameObject rating;
	public  Image ratingProgressBar;

	public void OnEnable()
	{
		LoadSelectedTeam();
		
		if (!isOpponent)
		{    
			if (Singleton<Blackboard>.IsInstanceValid)
			{
				Singleton<Blackboard>.Instance.OnTeamChanged += LoadSelectedTeam;
                
			}
		}
		else
		{
			if (Singleton<Blackboard>.IsInstanceValid)
			{
				Singleton<Blackboard>.Instance.OnTeamOpponentChanged += LoadSelectedTeam;
                
			}
		}
	}
    
	void OnDisable()
	{
		if (!isOpponent)
		{
			if (Singleton<Blackboard>.IsInstanceValid)
			{
				Singleton<Blackboard>.Instance.OnTeamChanged -= LoadSelectedTeam;
			}
		}
		else
		{
			if (Singleton<Blackboard>.IsInstanceValid)
			{
				Singleton<Blackboard>.Instance.OnTeamOpponentChanged -= LoadSelectedTeam;
			}
		}
	}
    
	public void LoadSelectedTeam()
	{
		int index = isOpponent ? Singleton<Blackboard>.Instance.IndexOpponent : Singleton<Blackboard>.Instance.IndexTeam;
        string spritePath = string.Empty;

		// On the player side in team-challenge mode with no team index (-1), it shows the slot's
		// custom player team under a fixed label and hides the rating.
		if(!isOpponent&&Singleton<Blackboard>.Instance.slot.PlayerTeamIndex == -1 && Blackboard.GameMode.TeamChallenge==Singleton<Blackboard>.Instance.gameMode )
        {
			spritePath = "Teams/EURO/" + Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId + "_Emblem";
			name.text = "AlleRo";
			if (rating!=null)
			{
				rating.SetActive(false);
			}
            
		}
		else
		{
			Team team = Constants.teams [index];
			name.text = team.Name;
			spritePath = "Teams/EURO/" + team.ID + "_Emblem";
			if (rating!=null)
			{
				rating.SetActive(true);
			}
			if (ratingProgressBar!=null)
			{
				// Rating is used directly as the fill amount, which the Image keeps in the 0 to 1
				// range.
				ratingProgressBar.fillAmount = team.Rating;
			}
        
		}
        
		emblem.sprite = Resources.Load(spritePath, typeof(Sprite)) as Sprite;
    }
}
