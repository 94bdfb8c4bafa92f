/*
 * Sets the popup's single label from the first parameter, or to null if that is not a string.
 */
using DebugTools;
using UnityEngine.UI;

public class UpgradingSkillViewConfigurator : WindowViewConfigurator {
	public Text text;

	protected override void DynamicConfigure(WindowViewConfiguration configuration) {
		text.text = configuration.parameters[0] as string;
	}
}
