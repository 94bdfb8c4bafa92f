/*
 * Fills the reward popup from localization and from the same positional parameters the logic
 * reads. [0] is the reward amount string, [1] selects the gold display over the coins display, and
 * [2] says whether another video can be offered.
 */
using UnityEngine;
using UnityEngine.UI;

public class RetryVideoPopupViewConfigurator : WindowViewConfigurator
{
    #region exposed fields

    public Text title;
    public Text subTitle;
    public Text question;

    public GameObject coinsReward;

    public Text coinsQuantity;

    public GameObject goldReward;
    
    public Text goldQuantity;
    
    public Text redButton;
    public Text greenButton;

    #endregion

    #region WindowViewConfigurator method

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        this.title.text = Localization.Get("REWARD!");
        this.subTitle.text = Localization.Get("HEREISYOURCOINS");
        this.question.text = Localization.Get("DOYOUWANTTO");
        // Exactly one reward block is active, and only its quantity text is set; the hidden block
        // keeps its earlier text.
        this.coinsReward.SetActive(!((bool)configuration.parameters[1]));
        this.goldReward.SetActive((bool)configuration.parameters[1]);
        if ((bool) configuration.parameters[1])
        {
            this.goldQuantity.text = configuration.parameters[0] as string;
        }
        else
        {
            this.coinsQuantity.text = configuration.parameters[0] as string;
        }

        // The No button's parent shows only while more videos are available; with none, the
        // question text is replaced too. The button labels are still set below.
        redButton.transform.parent.gameObject.SetActive((bool)configuration.parameters[2]);
        if (!((bool)configuration.parameters[2]))
        {
            question.text = Localization.Get("NOMOREVIDEOS");
        }

        
        
        this.redButton.text = Localization.Get("NOTHANKS");
        this.greenButton.text = Localization.Get("YESSURE");
    }

    #endregion
}
