/*
 * Sets up the info popup for its context. The waiting contexts show the spinner without a button:
 * a video request uses the server's timeout, and restoring purchases uses 30. The timeout and
 * finished contexts show the button without a spinner. The default context also sets the button
 * label from parameter 1.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using ElmeNex.Core.Utils;

public class InfoPopupViewConfigurator : WindowViewConfigurator
{
	public GameObject buttonGameObject;
	public Text description;
	public Text button;
	public SpinnerController spinner;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		switch(configuration.Context){
		case WindowContext.RequestingVideoPopup:
			buttonGameObject.SetActive(false);
			spinner.gameObject.SetActive(true);
			description.text = configuration.parameters[0] as string;
			// InfoPopup.WindowShown calls StartSpinner again for this same context.
			StartSpinner();
			break;
		case WindowContext.RequestingVideoTimeout:
			buttonGameObject.SetActive(true);
			// The spinner animator is stopped before its object is hidden.
			spinner.animator.Stop();
			spinner.gameObject.SetActive(false);
			description.text = configuration.parameters[0] as string;
			break;
		case WindowContext.RestoringPurchases:
			buttonGameObject.SetActive(false);
			spinner.gameObject.SetActive(true);
			description.text = configuration.parameters[0] as string;
			spinner.StartSpinner(30);
			break;
		case WindowContext.RestoreFinished:
			buttonGameObject.SetActive(true);
			spinner.animator.Stop();
			spinner.gameObject.SetActive(false);
			description.text = configuration.parameters[0] as string;
			break;
		default:
			buttonGameObject.SetActive(true);
			spinner.gameObject.SetActive(false);
			description.text = configuration.parameters[0] as string;
			// Only the default context writes the button label; the other contexts keep whatever
			// text the button already had.
			button.text = configuration.parameters[1] as string;
			break;
		}
	}

	public void StartSpinner()
	{
		// The duration comes from the server configuration held on the Blackboard.
		spinner.StartSpinner(Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);//start animation
	}

	public void SpinnerDidFinish()
	{
		//When spinner timeout is reached

	}
}
