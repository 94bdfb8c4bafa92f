using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class used for text with BestFit, it allows to make the font to be as larg as possible without getting cut from its boxes
/// </summary>

public class BestFitWithoutCutting : MonoBehaviour
{
    Text     text;
    RectTransform rectTransform;
    string lastText;
    
     void Awake()
     {
         text = GetComponent<Text>();
         rectTransform = this.gameObject.GetComponent<RectTransform>();
     }
    
     void LateUpdate()
     {
         FixTextSize();
     }
    
     void FixTextSize()
     {
       // Skips layout until the rect has a real size and the text a preferred size on one axis at
       // least (an empty text has none), so the smaller ratio below is never computed against zero.
       if (rectTransform.rect.width != 0 && rectTransform.rect.height != 0 && (text.preferredWidth != 0 || text.preferredHeight != 0))
       {
         if (lastText != text.text) //Only do this if text has been changed
         {
             // Scales the current max size by how much the box exceeds the preferred size on each
             // axis and takes the smaller axis. For example, with max 40, box width 200 and
             // preferred width 400, the result is 20; it is then reduced by 1 and clamped to at
             // least 1.
             text.resizeTextMaxSize = Mathf.FloorToInt(Mathf.Clamp(Mathf.Min(CalculateHorizontalMaxSize(),CalculateVerticalMaxSize())-1,1,Mathf.Infinity));
             text.resizeTextMinSize = text.resizeTextMaxSize-1;
             text.resizeTextForBestFit = true;
             // Overflow keeps preferredWidth and preferredHeight measured without wrapping, which
             // is what these ratios depend on.
             text.horizontalOverflow = HorizontalWrapMode.Overflow;
             text.verticalOverflow = VerticalWrapMode.Overflow;
             lastText = text.text;
         }
       }
     }
    
     float CalculateHorizontalMaxSize()
     {
         //This might need further customization for other anchor modes. This works for anchors that are all at the same point.
         float textPreferredWidth = text.preferredWidth; //The width it will try to be (This includes overflow, so it is fake.)
         float textMaxWidth       = text.resizeTextMaxSize*rectTransform.rect.width;
         return textMaxWidth/textPreferredWidth;
     }
    
     float CalculateVerticalMaxSize()
     {
         float textPreferredHeight = text.preferredHeight;
         float textMaxHeight       = text.resizeTextMaxSize*rectTransform.rect.height;
         return textMaxHeight/textPreferredHeight;
     }
    
 }
