/*
 * Shows the play button unless the entry at index 1 of the window history is League or Tournament,
 * checked during static configuration.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class PlayerConfigurationViewConfigurator : WindowViewConfigurator
{
    public GameObject playButton;

    protected internal override void StaticConfigure ()
    {
        var hideArrowOfPlay = WindowManager.Instance.WindowHistory[1] == WindowId.League ||
                              WindowManager.Instance.WindowHistory[1] == WindowId.Tournament;
        playButton.SetActive(!hideArrowOfPlay);
    }
}
