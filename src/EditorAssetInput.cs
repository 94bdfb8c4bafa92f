/*
 * Applies one face or body asset picked in the player editor. Select copies mainSpritePath into
 * the inherited field for the button's part and derives the head type or skin colour from
 * substrings of the path. It then raises TriggerOnAssetSelected and has the selector controller
 * rebuild through SelectorInitializer.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;

public class EditorAssetInput : PlayerEditorFather {
  
  /// <summary>
  /// Hidden in the Inspector, so this and mainSpritePath have to be assigned in code before Select
  /// runs.
  /// </summary>
  [HideInInspector]
  public BodyPartSelectorController selectorController;
  [HideInInspector]
  public string mainSpritePath;

  void Start () 
  {
	
	}

  public void Select()
  {
    switch(buttonSelected)
    {
      case EditorButton.Head:
        // The checks run in order and the first matching substring wins. A path matching none
        // leaves headType unchanged, yet it still becomes headSelected.
        if (mainSpritePath.Contains("_HeadA"))
        {
          selectorController.headType = HeadType.Long;
        }
        else if(mainSpritePath.Contains("_HeadM"))
        {
          selectorController.headType = HeadType.Chin;
        }
        else if(mainSpritePath.Contains("_HeadN"))
        {
          selectorController.headType = HeadType.Normal;
        }
        else if(mainSpritePath.Contains("_HeadR"))
        {
          selectorController.headType = HeadType.Round;
        }
        else if(mainSpritePath.Contains("_HeadT"))
        {
          selectorController.headType = HeadType.Triangular;
        }

        headSelected = mainSpritePath;
				TriggerOnAssetSelected(BodyPart.Head, mainSpritePath);
        break;
      case EditorButton.Hair:
				hairSelected = mainSpritePath;
				// isSavenHair ends up true only for hair paths containing "_Rap_" and is reset to
				// false for every other hair.
				if (hairSelected.Contains("_Rap_"))
				{
					isSavenHair = true;
				}
				else
				{
					isSavenHair = false;
				}
				TriggerOnAssetSelected(BodyPart.Hair, mainSpritePath);
        break;
      case EditorButton.Eyes:
				eyesSelected = mainSpritePath;
				TriggerOnAssetSelected(BodyPart.Eyes, mainSpritePath);
        break;
      case EditorButton.Nose:
        noseSelected = mainSpritePath;
				TriggerOnAssetSelected(BodyPart.Nose, mainSpritePath);
        break;
      case EditorButton.Mouth:
				mouthSelected = mainSpritePath;
				TriggerOnAssetSelected(BodyPart.Mouth, mainSpritePath);
        break;
      case EditorButton.Beard:
				beardSelected = mainSpritePath;
				TriggerOnAssetSelected(BodyPart.Beard, mainSpritePath);
        break;
      case EditorButton.Skin:
        // A path containing "M_Head", for instance, sets Brown. Because skinColorSelected copies
        // the controller's value, an unmatched path keeps the previous colour.
        if (mainSpritePath.Contains("B_Head"))
        {
          selectorController.skinColor = SkinColor.White;
        }
        else if(mainSpritePath.Contains("M_Head"))
        {
          selectorController.skinColor = SkinColor.Brown;
        }
        else if(mainSpritePath.Contains("N_Head"))
        {
          selectorController.skinColor = SkinColor.Black;
        }
        else if(mainSpritePath.Contains("R_Head"))
        {
          selectorController.skinColor = SkinColor.Red;
        }

        skinColorSelected = selectorController.skinColor;
				TriggerOnAssetSelected(BodyPart.Skin, mainSpritePath);
        break;
    }

    // Runs after every case, including a buttonSelected value that no case handles.
    selectorController.SelectorInitializer();
  }
}
