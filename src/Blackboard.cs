/*
 * Holds shared menu and match state as a persistent singleton and drives app startup. OnNew takes
 * config, user and slot from GameApp and starts InitOurStuff, which fetches server data through
 * LoadServerFile (possibly refreshing language, skill and AI files), runs ConfigureApp, loads
 * music, starts ads and Facebook, then shows the splash window and loads "Menu Scene". Internet
 * events subscribed in Awake run the daily reward check and the language download that
 * LoadServerFile can flag. Many members read or write the current slot, so OnNew must have run
 * before them; the team index setters raise change events for listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DebugTools;
using DG.Tweening;
using Facebook.Unity;
using ElmeNex.Core.App;
using ElmeNex.Core.UI.TransitionEffects;
using ElmeNex.Core.Utils;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using JsonFx.Json;
using LitJson;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Blackboard : PersistentSingleton<Blackboard>
{
	public bool deviceSupportsHighQuality = true;

	/// <summary>
	/// Set by LoadServerFile when the server's localization version differs; UpdateLanguageFiles
	/// only downloads while it is true and clears it before downloading.
	/// </summary>
	public bool MustDownloadLanguageFiles;

	public CompetitionManager competitionManager = new CompetitionManager();

	public bool selectingTeam = true;

	/// <summary>
	/// Reset to 0 by the IndexTeam setter whenever the team changes, so it always starts at the new
	/// team's first player.
	/// </summary>
	public int LeftPlayerIndex;

	/// <summary>
	/// Reset to 0 by the IndexOpponent setter on every opponent change.
	/// </summary>
	public int RightPlayerIndex;

	public int indexOpponent = 1;

	public int userPlayerSelectedID = 32;

	public int cpuPlayerSelectedID = 10;

	public string selectedStadiumName = string.Empty;

	public GameType gameType;

	public GameMode gameMode = GameMode.None;

	public Scene sceneToLoad = Scene.None;

	public bool buyingInApp;

	public bool buyingNoAds;

	public int indexTeam;

	public bool matchPlayed;

	public Sprite selectedStadiumSprite;

	public Dictionary<string, string> userPowerUpEntry;

	public string cpuPowerUpPrivateName;

	/// <summary>
	/// Unsigned, so ScoreDelta must cast the difference back to a signed value.
	/// </summary>
	public uint userScore;

	public uint cpuScore;

	public bool PowerUpUsedInMatch;

	public bool OnlyGoalsInRivalFieldInMatch;

	public bool SprintUsedInMatch;

	public PlayerControllerMenu playerMenu;

	public int challengeMatch1PlayerScore;

	public int challengeMatch1CpuScore;

	public int challengeMatch2PlayerScore;

	public int challengeMatch2CpuScore;

	public string iOSDeviceTokenForPushRegistration;

	/// <summary>
	/// Raised by WillSaveProgress and lowered by DidSaveProgress; SelectProperWindowMenuScene waits
	/// for it to drop before leaving for the score window.
	/// </summary>
	public bool savingInProgress;

	/// <summary>
	/// Base address that LoadServerFile downloads; a random query parameter is appended to it
	/// there.
	/// </summary>
	public string serverURL;

	/// <summary>
	/// Assigned in OnNew from the current user; coroutines that need it wait until it is non-null.
	/// </summary>
	public HeadSoccerSlot slot
	{
		get;
		private set;
	}

	public HeadSoccerUser user
	{
		get;
		private set;
	}

	public HeadSoccerConfig config
	{
		get;
		private set;
	}

	public int IndexTeam
	{
		get
		{
			return this.indexTeam;
		}
		// Setting the property, not the field, is what resets LeftPlayerIndex and notifies
		// OnTeamChanged subscribers; writing indexTeam directly skips both.
		set
		{
			this.indexTeam = value;
			this.LeftPlayerIndex = 0;
			if (this.OnTeamChanged != null)
			{
				this.OnTeamChanged();
			}
		}
	}

	public int IndexOpponent
	{
		get
		{
			return this.indexOpponent;
		}
		// Same contract as IndexTeam, for the opponent side with RightPlayerIndex and
		// OnTeamOpponentChanged.
		set
		{
			this.indexOpponent = value;
			this.RightPlayerIndex = 0;
			if (this.OnTeamOpponentChanged != null)
			{
				this.OnTeamOpponentChanged();
			}
		}
	}

	public event OnTeamChangedHandler OnTeamChanged;

	public event OnTeamChangedHandler OnTeamOpponentChanged;

	/// <summary>
	/// The window manager is initialised here, before anything navigates; the internet handlers
	/// added below are removed in both OnDisable and OnDestroy.
	/// </summary>
	private void Awake()
	{
		Debugger.LogInfo("Initializing Window Manager...", LogColor.White, LogStyle.None);
		Singleton<WindowManager>.Instance.Init(WindowId.AdsLoader, new MemoryManagement(WindowCategory.Specific, 0.2f), 3);
		Singleton<WindowManager>.Instance.OnPostUnloadDaemonCicleFinish += OnPostUnloadDaemonCicleFinish;
		Debugger.LogInfo("Initalized Window Manager...", LogColor.White, LogStyle.None);
		if (Singleton<GameApp>.IsInstanceValid)
		{
			Singleton<GameApp>.Instance.OnHackerEvent.AddListener(OnHacked);
		}
		Singleton<InternetManager>.Instance.InternetOrSystemTimeFetched += InternetOrSystemTimeFetched;
		Singleton<InternetManager>.Instance.InternetOnline += InternetOnline;
	}

	public void WillSaveProgress()
	{
		savingInProgress = true;
	}

	/// <summary>
	/// The flag is cleared whether or not the save succeeded, so a failed save never blocks the
	/// menu scene.
	/// </summary>
	public void DidSaveProgress(bool sucess)
	{
		savingInProgress = false;
	}

	private void OnPostUnloadDaemonCicleFinish()
	{
		if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId != WindowId.PlayerConfiguration)
		{
			if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId != WindowId.ScoreMenu)
			{
				WindowId windowId = Singleton<WindowManager>.Instance.CurrentWindow.WindowId;
				if (windowId == WindowId.ScoreMenuTeamChallenge)
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// GameApp must already have its config and a current user with a slot; the slot assignment is
	/// what lets InitOurStuff pass its first wait.
	/// </summary>
	public void OnNew()
	{
		config = (Singleton<GameApp>.Instance.AppConfig as HeadSoccerConfig);
		user = (Singleton<GameApp>.Instance.UserMgr.GetCurrentUser as HeadSoccerUser);
		slot = user.GetCurrentSlot<HeadSoccerSlot>();
		StartCoroutine(InitOurStuff());
	}

	private void OnHacked()
	{
		Singleton<SingletonAnalyticsManager>.Instance.DesignHacker("MemoryHack");
	}

	private void OnDisable()
	{
		// The IsInstanceValid guard avoids touching an InternetManager that was destroyed first
		// during teardown.
		if (Singleton<InternetManager>.IsInstanceValid)
		{
			Singleton<InternetManager>.Instance.InternetOrSystemTimeFetched -= InternetOrSystemTimeFetched;
			Singleton<InternetManager>.Instance.InternetOnline -= InternetOnline;
		}
	}

	protected override void OnDestroy()
	{
		if (Singleton<InternetManager>.IsInstanceValid)
		{
			Singleton<InternetManager>.Instance.InternetOrSystemTimeFetched -= InternetOrSystemTimeFetched;
			Singleton<InternetManager>.Instance.InternetOnline -= InternetOnline;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Steps the index with wraparound: with 5 teams, next from index 4 gives (4+1)%5 = 0 and
	/// previous from 0 gives (0+5-1)%5 = 4. Adding Length before subtracting keeps the operand
	/// non-negative, so % never returns a negative index.
	/// </summary>
	public void SelectNextValidTeam(bool opponent, bool next)
	{
		if (opponent)
		{
			if (next)
			{
				IndexOpponent = (IndexOpponent + 1) % Constants.teams.Length;
			}
			else
			{
				IndexOpponent = (IndexOpponent + Constants.teams.Length - 1) % Constants.teams.Length;
			}
		}
		else if (next)
		{
			IndexTeam = (IndexTeam + 1) % Constants.teams.Length;
		}
		else
		{
			IndexTeam = (IndexTeam + Constants.teams.Length - 1) % Constants.teams.Length;
		}
		CheckForValidTeam(opponent, next);
	}

	public void CheckForValidTeam(bool opponent, bool next)
	{
		// Recursion continues until a valid team is found. SelectNextValidTeam wraps the index
		// around Constants.teams, and with no valid team at all this recurses without end.
		Team team = (!opponent) ? Constants.teams[IndexTeam] : Constants.teams[IndexOpponent];
		if (!team.IsValid)
		{
			Debugger.LogDebug("Team: " + team.Name + " not valid. Selecting new one.", LogColor.White, LogStyle.None);
			SelectNextValidTeam(opponent, next);
		}
	}

	/// <summary>
	/// Reacts to scene build indices: 1 opens the loader window, 2 routes to the right score window
	/// after any save finishes, and 3 opens the match GUI and asks GameManager for its window
	/// configuration.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (level == 1)
		{
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.LoaderScene, null);
		}
		if (level == 2)
		{
			StartCoroutine(SelectProperWindowMenuScene());
		}
		if (level == 3)
		{
			Debugger.LogWarning(Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString(), LogColor.White, LogStyle.None);
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchGUI, null);
			Singleton<GameManager>.Instance.GetWindowViewConfigurator();
		}
	}

	private IEnumerator SelectProperWindowMenuScene()
	{
		// Waiting here lets a save started at match end finish before the score window opens;
		// GameMode.None matches no case, so nothing is opened.
		yield return new WaitUntil(() => !savingInProgress);
		switch (gameMode)
		{
		case GameMode.Friendly:
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu, null);
			break;
		case GameMode.Survival:
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu, null);
			break;
		case GameMode.League:
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu, null);
			break;
		case GameMode.Tournament:
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu, null);
			break;
		case GameMode.TeamChallenge:
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenuTeamChallenge, null);
			break;
		}
	}

	/// <summary>
	/// Keeps the current team if any valid entry shares its ID; otherwise picks a random valid team
	/// and stores its position in the full Constants.teams array, going through the IndexTeam
	/// setter so listeners are told.
	/// </summary>
	public void ChangeTeamNotInCurrentSeasson()
	{
		Team team = (from p in Constants.teams
		where p.ID == Constants.teams[IndexTeam].ID && p.IsValid
		select p).FirstOrDefault();
		if (team == null)
		{
			// Random.Range with int bounds excludes the upper bound, so any of the n valid teams
			// can be drawn; its index in the full teams list is stored.
			List<Team> validTeams = (from p in Constants.teams
			where p.IsValid
			select p).ToList();
			IndexTeam = Array.IndexOf(Constants.teams, validTeams[UnityEngine.Random.Range(0, validTeams.Count)]);
		}
	}

	/// <summary>
	/// Marks saving as in progress before asking GameApp to save, so code waiting on
	/// savingInProgress sees it straight away.
	/// </summary>
	public void Save()
	{
		WillSaveProgress();
		GameApp.Instance.RequestSaveGame();
	}

	public void NewGame()
	{
		GameApp.Instance.RequestNewGame();
	}

	/// <summary>
	/// Builds the custom player from the editor's static selections, one-letter skin code (unknown
	/// colours get the same code as White), and part names with their resource folder prefix
	/// removed. The id is the team id followed by Constants.CustomPlayerID. LoadPlayersInfo then
	/// puts it into the team roster before the slot is saved.
	/// </summary>
	public void SaveEditorPlayer()
	{
		PlayerObject playerObject = new PlayerObject();
		playerObject.TeamId = slot.CustomPlayer.TeamId;
		playerObject.Number = Constants.CustomPlayerID;
		playerObject.NickName = slot.EditorPlayerName;
		playerObject.PlayerId = playerObject.TeamId + playerObject.Number.ToString();
		switch (PlayerEditorFather.skinColorSelected)
		{
		case PlayerEditorFather.SkinColor.White:
			playerObject.SkinColor = "B";
			break;
		case PlayerEditorFather.SkinColor.Red:
			playerObject.SkinColor = "R";
			break;
		case PlayerEditorFather.SkinColor.Brown:
			playerObject.SkinColor = "M";
			break;
		case PlayerEditorFather.SkinColor.Black:
			playerObject.SkinColor = "N";
			break;
		default:
			playerObject.SkinColor = "B";
			break;
		}
		playerObject.Head = PlayerEditorFather.headSelected.Replace("Tex/BodyParts/Heads/", string.Empty);
		playerObject.Hair = PlayerEditorFather.hairSelected.Replace("Tex/BodyParts/Hairs/", string.Empty);
		playerObject.Nose = PlayerEditorFather.noseSelected.Replace("Tex/BodyParts/Noses/", string.Empty);
		playerObject.Eyes = PlayerEditorFather.eyesSelected.Replace("Tex/BodyParts/Eyes/", string.Empty);
		playerObject.Mouth = PlayerEditorFather.mouthSelected.Replace("Tex/BodyParts/Mouths/", string.Empty);
		playerObject.Beard = PlayerEditorFather.beardSelected.Replace("Tex/BodyParts/Beards/", string.Empty);
		playerObject.Custom = false;
		slot.CustomPlayer = playerObject;
		LoadPlayersInfo();
		Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("SaveEditorPlayer");
		Save();
	}

	/// <summary>
	/// Only alpha changes; the RGB of each renderer's current material colour is kept. A null array
	/// is ignored, but every element must have a Renderer.
	/// </summary>
	public void SetBatchSpritesAlpha(SpriteRenderer[] sprites, float alpha)
	{
		if (sprites != null)
		{
			for (int i = 0; i < sprites.Length; i++)
			{
				Color color = sprites[i].GetComponent<Renderer>().material.color;
				sprites[i].GetComponent<Renderer>().material.color = new Color(color.r, color.g, color.b, alpha);
			}
		}
	}

	/// <summary>
	/// Advances the reward index and wraps it: with 7 rewards, index 6 becomes 7 and then 0. After
	/// ResetDailyRewardCounter sets -1, this yields 0, the first reward.
	/// </summary>
	public void ShowDailyReward()
	{
		slot.LastDailyRewardAchieved++;
		if (slot.LastDailyRewardAchieved >= Constants.dailyRewardList.Count)
		{
			slot.LastDailyRewardAchieved = 0;
		}
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.DailyRewardPopup, new WindowViewConfiguration(WindowContext.DailyReward, new List<object>
		{
			slot.LastDailyRewardAchieved
		}));
	}

	/// <summary>
	/// Asks for the current date; the fetched time is handled by InternetOrSystemTimeFetched, which
	/// Awake subscribed.
	/// </summary>
	public void InternetOnline()
	{
		Singleton<InternetManager>.Instance.GetNistOrSystemDateAsync();
	}

	/// <summary>
	/// The reward popup is decided before the language coroutine starts; the coroutine ends at once
	/// unless MustDownloadLanguageFiles is set.
	/// </summary>
	private void InternetOrSystemTimeFetched(DateTime timeFetched)
	{
		if (ManageDailyReward(timeFetched))
		{
			ShowDailyReward();
		}
		StartCoroutine(UpdateLanguageFiles());
	}

	/// <summary>
	/// Only acts in "Menu Scene". Formatting and reparsing as dd-MM-yyyy drops the time of day, so
	/// the difference is in whole days. One day since the last reward advances the streak and
	/// records today. A longer gap resets the counter to -1, so the next reward shown is index 0.
	/// The same day returns false and shows nothing. LastDailyRewardDateString must be in that
	/// exact format or ParseExact throws.
	/// </summary>
	public bool ManageDailyReward(DateTime now)
	{
		if (SceneManager.GetActiveScene().name == "Menu Scene")
		{
			string today = now.ToString("dd-MM-yyyy");
			DateTime todayDate = DateTime.ParseExact(today, "dd-MM-yyyy", CultureInfo.InvariantCulture);
			slot.NowDateCache = today;
			DateTime lastRewardDate = DateTime.ParseExact(slot.LastDailyRewardDateString, "dd-MM-yyyy", CultureInfo.InvariantCulture);
			// Math.Abs makes the gap non-negative, so a date earlier than the stored one counts
			// the same as a later one.
			int days = Math.Abs(Mathf.FloorToInt((float)todayDate.Subtract(lastRewardDate).TotalDays));
			if (days == 1 || days == -1)
			{
				slot.LastDailyRewardDateString = today;
				return true;
			}
			if (days > 1 || days < 0)
			{
				ResetDailyRewardCounter(today);
				return true;
			}
		}
		return false;
	}

	private void ResetDailyRewardCounter(string now)
	{
		// -1 rather than 0 because ShowDailyReward increments before showing.
		slot.LastDailyRewardAchieved = -1;
		slot.LastDailyRewardDateString = now;
	}

	public void FinalScores(uint user, uint cpu)
	{
		userScore = user;
		cpuScore = cpu;
	}

	/// <summary>
	/// Subtraction wraps in unsigned arithmetic and the cast reinterprets it in the default
	/// unchecked context, e.g. user 2, cpu 3 gives 4294967295, then -1.
	/// </summary>
	public int ScoreDelta()
	{
		return (int)(userScore - cpuScore);
	}

	public void SetGameType(GameType type)
	{
		gameType = type;
	}

	/// <summary>
	/// The level-up check runs before the level is clamped to at least 1, so the clamp alone never
	/// triggers the popup. The clamp saves straight away.
	/// </summary>
	public void UpdatePlayerInformation()
	{
		bool leveledUp = false;
		if (slot.UserLevel > slot.LastLevel)
		{
			leveledUp = true;
		}
		if (slot.UserLevel < 1)
		{
			slot.UserLevel = 1;
			Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("UpdatePlayerInformation-MenuManager");
			Save();
		}
		if (leveledUp)
		{
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.LevelUpPopup, new WindowViewConfiguration(WindowContext.LevelUp, new List<object>
			{
				Singleton<Blackboard>.Instance.slot.UserLevel.ToString(),
				"5"
			}));
		}
	}

	public enum GameType
	{
		Offline,
		Online
	}

	public enum Scene
	{
		Menu,
		Game,
		PreGame,
		None
	}

	/// <summary>
	/// Values follow declaration order, so TeamChallenge comes after None.
	/// </summary>
	public enum GameMode
	{
		Friendly,
		Survival,
		League,
		Tournament,
		None,
		TeamChallenge
	}

	/// <summary>
	/// UpdateLanguageFiles and UpdateLanguageFile write 0 and 1 to the slot state, matching the
	/// first two members by position.
	/// </summary>
	public enum BRIBERIXAdvertisementStates
	{
		UpdatingStrings,
		ReadyToShow,
		Shown
	}

	public delegate void OnTeamChangedHandler();

    /// <summary>
    /// A language file already in storage wins and the user's setting is kept. Otherwise the
    /// language becomes English, or the system language if it appears in Constants.knownLanguages,
    /// and its bundled file is copied to storage if missing before loading.
    /// </summary>
    public void HandleLanguages()
    {
        string systemLanguage = GetSystemLanguage();

        Debugger.LogDebug("Application System Language is:  " + systemLanguage, LogColor.White, LogStyle.None);
        if (FileUtils.Exists(Instance.user.Language, "json"))
        {
            Localization.Load(Instance.user.Language, FileUtils.Load(Instance.user.Language, "json", false));
            return;
        }
        Instance.user.Language = "English";
        for (int i = 0; i < Constants.knownLanguages.Length; i++)
        {
            if (Constants.knownLanguages[i] == systemLanguage)
            {
                Instance.user.Language = systemLanguage;
                break;
            }
        }
        if (!FileUtils.Exists(Instance.user.Language, "json")) FileUtils.CopyToPersistentDataPath(Instance.user.Language, "json");
        Localization.Load(Instance.user.Language, FileUtils.Load(Instance.user.Language, "json", false));
    }

    /// <summary>
    /// Maps the user's language name to a culture code by exact, case-sensitive string match.
    /// </summary>
    public string SpecificCulture()
    {
        string result;
        // Any other language falls through to en-US.
        if (Instance.user.Language.Equals("English"))
        {
            result = "en-US";
        }
        else if (Instance.user.Language.Equals("French"))
        {
            result = "fr-FR";
        }
        else if (Instance.user.Language.Equals("Italian"))
        {
            result = "it-IT";
        }
        else if (Instance.user.Language.Equals("German"))
        {
            result = "de-DE";
        }
        else if (Instance.user.Language.Equals("Spanish"))
        {
            result = "es-ES";
        }
        else
        {
            result = "en-US";
        }
        return result;
    }

    /// <summary>
    /// Uses the name of Unity's SystemLanguage value; only when it is "Unknown" does it ask Java's
    /// default Locale, which returns a language code instead of a name.
    /// </summary>
    private string GetSystemLanguage()
    {
        string language = Application.systemLanguage.ToString();
        if (language.ToLower() == "unknown")
        {
            language = GetSystemLanguageFromJNDI();
        }
        return language;
    }

    private string GetSystemLanguageFromJNDI()
    {
        AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault", new object[0]);
        return defaultLocale.Call<string>("getLanguage", new object[0]);
    }

    /// <summary>
    /// Updates the shared Constants.playersDictionary in place, so it is called again after every
    /// editor save. The write-back below is needed when the team had no list yet.
    /// </summary>
    public void LoadPlayersInfo()
    {
        // The custom player is added only once the editor has saved it (it then has a player id)
        // and when it has a team id and that id is not "BRIBERIX".
        if (!string.IsNullOrEmpty(slot.CustomPlayer.PlayerId) && !string.IsNullOrEmpty(slot.CustomPlayer.TeamId) && slot.CustomPlayer.TeamId != "BRIBERIX")
        {
            List<PlayerObject> teamPlayers;
            if (!Constants.playersDictionary.TryGetValue(slot.CustomPlayer.TeamId, out teamPlayers))
            {
                teamPlayers = new List<PlayerObject>();
            }
            slot.CustomPlayer.PlayerId.Replace(slot.CustomPlayer.PlayerId.Substring(0, 3), slot.CustomPlayer.TeamId);
            // The custom player goes to index 0, so it comes first in its team's player list, in
            // place of the one saved before.
            teamPlayers.RemoveAll(player => player.Number == Constants.CustomPlayerID);
            teamPlayers.Insert(0, slot.CustomPlayer);
            Constants.playersDictionary[slot.CustomPlayer.TeamId] = teamPlayers;
        }
    }

    /// <summary>
    /// Downloads every known language file, not just the current one, saves each successful
    /// download, and reloads the current language from storage at the end. The flag is cleared
    /// before the first request, so another trigger during the loop returns early instead of
    /// starting a second download.
    /// </summary>
    private IEnumerator UpdateLanguageFiles()
    {
        if (!MustDownloadLanguageFiles)
        {
            yield break;
        }

        // Waits for the slot because BRIBERIXAdvertismentState is stored in it.
        while (slot == null)
        {
            yield return null;
        }
        MustDownloadLanguageFiles = false;
        slot.BRIBERIXAdvertismentState = 0;
        for (int i = 0; i < Constants.knownLanguages.Length; i++)
        {
            // The random query parameter makes each URL unique so HTTP caches serve a fresh file.
            string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(0, 10000000);
            WWW www = new WWW(config.serverDataSave.localizationFilesURL + Constants.knownLanguages[i] + ".json" + randomParameterToAvoidCache);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
            {
                Debugger.LogVerbose("Fetching the new " + Constants.knownLanguages[i] + " strings file...", LogColor.White, LogStyle.None);
                FileUtils.Save(www.text, Constants.knownLanguages[i], "json", false);
                if (Constants.knownLanguages[i] == user.Language)
                {
                    Localization.Load(Localization.language, www.text);
                }
            }
            else
            {
                Debug.LogError("Error fetching the new " + Constants.knownLanguages[i] + " strings file: " + www.error);
            }
        }
        Localization.Load(user.Language, FileUtils.Load(user.Language, "json", false));
        slot.BRIBERIXAdvertismentState = 1;
    }

    /// <summary>
    /// Records the current skill, localization and AI versions before replacing serverDataSave, so
    /// each is compared with what the server now reports. A download or parse failure keeps the old
    /// configuration. ConfigureApp runs at the end either way.
    /// </summary>
    public IEnumerator LoadServerFile()
    {
        string serverDataURL = serverURL;
        string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        WWW www = new WWW(serverDataURL + randomParameterToAvoidCache);
        yield return www;
        yield return new WaitUntil(() => slot != null);
        bool validDownloaded = string.IsNullOrEmpty(www.error);

        int userSkillsFileVersion = Singleton<Blackboard>.Instance.config.serverDataSave.userSkillsFileVersion;
        int localizationVersion = Singleton<Blackboard>.Instance.config.serverDataSave.localizationVersion;
        string aiValuesURL = Singleton<Blackboard>.Instance.config.serverDataSave.aiValuesURL;

        if (validDownloaded)
        {
            try
            {
                // A parse exception counts as a failed download, so none of the dependent
                // refreshes below run.
                Singleton<Blackboard>.Instance.config.serverDataSave = new DataStore<ServerDataSave>().RetrieveDirecltyFormTextFile(www.text);
            }
            catch (Exception)
            {
                validDownloaded = false;
            }
        }
        if (validDownloaded)
        {
            if (localizationVersion != Singleton<Blackboard>.Instance.config.serverDataSave.localizationVersion)
            {
                // Only the user's current language is fetched here. The flag stays set because
                // UpdateLanguageFile does not clear it, so the next InternetOrSystemTimeFetched
                // also downloads every language through UpdateLanguageFiles.
                Singleton<Blackboard>.Instance.MustDownloadLanguageFiles = true;
                yield return StartCoroutine(UpdateLanguageFile());
            }

            if (userSkillsFileVersion != Singleton<Blackboard>.Instance.config.serverDataSave.userSkillsFileVersion)
            {
                // The existing random parameter is reused; the downloaded JSON replaces the
                // in-memory skills and is saved to storage.
                www = new WWW(Singleton<Blackboard>.Instance.config.serverDataSave.userSkillsURL + randomParameterToAvoidCache);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    FileUtils.Save(www.text, "UserSkillsData", "json", true);
                    Constants.UserSkills.Clear();
                    Constants.UserSkills.AddRange(JsonMapper.ToObject<Dictionary<string, Dictionary<string, float>>>(www.text));
                }
            }

            // The AI values are refreshed when their URL changes, not a version number.
            if (aiValuesURL != Singleton<Blackboard>.Instance.config.serverDataSave.aiValuesURL)
            {
                www = new WWW(Singleton<Blackboard>.Instance.config.serverDataSave.aiValuesURL + randomParameterToAvoidCache);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    FileUtils.Save(www.text, "AIValuesData", "json", true);
                    Constants.aiValues.Clear();
                    Constants.aiValues.AddRange(JsonMapper.ToObject<Dictionary<string, Dictionary<string, float>>>(www.text));
                }
            }
        }
        else
        {
            Debugger.LogInfo("Error downloading ServerData" + www.error, LogColor.White, LogStyle.None);
        }
        Debugger.LogInfo("Saved server data version: " + Singleton<Blackboard>.Instance.config.serverDataSave.versionNumber, LogColor.White, LogStyle.None);
        ConfigureApp();
    }

    /// <summary>
    /// Fetches only the current language, keeps a successful download in storage, then copies the
    /// bundled file if storage has none and loads from storage, so a failed download still ends
    /// with a loaded language.
    /// </summary>
    public IEnumerator UpdateLanguageFile()
    {
        Instance.slot.BRIBERIXAdvertismentState = 0;
        string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        WWW languagesWWW = new WWW(Instance.config.serverDataSave.localizationFilesURL + Instance.user.Language + ".json" + randomParameterToAvoidCache);
        yield return languagesWWW;
        if (string.IsNullOrEmpty(languagesWWW.error) && !string.IsNullOrEmpty(languagesWWW.text))
        {
            Debugger.LogInfo("Fetching the new " + Instance.user.Language + " strings file...", LogColor.White, LogStyle.None);
            FileUtils.Save(languagesWWW.text, Instance.user.Language, "json", false);
            if (Instance.user.Language == Instance.user.Language)
            {
                Localization.Load(Localization.language, languagesWWW.text);
            }
        }
        else
        {
            Debugger.LogError("Error fetching the new " + Instance.user.Language + " strings file: " + languagesWWW.error, LogColor.White, LogStyle.None);
        }
        if (!FileUtils.Exists(Instance.user.Language, "json")) FileUtils.CopyToPersistentDataPath(Instance.user.Language, "json");
        Localization.Load(Instance.user.Language, FileUtils.Load(Instance.user.Language, "json", false));
        Instance.slot.BRIBERIXAdvertismentState = 1;
    }

    /// <summary>
    /// A positive DefaultPowerUpValue overrides the selected power-up; otherwise the current
    /// selection is stored as the default. The last line uses the dictionary indexer, so a
    /// SelectedPowerup missing from Constants.powerUpsDictionary throws.
    /// </summary>
    private void ConfigureApp()
    {
        if (slot.DefaultPowerUpValue > 0)
        {
            slot.SelectedPowerup = slot.DefaultPowerUpValue;
        }
        else
        {
            Singleton<Blackboard>.Instance.slot.DefaultPowerUpValue = slot.SelectedPowerup;
        }
        slot.Clothes = 0;
        slot.EnemyClothes = 0;
        LoadPlayersInfo();
        Singleton<SingletonAnalyticsManager>.Instance.PlayerSkillLevel(slot.TotalLevels);
        Singleton<SoundManager>.Instance.muteSfx = !user.SoundsEnabled;
        Singleton<SoundManager>.Instance.muteMusic = !user.MusicEnabled;
        // All four challenge scores start at -1 each launch.
        challengeMatch1PlayerScore = -1;
        challengeMatch1CpuScore = -1;
        challengeMatch2PlayerScore = -1;
        challengeMatch2CpuScore = -1;
        gameType = GameType.Offline;
        AppLaunched();
        Singleton<SingletonAnalyticsManager>.Instance.InitAnalytics();
        gameMode = GameMode.None;
        userPowerUpEntry = Constants.powerUpsDictionary[slot.SelectedPowerup];
    }

    /// <summary>
    /// The launch counter is incremented before the check, so first-run analytics fire only when it
    /// reaches exactly 1. Play Games is configured and activated before sign-in, and the sign-in
    /// result is ignored.
    /// </summary>
    private void AppLaunched()
    {
        Singleton<Blackboard>.Instance.slot.AppStartedCounter++;
        if (Singleton<Blackboard>.Instance.slot.AppStartedCounter == 1)
        {
            Singleton<SingletonAnalyticsManager>.Instance.DesignFirstRun();
        }
        Singleton<SingletonAnalyticsManager>.Instance.DesignStartApp(Singleton<Blackboard>.Instance.slot.AppStartedCounter);
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate(bool success)
            {
            });
        }
    }

    /// <summary>
    /// Clips are loaded one after another and added to SoundManager.musicClips in the listed order.
    /// </summary>
    private IEnumerator SetupMusicAndSound()
    {
        List<string> soundResources = new List<string>();
        soundResources.Add("Music/Music_Menu");
        soundResources.Add("Music/Music_Game_Ended");
        soundResources.Add("Music/Ambience_Crowd1");
        soundResources.Add("Music/Ambience_Crowd2");
        soundResources.Add("Music/Ambience_Batukada1");
        soundResources.Add("Music/Ambience_Batukada2");
        soundResources.Add("Music/Ambience_Carixola");
        soundResources.Add("Music/Ambience_Pitos");
        soundResources.Add("Music/Ambience_Vuvuzelas");

        foreach (string sound in soundResources)
        {
            ResourceRequest request = Resources.LoadAsync(sound, typeof(AudioClip));
            yield return request;
            if (request.isDone)
            {
                Singleton<SoundManager>.Instance.musicClips.Add(request.asset as AudioClip);
            }
        }
    }

    /// <summary>
    /// FB.Init runs its callback when finished; ActivateApp is called either in that callback or
    /// directly if the SDK is already initialised.
    /// </summary>
    private void InitFacebook()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Ads are skipped only when the server asks to spare paying users and this user has paid;
    /// either condition alone still shows ads.
    /// </summary>
    public bool MustShowAds()
    {
        return !(Singleton<Blackboard>.Instance.config.serverDataSave.shouldAvoidAdsToPayingUsers && Singleton<SingletonInAppManager>.Instance.HasPaidForInApps());
    }

    /// <summary>
    /// Startup order: server data and ConfigureApp first, since ads read the server configuration;
    /// the menu scene loads last, after the splash window is requested.
    /// </summary>
    private IEnumerator InitOurStuff()
    {
        yield return new WaitUntil(() => slot != null);
        Debugger.LogInfo("Calling LoadServerFile...", LogColor.Purple, LogStyle.None);
        yield return StartCoroutine(LoadServerFile());
        Debugger.LogInfo("Called LoadServerFile.", LogColor.Green, LogStyle.None);
        
        Debugger.LogInfo("Calling SetupMusicAndSound...", LogColor.Purple, LogStyle.None);
        yield return StartCoroutine(SetupMusicAndSound());
        Debugger.LogInfo("Called SetupMusicAndSound.", LogColor.Green, LogStyle.None);

        Debugger.LogInfo("Calling Initialize Interstitial Ads...", LogColor.Purple, LogStyle.None);
        if (MustShowAds())
        {
            Singleton<AdsManager>.Instance.Init(0f, true);
        }

        Debugger.LogInfo("Called Initialize Interstitial Ads.", LogColor.Green, LogStyle.None);
        
        Debugger.LogInfo("Calling Initialize Video Ads...", LogColor.Purple, LogStyle.None);
        Singleton<SingletonVideoAdsManager>.Instance.InitializeAds();
        Debugger.LogInfo("Called Initialize Video Ads.", LogColor.Green, LogStyle.None);

        Debugger.LogInfo("Calling Facebook init...", LogColor.Purple, LogStyle.None);
        InitFacebook();
        Debugger.LogInfo("Called Facebook init.", LogColor.Green, LogStyle.None);
        
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.Splash, null);
        SceneManager.LoadScene("Menu Scene");
    }
}
