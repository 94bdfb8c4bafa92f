/*
 * Declares a record of settings: ServerDataSave extends DataContainer and marks each public field
 * with a Data attribute whose first argument is a key string and whose third argument is a literal
 * of the field's own type. The class has no methods, so reading, writing and filling these fields
 * is left to DataContainer and the attribute handling in ElmeNex.Core.Data. DataClass tags the
 * whole record with its own identifier string, apart from the per-field keys.
 */
using System;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

[DataClass("HSSDS")]
public class ServerDataSave : DataContainer
{

	/// <summary>
	/// The keys in this first group differ from their field names only in the case of the first
	/// letter, so a field's C# name is not its key, and renaming a field leaves its key as written.
	/// </summary>
	[Data("VersionNumber", 0u, 0, false, null, false, false, "")]
	public int versionNumber;

	[Data("LaunchIntersitial", 0u, 1, false, null, false, false, "")]
	public int launchIntersitial;

	[Data("ImproveYourSkillsMessage", 0u, 3, false, null, false, false, "")]
	public int improveYourSkillsMessage;

	/// <summary>
	/// Link fields hold the whole link or app-scheme text as one string; nothing in this class
	/// parses or checks it.
	/// </summary>
	[Data("FacebookAndroidLikeApp", 0u, "fb://facewebmodal/f?href=https://www.facebook.com/examplegamepage", false, null, false, false, "")]
	public string facebookAndroidLikeApp;

	[Data("FacebookLikeApp", 0u, "fb://profile/100000000000001", false, null, false, false, "")]
	public string facebookLikeApp;

	[Data("FacebookLikeURL", 0u, "https://www.facebook.com/examplegamepage", false, null, false, false, "")]
	public string facebookLikeURL;

	[Data("TwitterLikeApp", 0u, "fb://profile/100000000000002", false, null, false, false, "")]
	public string twitterLikeApp;

	[Data("TwitterLikeURL", 0u, "https://www.facebook.com/exampleotherpage", false, null, false, false, "")]
	public string twitterLikeURL;

	[Data("AppStoreURL", 0u, "https://itunes.apple.com/app/id000000001", false, null, false, false, "")]
	public string appStoreURL;

    /// <summary>
    /// From here to the end, each key string is exactly the same as its field name, case included.
    /// </summary>
    [Data("appStoreRateURL", 0u, "itms-apps://itunes.apple.com/app/id000000001", false, null, false, false, "")]
    public string appStoreRateURL;
	
	[Data("googlePlayStoreURL", 0u, "https://play.google.com/store/apps/details?id=com.example.game", false, null, false, false, "")]
	public string googlePlayStoreURL;
    
    [Data("googlePlayStoreRateURL", 0u, "https://play.google.com/store/apps/details?id=com.example.game", false, null, false, false, "")]
	public string googlePlayStoreRateURL;

	[Data("amazonAppStoreURL", 0u, "http://www.amazon.com/dp/B000000000", false, null, false, false, "")]
	public string amazonAppStoreURL;

	/// <summary>
	/// The bool entries carry true or false literals, and the int entries carry whole-number
	/// literals, matching each field's declared type.
	/// </summary>
	[Data("scheduleLocalAlerts", 0u, true, false, null, false, false, "")]
	public bool scheduleLocalAlerts;
	
	[Data("shouldAvoidAdsToPayingUsers", 0u, true, false, null, false, false, "")]
	public bool shouldAvoidAdsToPayingUsers;

	[Data("videosPerDay", 0u, 5, false, null, false, false, "")]
	public int videosPerDay;

	[Data("testModePushed", 0u, "", false, null, false, false, "")]
	public string testModePushed;

	[Data("feedbackFormURL", 0u, "https://forms.example/feedback", false, null, false, false, "")]
	public string feedbackFormURL;

	/// <summary>
	/// Each of these two version integers is followed by a link field, localizationFilesURL and
	/// userSkillsURL.
	/// </summary>
	[Data("localizationVersion", 0u, 0, false, null, false, false, "")]
	public int localizationVersion;

	[Data("localizationFilesURL", 0u, "http://cdn.example/v2/com.example.game//Languages/", false, null, false, false, "")]
	public string localizationFilesURL;

	[Data("userSkillsFileVersion", 0u, 0, false, null, false, false, "")]
	public int userSkillsFileVersion;

	[Data("userSkillsURL", 0u, "http://cdn.example/v2/com.example.game//UserSkills.json", false, null, false, false, "")]
	public string userSkillsURL;
	
	[Data("skillsPricesURL", 0u, "http://cdn.example/v2/com.example.game//SkillsV3.json", false, null, false, false, "")]
	public string skillsPricesURL;
	
	[Data("aiValuesURL", 0u, "http://cdn.example/v2/com.example.game//AIValuesV3.json", false, null, false, false, "")]
	public string aiValuesURL;

	/// <summary>
	/// This is the only float entry, and its literal is written as 1f so that its type matches the
	/// float field.
	/// </summary>
	[Data("intersitalDelayShow", 0u, 1f, false, null, false, false, "")]
	public float intersitalDelayShow;

	[Data("atlasQualityDinamicChange", 0u, true, false, null, false, false, "")]
	public bool atlasQualityDinamicChange;

	/// <summary>
	/// The pixel cut is held as an int whose attribute literal is 800.
	/// </summary>
	[Data("atlasQualityResolutionCutInPixels", 0u, 800, false, null, false, false, "")]
	public int atlasQualityResolutionCutInPixels;
	
	[Data("BRIBERIXAdvertisementVersion", 0u, 0, false, null, false, false, "")]
	public int BRIBERIXAdvertisementVersion;

	[Data("BRIBERIXAdvertisementAndroid", 0u, "https://play.google.com/store/apps/details?id=com.example.partnerpuzzle&hl=es", false, null, false, false, "")]
	public string BRIBERIXAdvertisementAndroid;

	[Data("BRIBERIXAdvertisementIOS", 0u, "https://itunes.apple.com/es/app/partner-puzzle/id000000002?mt=8", false, null, false, false, "")]
	public string BRIBERIXAdvertisementIOS;

    [Data("BRIBERIXAdvertisingAnalyticsKey", 0u, "Puzzle", false, null, false, false, "")]
    public string BRIBERIXAdvertisingAnalyticsKey;

    /// <summary>
    /// These three fields use System.Boolean, which is the same type as bool; this spelling is why
    /// the file has using System.
    /// </summary>
    [Data("SecondKitAnd2PowerUpsGiftEnabled", 0u, false, false, null, false, false, "")]
    public Boolean SecondKitAnd2PowerUpsGiftEnabled;

    [Data("HelpshiftEnablediOS", 0u, false, false, null, false, false, "")]
    public Boolean HelpshiftEnablediOS;

    [Data("HelpshiftEnabledAndroid", 0u, false, false, null, false, false, "")]
    public Boolean HelpshiftEnabledAndroid;

    [Data("VideoRequestTimeout", 0u, 10, false, null, false, false, "")]
    public int VideoRequestTimeout;

    /// <summary>
    /// iOS and Android settings are kept as separate paired fields, so each platform's value can be
    /// set on its own.
    /// </summary>
    [Data("SplashInterstitialEnabledIOS", 0u, true, false, null, false, false, "")]
    public bool SplashInterstitialEnabledIOS;

    [Data("SplashInterstitialEnabledAndroid", 0u, true, false, null, false, false, "")]
    public bool SplashInterstitialEnabledAndroid;
}
