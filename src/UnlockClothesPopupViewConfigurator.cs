using UnityEngine.UI;

public class UnlockClothesPopupViewConfigurator : WindowViewConfigurator {
	public Text text;
	public Text price;
	public int Clothes;

	protected override void DynamicConfigure(WindowViewConfiguration configuration) {
		text.text = configuration.parameters[0] as string;
		price.text = configuration.parameters[1] as string;
		// Unboxing cast: the third parameter must be a boxed int or this throws.
		Clothes = (int) configuration.parameters[2];
	}
}
