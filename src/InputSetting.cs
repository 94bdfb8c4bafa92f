/*
 * Base for on/off settings: a press runs the subclass's SettingChange, which can call SetImage to
 * show the matching sprite.
 */
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using UnityEngine;

public abstract class InputSetting : GUIInput {

	public Image settingImage;
	public Sprite onImage;
	public Sprite offImage;

	public override void Action() {
		SettingChange ();
	}

	public abstract void SettingChange ();

	public void SetImage (bool active) {
		if (active)
			settingImage.sprite = onImage;
		else
			settingImage.sprite = offImage;
	}
}
