/*
 * Sets a label once at start to the upper-cased localized selected-language text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedLanguge : MonoBehaviour
{
    public Text text;
    void Start()
    {
        text.text = Localization.Get("SELECTEDLANG").ToUpper();
    }
}
