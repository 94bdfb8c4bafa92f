/*
 * Declares the game's enumerations for input, competition phases, windows and popups, animation
 * contexts, sound interruption, purchases, currencies and connectivity. Where a member has no
 * explicit number, it takes the previous value plus one, starting at zero. Inserting or reordering
 * such members therefore changes their integers. WindowId, WindowType and GUIAnimationContext
 * carry the Serializable attribute. Explicit values, as in WindowId, keep each name tied to the
 * same integer even if entries move.
 */
using UnityEngine;
using System;

//HEAD SOCCER

public enum InputType {
	GUI = 0,
	Axis = 1,
}
/// <summary>
/// Values rise from 0 to 5 in the order the rounds are listed, so a numeric comparison follows that
/// listed order.
/// </summary>
public enum Phase{
	GroupStage =0,
	RoundOf16 =1,		// 16 equipos
	QuarterFinal =2,	// 8 equipos
	SemiFinal = 3,	// 4 equipos
	Final =4,
	Ended =5,
}
public enum InputAction {
	Left = 0,
	Right = 1,
	Kick = 2,
	Jump = 3,
	PowerUp = 4,
	Pause = 5,
}
public enum InputManagerLockContext {
	WindowManagerAnimating = 0,
	Purchasing = 1,
}
/// <summary>
/// No explicit values, so NotLoaded is 0 and a default-initialized field of this type reads
/// NotLoaded.
/// </summary>
public enum SingletonVideoAdsState{
	NotLoaded,
	CancelledByUser,
	Error,
	ReachedLimitsPerDay,
	Watched,
	Requested
}

/// <summary>
/// None is 0, so an unset zone defaults to None.
/// </summary>
public enum VideoRequestZone{
	None,
	Skills,
	Shop,
	DailyReward,
	Match,
	Score
}

/// <summary>
/// None comes first, so a default WindowContext is None and the following members count up from 1.
/// </summary>
public enum WindowContext{
	None,
	DailyReward,
	ContinueLeague,
	ContinueTournament,
	BRIBERIXAdvertisement,
	SuggestGemsPurchase,
	UnlockSecondClothes,
	UnlockThirdClothes,
	FirstTimeEditor,
	ShopFull,
	ShopGoldOnly,
	ThanksForBuy,
	VideoRewardShop,
	VideoRewardSkills,
	EditorTeamMatch,
	EditorPlayer,
	TeamChallenge, 
	UpgradeSkills,
	InfoPopup,
	ExchangeMoney,
	UnlockCompetitionLeague,
	UnlockCompetitionTournament,
	LevelUp,
	RequestingVideoPopup,
	RequestingVideoTimeout,
	RetryMatchVideo,
	RestoringPurchases,
	RestoreFinished,
	PurchaseResult
}
	
public enum TypeLeague{
	Standard,
	Tournament
}

public enum WindowCategory{
	None,
	Specific,
	Connected,
	All
}
[Serializable]
public enum WindowId{
	/// <summary>
	/// Numbered contiguously from 0 to 45 with no gaps, so any integer in that range maps to
	/// exactly one member.
	/// </summary>
	None = 0,
	AdsLoader= 1,
	LoaderScene= 2,
	Splash = 3,
	Main = 4,
	SettingsGeneral = 5,
	SettingsLanguage = 6,
	MoreApps = 7,
	FriendlyTeamsSelection = 8,
	League = 9,
	Tournament = 10,
	Editor = 11,
	TeamAndPlayerSelection = 12,
	TeamChallenge = 13,
	MatchPlayers = 14,
	PlayerConfiguration = 15,
	MatchLoader = 16,
	ScoreMenu = 17,
	LeagueTable = 18,
	TournamentPreviousLeague = 19,
	TournamentTable = 20,
	Prize = 21,

	ChallengePopup= 22,
	DailyRewardPopup= 23,
	DefaultRewardPopup= 24,
	ExchangeMoneyPopup= 25,
	ImproveYourSkillsPopup= 26,
	LevelUpPopup= 27,
	NewOrContinuePopup= 28,
	PowerUpSelectionPopup= 29,
	PromotionRewardPopup= 30,
	RetryVideoPopup= 31,
	ShopPopup= 32,
	SkillsInfoPopup= 33, 
	TeamChallengeLostPopup= 34,
	UnlockClothesPopup= 35,
	UnlockCompetitionPopup= 36, 
	YesOrNoPopup=37,
	UpgradingSkillPopup= 38,
	InfoPopup = 39,
	MatchGUI=40,
	PausePopup= 41,
	RetryMatchVideoPopup= 42, 
	TeamChallengeResultPopup= 43,
	PrizeTeamChallenge= 44,
	ScoreMenuTeamChallenge = 45,
}
[Serializable]
public enum WindowType{
	Navigation,
	Popup
}

[Serializable]
public enum GUIAnimationContext{
	/// <summary>
	/// None is 6, not 0, so a default-initialized value of this type is Entry, not None.
	/// </summary>
	Entry = 0,
	Loop = 1,
	Exit = 2,
	EntryReturning = 3,
	ExitReturning  = 4,
	Alert = 5,
	None = 6, 
}

public enum CompetitionType{
	League,
	Cup
}

public enum SoundInterruptType{		// lo que pasa cuando pides que este sonido suene mientras otro ya está sonando
	DontCare,							// se interrumpe ese clip, aunque sea de otra fuente
	Interrupt,							// se escucha antes de terminar								
	DontInterrupt,						// no se escucha, si hay otro sonando, se escucha después clips del mismo tipo
	DontInterruptButInterruptOthers	// clips del mismo tipo interrumpen
}

public enum IAPType{
	None,
	/// <summary>
	/// None is 0, so Gems1 to Gems5 are 1 to 5, NoAds is 6, DoubleCoin is 7, and Coins1 to Coins5
	/// are 8 to 12.
	/// </summary>
	Gems1, Gems2, Gems3,Gems4, Gems5,
	NoAds, DoubleCoin,
	Coins1, Coins2, Coins3, Coins4, Coins5,
}

public enum Currency{
	Gold,
	Money
}

public enum CurrencyAction{
	Add,
	Substract
}

public enum TournamentType{
	Simple,
	Medium,
	Complete
}

/// <summary>
/// Offline is 0, so a default-initialized status reads Offline, not Checking.
/// </summary>
public enum InternetStatus{
	Offline,
	Online,
	Checking
}
