/*
 * Implements the pause popup. Before it shows, it asks the match GUI beneath it to cache an
 * interstitial. Continue and Exit both close the popup, and on hide the exit flag decides between
 * leaving the match and unpausing it.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class PausePopup : WindowLogic 
{
    private bool exit;

    protected override void WindowPreShow (Window window, bool forward)
    {
        // The current window may not be the match GUI, in which case the cast yields null and
        // nothing is cached.
        MatchGUI matchGUI = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as MatchGUI;

        if (matchGUI != null)
        {
            matchGUI.CacheInterstitial();
        }
    }

	protected override void WindowHidden (Window window)
	{
        // The decision waits until the popup is fully hidden, so the match resumes or exits only
        // after the window is gone.
        if (exit)
        {
			Singleton<GameManager>.Instance.ExitByButton();
        }
        else 
        {
            //continue the match on continue.
			Singleton<GameManager>.Instance.UnPauseGamePlay();
        }
	}

	public void Continue()
	{		
        Singleton<WindowManager>.Instance.Back(true);

	}

	public void Exit()
	{
		exit = true;

		Singleton<WindowManager>.Instance.Back(true);
	}
}
