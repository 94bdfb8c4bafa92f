/*
 * Fires the animator's Upgrading trigger when shown. After hiding, it calls PostBarUpdatePopup
 * when player configuration is the current window.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class UpgradingSkillPopup : WindowLogic {
	public Animator animator;

	protected override void WindowShown(Window window) {
		animator.SetTrigger("Upgrading");
	}

	protected override void WindowHidden(Window window) {
		if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.PlayerConfiguration) {
			PlayerConfiguration windowLogic = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as PlayerConfiguration;
			// Guards the cast in case the window id matches but its logic is another type.
			if (windowLogic != null)
				windowLogic.PostBarUpdatePopup();
		}
	}
}
