/*
 * Handles the general settings window. It saves the blackboard when the window is left going back,
 * and it opens an info popup while purchases are restored.
 */
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;
using DebugTools;
using UnityEngine.UI;

public class SettingsGeneral : WindowLogic {

    protected override void WindowPreHide(Window window, bool forward) {
        // A hide while moving forward, into a sub-window, does not save. Only a hide while
        // returning does.
        if (!forward) {
            Debugger.LogVerbose("Saving in Settings.");
            Singleton<Blackboard>.Instance.Save();
        }
    }

    public void RestorePurchases()
    {
        // The purchasing lock context is released when the restoring popup closes.
        Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.Purchasing);

        List<object> parameters = new List<object>();
        // The single parameter is the localized message text that the info popup shows.
        parameters.Add(Localization.Get("RESTORINGPURCHASES"));

        WindowViewConfiguration config = new WindowViewConfiguration(WindowContext.RestoringPurchases, parameters);
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, config);
    }
}
