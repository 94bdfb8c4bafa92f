/*
 * Sets the draw and lose header keys on enable. For localization version 25 or lower each label
 * gets the other's key, and later versions get the matching keys.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class TableHeaderKeysFixing : MonoBehaviour
{
    public NGUIToUGUITranslate drawKey;
    public NGUIToUGUITranslate loseKey;

    private void OnEnable()
    {
        if (Blackboard.Instance.config.serverDataSave.localizationVersion <= 25)
        {
            drawKey.ChangeKey("LOSE_MATCH");
            loseKey.ChangeKey("DRAW_MATCH");
        }
        else
        {
            drawKey.ChangeKey("DRAW_MATCH");
            loseKey.ChangeKey("LOSE_MATCH");
        }
    }
}
