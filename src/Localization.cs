using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The strings of the current language. A language file is a flat JSON object of key to text, for
/// example {"OK":"OK","DRAW":"DRAW"}; a key missing from it is shown as the key itself.
/// </summary>
public static class Localization
{
	public static string language;

	private static Dictionary<string, string> strings = new Dictionary<string, string>();

	public static void Load(string language, string text)
	{
		Localization.language = language;
		strings = JsonMapper.ToObject<Dictionary<string, string>>(text);
	}

	public static string Get(string key)
	{
		string value;
		return strings.TryGetValue(key, out value) ? value : key;
	}

	/// <summary>
	/// Localized art lives under Localized/<language>/<key>, for example
	/// Localized/English/Match.Goal.
	/// </summary>
	public static Texture2D LoadLocalizedImage(string key)
	{
		return Resources.Load<Texture2D>("Localized/" + language + "/" + key);
	}
}
