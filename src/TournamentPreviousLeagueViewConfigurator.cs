/*
 * Shows exactly one of the back and next buttons, depending on whether returning is allowed.
 */
using UnityEngine;

public class TournamentPreviousLeagueViewConfigurator : WindowViewConfigurator
{
    public GameObject backButton;
    public GameObject nextButton;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
    }

    public void ConfigureNavigationButtons(bool backActiveState)
    {
        this.backButton.SetActive(backActiveState);
        this.nextButton.SetActive(!backActiveState);
    }
}
