/*
 * Fills the general reward popup from parameters 0 to 4: title, message, amount, image and click
 * sound. DefaultRewardPopupLogic reads the same parameter layout.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using AssemblyCSharp;
using eAdvert;

public class DefaultRewardPopupViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private Text Title;
	[SerializeField]
	private Text Message;
	[SerializeField]
	private Text Amount;
	[SerializeField]
	private Image RewardImage;
	[SerializeField]
	private InputUnityAction action;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		Title.text = configuration.parameters[0] as string;
		Message.text = configuration.parameters[1] as string;
		// The amount is shown with a leading plus sign; for example "50" displays as "+50".
		Amount.text = "+" + configuration.parameters[2];
		// Parameters 3 and 4 are Resources paths, and a path with no matching asset loads null.
		RewardImage.sprite = Resources.Load<Sprite>(configuration.parameters[3] as string);

		action.clickAudio = Resources.Load<AudioClip>(configuration.parameters[4] as string);
	}
}
