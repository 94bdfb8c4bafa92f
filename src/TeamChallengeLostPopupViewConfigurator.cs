/*
 * Copies the lost-challenge popup texts from configuration parameters 0 to 3 and shows parameter
 * 4, the retry gem price, as the purchase button label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamChallengeLostPopupViewConfigurator : WindowViewConfigurator
{
	#region Unity Inspector Fields
	[SerializeField] private Text stepText;
	[SerializeField] private Text titleText;
	[SerializeField] private Text descriptionText;
	[SerializeField] private Text exitButtonText;
	[SerializeField] private Text purchaseButtonText;
	#endregion
	#region Public Methods

	protected override void DynamicConfigure(WindowViewConfiguration configuration)
	{
		this.stepText.text = configuration.parameters[0] as string;
		this.titleText.text = configuration.parameters[1] as string;
		this.descriptionText.text = configuration.parameters[2] as string;
		this.exitButtonText.text = configuration.parameters[3] as string;
		// Parameter 4 must be a boxed int; a non-string in parameters 0 to 3 becomes null through
		// the as cast.
		this.purchaseButtonText.text = ((int) configuration.parameters[4]).ToString();
	}
	#endregion
}
