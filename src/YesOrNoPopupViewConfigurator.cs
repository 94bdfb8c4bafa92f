/*
 * Fills the title, the message and the two button labels from parameters 0 to 3; YesOrNoPopupLogic
 * reads the context from the same configuration.
 */
using DebugTools;
using UnityEngine.UI;

public class YesOrNoPopupViewConfigurator : WindowViewConfigurator {

	public Text title;
	public Text message;
	public Text yes;
	public Text no;

	protected override void DynamicConfigure(WindowViewConfiguration configuration) {
        this.title.text = configuration.parameters[0] as string;
        this.message.text = configuration.parameters[1] as string;
		this.yes.text = configuration.parameters[2] as string;
		this.no.text = configuration.parameters[3] as string;
	}
}
