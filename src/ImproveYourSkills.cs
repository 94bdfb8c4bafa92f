/*
 * Improve resets the losing-streak counter and closes the popup. Play sets exit, so that once the
 * popup is hidden the window beneath it starts the match.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class ImproveYourSkills : WindowLogic {

	private bool exit;

	public void Improve()
	{
		Singleton<Blackboard>.Instance.slot.ContinousLosedMatches=0;
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void Play(){
		exit = true;
		Singleton<WindowManager>.Instance.Back(true);
	}

	protected override void WindowHidden (Window window)
	{
		if (exit) {
			// The current window must be a PlayerConfiguration; any other window makes playerLogic
			// null.
			PlayerConfiguration playerLogic = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as PlayerConfiguration;
			playerLogic.StartTheMatch ();
		}
	}
}
