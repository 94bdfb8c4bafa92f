/*
 * Puts a team's body and shoulder kit sprites onto three Image components, for either the user or
 * the CPU side. IDLoader reads the team ID and player number from the Blackboard: the opponent's
 * for a CPU loader, the user's own team otherwise. ShirtLoader builds Resources paths from that
 * ID, the goalkeeper flag and option, and it runs on enable, after the opponent emblems load and
 * shortly after an emblem is selected. A user loader in TeamChallenge mode with no player team
 * hides its object instead of loading.
 */
using ElmeNex.Core.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClothesButtonLoader : MonoBehaviour
{
  public Image body;
  public Image leftShoulder;
  public Image rightShoulder;
  /// <summary>
  /// Picks the outfield kit: 0 is the base Cloth folder, 1 and 2 the "2a" and "3a Equipacion"
  /// folders, and any other value falls back to the base kit. Goalkeepers ignore it.
  /// </summary>
  public int option;

  public bool isCpu;

  /// <summary>
  /// Both this and number are overwritten by IDLoader on every ShirtLoader call, so values set in
  /// the Inspector do not survive a load.
  /// </summary>
  public string playersTeam;
  public int number;

  private void OnEnable()
  {
    if (!PlayerHasButtons())
    {
      return;
    }

    ShirtLoader(false);
  }

  private void HandleOnOponentEmblemsLoaded()
  {
    if (isCpu)
    {
      IDLoader();
      ShirtLoader(false);
    }
  }

  private void HandleOnEmblemSelected(string tag, int index)
  {
    if (!PlayerHasButtons())
    {
      return;
    }

    // Stores the index of the team whose ID equals tag as the opponent, before the delayed reload
    // reads it.
    Singleton<Blackboard>.Instance.IndexOpponent = Array.IndexOf(Constants.teams, Team.GetTeamByID(tag));
    // Reloads the kit 0.1 seconds later through DelayedInit. Invoke finds that method by its name
    // string, so renaming it silently breaks this call.
    Invoke("DelayedInit", 0.1f);
  }

  private void DelayedInit()
  {
    ShirtLoader(false);
  }

  public void ShirtLoader(bool isGoalkeeper)
  {
    // Unity's bool conversion treats missing or destroyed Images as false, so the method stops
    // before touching the Blackboard.
    if (!body || !rightShoulder || !leftShoulder)
    {
      return;
    }

    IDLoader();

    string bodyPath;
    string rShoulderPath;
    string lShoulderPath;

    // For example, with playersTeam "X" and option 1, the body path becomes "Tex/Team/X/Cloth/2a
    // Equipacion/X_Body". A goalkeeper uses the Portero folder instead.
    if (isGoalkeeper)
    {
      bodyPath = "Tex/Team/" + playersTeam + "/Cloth/Portero/" + playersTeam + "_Body";
      rShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/Portero/" + playersTeam + "_Shoulder_Right";
      lShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/Portero/" + playersTeam + "_Shoulder_Left";
    }
    else
    {
      switch (option)
      {
        case 0:
          bodyPath = "Tex/Team/" + playersTeam + "/Cloth/" + playersTeam + "_Body";
          rShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/" + playersTeam + "_Shoulder_Right";
          lShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/" + playersTeam + "_Shoulder_Left";
          break;
        case 1:
          bodyPath = "Tex/Team/" + playersTeam + "/Cloth/2a Equipacion/" + playersTeam + "_Body";
          rShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/2a Equipacion/" + playersTeam + "_Shoulder_Right";
          lShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/2a Equipacion/" + playersTeam + "_Shoulder_Left";
          break;
        case 2:
          bodyPath = "Tex/Team/" + playersTeam + "/Cloth/3a Equipacion/" + playersTeam + "_Body";
          rShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/3a Equipacion/" + playersTeam + "_Shoulder_Right";
          lShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/3a Equipacion/" + playersTeam + "_Shoulder_Left";
          break;
        default:
          bodyPath = "Tex/Team/" + playersTeam + "/Cloth/" + playersTeam + "_Body";
          rShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/" + playersTeam + "_Shoulder_Right";
          lShoulderPath = "Tex/Team/" + playersTeam + "/Cloth/" + playersTeam + "_Shoulder_Left";
          break;
      }
    }


    // Resources.Load returns null when no sprite exists at a path, so a missing asset clears that
    // Image's sprite rather than throwing.
    var bodySprite = (Sprite)Resources.Load(bodyPath, typeof(Sprite));
    var rShoulderSprite = (Sprite)Resources.Load(rShoulderPath, typeof(Sprite));
    var lShoulderSprite = (Sprite)Resources.Load(lShoulderPath, typeof(Sprite));

    body.sprite = bodySprite;
    rightShoulder.sprite = rShoulderSprite;
    leftShoulder.sprite = lShoulderSprite;
  }

  void IDLoader()
  {
    if (isCpu)
    {
      playersTeam = Constants.teams[Singleton<Blackboard>.Instance.IndexOpponent].ID;
      number = Singleton<Blackboard>.Instance.cpuPlayerSelectedID;
    }
    else
    {
      playersTeam = Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID;
      number = Singleton<Blackboard>.Instance.userPlayerSelectedID;
    }
  }

  private bool PlayerHasButtons()
  {
    // Only the user's loader is affected. In TeamChallenge with PlayerTeamIndex -1, it deactivates
    // itself, and returning false makes the callers skip loading.
    if (!isCpu && Singleton<Blackboard>.Instance.slot.PlayerTeamIndex == -1 && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
    {
      gameObject.SetActive(false);
      return false;
    }

    return true;
  }
}
