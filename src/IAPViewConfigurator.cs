/*
 * Fills the title, subtitle and price texts of one purchase tile, leaving any field whose argument
 * is null unchanged, as ShopPopup does with the title of coin tiles.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPViewConfigurator : MonoBehaviour
{
    #region public fields

    public Text title;

    public Text subtitle;

    public Text price;

    #endregion

    #region public methods

    public void ConfigureView(string title, string subtitle, string price)
    {
        if (title != null)
        {
            this.title.text = title;
        }
        if (subtitle != null)
        {
            // ShopPopup builds the subtitle as "+" plus the free units, so a pack with 0 free
            // units arrives as "+0" and gets a blank label.
            if (subtitle == "+0")
            {
                this.subtitle.text = string.Empty;
            }
            else
            {
                this.subtitle.text = subtitle;
            }
        }
        if (price != null)
        {
            this.price.text = price;
        }
    }

    #endregion
}
