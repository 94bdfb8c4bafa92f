/*
 * Shows the message and gold label, and loads the cup logo from Resources using the path in
 * parameter 2; UnlockCompetitionLogic parses parameters 1 and 3 itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockCompetitionViewConfigurator : WindowViewConfigurator {
	[SerializeField] private Text MessageText;
	[SerializeField] private Text GoldLabelButton;
	[SerializeField] private Image CupLogo;

	protected override void DynamicConfigure(WindowViewConfiguration configuration) {
		MessageText.text = configuration.parameters[0] as string;
		GoldLabelButton.text = configuration.parameters[1] as string;
		// Resources.Load returns null for an unknown path, which leaves the image without a
		// sprite.
		CupLogo.sprite = Resources.Load<Sprite>(configuration.parameters[2] as string);
	}
}
