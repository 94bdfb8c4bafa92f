/*
 * Fills the popup's four labels from the configuration parameters in this order: step, title,
 * description, button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamChallengeResultPopupViewConfigurator : WindowViewConfigurator {
	[SerializeField] private Text stepText;
	[SerializeField] private Text titleText;
	[SerializeField] private Text descriptionText;
	[SerializeField] private Text buttonText;

	protected override void DynamicConfigure(WindowViewConfiguration configuration) {
		// Each parameter is cast with as, so a non-string entry sets the text to null; fewer than
		// four parameters throws.
		this.stepText.text = configuration.parameters[0] as string;
		this.titleText.text = configuration.parameters[1] as string;
		this.descriptionText.text = configuration.parameters[2] as string;
		this.buttonText.text = configuration.parameters[3] as string;
	}
}
