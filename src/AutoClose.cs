/*
 * Offers one public method that steps the window manager back, passing true.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class AutoClose : MonoBehaviour {
	public void InternalAnimationCompleted() {
		Singleton<WindowManager>.Instance.Back(true);
	}
}
