/*
 * Shows the level number and reward text from parameters 0 and 1. It picks a localized rank title
 * for levels 1 to 9, falling back to Newbie, and loads the cup emblem sprite from Resources by
 * level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopupViewConfigurator : WindowViewConfigurator
{
	public Text numericLevel;
	public Text textLevel;
	public Image emblem;
	public Text reward;
	public GameObject facebookButton;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		numericLevel.text = configuration.parameters[0] as string;
		reward.text = configuration.parameters[1] as string;

		// Parameter 0 must parse as an integer, otherwise int.Parse throws before the title and
		// emblem are set.
		switch (int.Parse (numericLevel.text)) {
		case 1:
			textLevel.text = Localization.Get("Newbie");
			break;
		case 2:
			textLevel.text = Localization.Get("Amateur");
			break;
		case 3:
			textLevel.text = Localization.Get("Rookie");
			break;
		case 4:
			textLevel.text = Localization.Get("Professional");
			break;
		case 5:
			textLevel.text = Localization.Get("Master");
			break;
		case 6:
			textLevel.text = Localization.Get("Champion");
			break;
		case 7:
			textLevel.text = Localization.Get("All-Star");
			break;
		case 8:
			textLevel.text = Localization.Get("Legend");
			break;
		case 9:
			textLevel.text = Localization.Get("World");
			break;
		default :
			textLevel.text = Localization.Get("Newbie");
			break;
		}
		// Example: level 4 loads "Cups/Copa_4". A level outside 1 to 9 still builds a path with
		// its own number, even though its title falls back to Newbie.
		string spriteEmblem = "Cups/Copa_"+ int.Parse (numericLevel.text);		
		emblem.sprite = (Sprite)Resources.Load (spriteEmblem, typeof(Sprite));
	}

	public void DisableFacebookButton()
	{
		facebookButton.SetActive(false);
	}
}
