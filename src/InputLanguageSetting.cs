/*
 * Switches the app language: stores it on the user, copies its json file to persistent storage if
 * missing, loads it into Localization, logs the change and goes back.
 */
using ElmeNex.Core.Utils;

public class InputLanguageSetting : GUIInput {

	public string language;

	public override void Action() {
		Singleton<Blackboard>.Instance.user.Language = language;
		if (!FileUtils.Exists(language, "json")) FileUtils.CopyToPersistentDataPath(language, "json");
		Localization.Load(language, FileUtils.Load (language, "json", false));

		Singleton<SingletonAnalyticsManager>.Instance.DesignLanguageSettingChanged (language);

		Singleton<WindowManager>.Instance.Back ();
	}
}
