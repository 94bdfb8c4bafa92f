/*
 * Greys out this emblem's button when its sprite name contains the player's own team ID. On
 * selection, it stores the matching team as the opponent and then opens the MatchPlayers window.
 */
using System;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeTeamSelector : EmblemFather
{
  public Button button;

  private void Start()
  {
    var spriteName = gameObject.GetComponent<Image>().sprite.name;
    if (Singleton<Blackboard>.Instance.slot.PlayerTeamIndex != -1 && spriteName.Contains(Constants.teams[Singleton<Blackboard>.Instance.slot.PlayerTeamIndex].ID))
    {
      button.interactable = false;
    }
  }

  public void Select()
  {
    // The first team whose ID occurs anywhere in the sprite name wins. If no ID matches,
    // IndexOpponent keeps its previous value.
    for (var i = 0; i < Constants.teams.Length; i++)
    {
      var spriteName = gameObject.GetComponent<Image>().sprite.name;
      if (spriteName.Contains(Constants.teams[i].ID))
      {
        Singleton<Blackboard>.Instance.IndexOpponent = i;
        break;
      }
    }

    var team = Constants.teams[Singleton<Blackboard>.Instance.IndexTeam];
    Singleton<Blackboard>.Instance.IndexTeam = Array.IndexOf(Constants.teams, team);
    Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers, null);
  }
}
