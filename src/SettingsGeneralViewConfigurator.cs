/*
 * Sets the language label and the visibility of the restore-purchases and switch buttons once,
 * when the view is statically configured.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGeneralViewConfigurator : WindowViewConfigurator {

    public Text currentLanguageLabel;

    public GameObject restorePurchasesButton;
    public GameObject everyplaySwitchButton;

    protected internal override void StaticConfigure()
    {
        this.currentLanguageLabel.text = Localization.Get("SELECTEDLANG").ToUpper();

        this.restorePurchasesButton.SetActive(false);
        this.everyplaySwitchButton.SetActive(true);
    }
}
