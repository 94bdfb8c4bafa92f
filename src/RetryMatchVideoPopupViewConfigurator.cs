/*
 * Switches the retry-match popup's view between its states: configure shows the internet-required
 * notice when parameter 0 is false, and after a watch, payment or abort it swaps the main text and
 * hides both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class RetryMatchVideoPopupViewConfigurator : WindowViewConfigurator
{
    #region exposed fields

    [SerializeField]
    private Text mainText;

    [SerializeField]
    private GameObject internetConnectionRequired;

    [SerializeField]
    private Text price;

    [SerializeField]
    private GameObject payButton, videoButton;

    #endregion

    #region WindowViewConfigurator methods
    
    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        // parameters[0] must be a boxed bool, or the cast throws; true hides the notice.
        this.internetConnectionRequired.SetActive(!((bool) configuration.parameters[0]));
    }

    #endregion

    #region public methods

    public void SetVideoWatchedOrPaymentCompletedView()
    {
        mainText.text = Localization.Get("THANKSRETRY");
        // Hiding both buttons blocks a second payment or video request during the three seconds
        // before the popup closes.
        payButton.SetActive(false);
        videoButton.SetActive(false);

    }

    public void SetUnableToPresentVideoView()
    {
    }

    public void SetVideoAbortedView()
    {
        mainText.text = Localization.Get("VIDEO_NOT_SKIPPING");
        payButton.SetActive(false);
        videoButton.SetActive(false);
    }

    #endregion
}
