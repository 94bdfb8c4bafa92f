/*
 * Drives an info popup whose behaviour depends on its context. In the video-request context it
 * starts the spinner when shown and reports a timeout when the spinner finishes. On hide it
 * notifies the video ads manager, clears the in-app GuiPurchasing flag or removes the purchasing
 * input lock, depending on the context.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InfoPopup : WindowLogic {

	public void ClosePopup()
	{
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void SpinnerDidFinish()
	{
		// Only the video-request context reacts to the spinner finishing; the other contexts do
		// nothing.
		if(this.Window.WindowViewConfigurator.Configuration.Context != WindowContext.RequestingVideoPopup){

		}else{
			//Timeout reached
			Singleton<SingletonVideoAdsManager>.Instance.VideoTimeoutReached();
		}

	}

	protected override void WindowShown (Window window)
	{
		InfoPopupViewConfigurator viewConf = window.WindowViewConfigurator as InfoPopupViewConfigurator;
		if(viewConf.Configuration.Context == WindowContext.RequestingVideoPopup){
			viewConf.StartSpinner();
		}
	}

	protected override void WindowHidden (Window window)
	{
		switch(this.Window.WindowViewConfigurator.Configuration.Context){
		case WindowContext.RequestingVideoPopup:
			Singleton<SingletonVideoAdsManager>.Instance.DidHideInformationMessageHandler();
			break;
		case WindowContext.PurchaseResult:
			Singleton<SingletonInAppManager>.Instance.GuiPurchasing = false;
			break;
		case WindowContext.RestoringPurchases:
			Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.Purchasing);
			break;
		default:
			break;
		}
	}
}
