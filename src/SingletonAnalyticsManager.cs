/*
 * Reports gameplay, navigation, store and currency activity to the GameAnalytics SDK, plus two
 * Adjust calls, from one persistent instance. Most of the context comes from Blackboard.Instance:
 * game mode, selected league or tournament, and level totals. InitAnalytics has to run first: it
 * settles the user's A/B group and hooks WindowManager so that every shown window sends a
 * navigation design event and a "Menu" progression start. Match progression is paired:
 * ProgressionStartMatch stores the tournament phase in lastPhase, and
 * ProgressionEndNonFriendlyMatch reads it back for the matching end event. Several Design and
 * Resource methods also change start or end counters on the selected league or tournament before
 * sending, so every call counts.
 */
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using GameAnalyticsSDK;
using Prime31;
using UnityEngine;

using Random = UnityEngine.Random;

public class SingletonAnalyticsManager : PersistentSingleton<SingletonAnalyticsManager>
{
    protected SingletonAnalyticsManager()
    {
        // Constructor. Do not use to instantiate or to initialize a singleton, use the start function instead.
        // Remember the constructor of a singleton must be protected for Singleton to be able to instantiate it using reflection.
    }

    /// <summary>
    /// Its member name is appended as text to the unlock design events, e.g.
    /// "Unlock:Cup:&lt;id&gt;:Purchase", so renaming a member changes the event id that is sent.
    /// </summary>
    public enum UnlockMode
    {
        Purchase,
        Play
    }

    /// <summary>
    /// Formatted by name into the last segment of the IAP design event, e.g.
    /// "IAP:&lt;cart&gt;:&lt;id&gt;:Cancel"; renaming a member changes the reported id.
    /// </summary>
    public enum PurchaseResult
    {
        OK,
        Cancel,
        Error,
        Restore
    }


    public string userTestABMode;

    /// <summary>
    /// Holds the tournament phase read when a tournament match starts. The end event uses this copy
    /// rather than CurrentPhase, so both events carry the same stage name even if the tournament
    /// has moved to its next phase in between.
    /// </summary>
    Phase lastPhase;

    public const string kFriendlyMode = "Amistoso";
    public const string kLeagueMode = "Liga";
    public const string kCupMode = "Copa";
    public const string kSurvivalMode = "Desafio";
    public const string kTeamChallengue = "Reto";
    public const string kPlay = "Jugar";

    public const string kInteractionCategory = "Interaccion";
    public const string kConversionCategory = "Conversion";

    public const string kScorePanelLevelUpAction = "Compra_Doble_Billetes";

    public const string kShopBuyGoldAction = "Compra_Oro";
    public const string kShopWatchAdAction = "Ver_Anuncio";
    public const string kShopBuyNoAds = "Compra App sin anuncios";

    /// <summary>
    /// The stored user value is an int, 0 or 1, not this enum; A and B match those values only by
    /// declaration order.
    /// </summary>
    public enum TestABMode
    {
        A,
        B
    }

    /// <summary>
    /// ToString gives the member name, which every Resource method sends as the GameAnalytics
    /// currency id. GameAnalytics only accepts resource currencies declared in its settings, so
    /// these names must match that list.
    /// </summary>
    public enum resourceCurrency
    {
        mainCurrency,
        premiumCurrency
    }

    /// <summary>
    /// Guards InitAnalytics. A second full run would add another OnWindowShown handler and double
    /// every navigation event.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Picks the A/B group and then attaches the window handler. A group pushed by the server
    /// replaces the stored user value on every call that gets past the guard. Without a pushed
    /// value, a stored group is kept and a missing one (-1) is drawn at random.
    /// </summary>
    public void InitAnalytics()
    {
        if (initialized) return;

        // All three checks must pass before int.Parse runs, because the pushed value can be absent
        // or empty. It must hold numeric text.
        if (Blackboard.Instance.config.serverDataSave != null &&
        Blackboard.Instance.config.serverDataSave.testModePushed != null &&
        !Blackboard.Instance.config.serverDataSave.testModePushed.Equals(string.Empty))
        {
            // This overwrites any group the user already had, so the server can move a user
            // between groups.
            Blackboard.Instance.user.TestABMode = int.Parse(Blackboard.Instance.config.serverDataSave.testModePushed);
        }
        else
        {
            // -1 marks a user who has never been assigned a mode; it is set to 0 or 1 at random here.
            // userTestABMode is filled only on the branch below, so after a first assignment or a
            // server push it stays unset.
            if (Blackboard.Instance.user.TestABMode == -1)
            {
                // Seeds Unity's global generator from the clock ticks, truncated to int, so that
                // users installing at different times are not all placed in the same group.
                UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
                // The int overload of Random.Range excludes its upper bound, so the result is
                // always 0 or 1.
                Blackboard.Instance.user.TestABMode = Random.Range(0, 2);
            }
            else
            {
                userTestABMode = Blackboard.Instance.user.TestABMode.ToString();
            }
        }

        // From here on every window shown by WindowManager calls
        // DesignAndProgressionNavigationWindow.
        WindowManager.Instance.OnWindowShown += DesignAndProgressionNavigationWindow;

        initialized = true;
        // Set together with initialized; it stays false if InitAnalytics has not completed.
        analyticsStarted = true;
    }

    public bool analyticsStarted = false;

    /// <summary>
    /// Sends a Start progression event in three tiers: mode plus stage, world (league or tournament
    /// index), and player level. Example: league stage 3 of league 2 at 12 total levels sends
    /// "League_03", "02", "Level_12". Any mode not listed sends nothing.
    /// </summary>
    public void ProgressionStartMatch()
    {
        switch (Blackboard.Instance.gameMode)
        {

            case Blackboard.GameMode.Friendly:
                GameAnalytics.NewProgressionEvent(
            GAProgressionStatus.Start,
            "Friendly",
            "Friendly",
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels)
        );
                break;
            case Blackboard.GameMode.League:
                GameAnalytics.NewProgressionEvent(
            GAProgressionStatus.Start,
            "League_" + Blackboard.Instance.slot.CurrentLeague.CurrentStage.ToString("00"),
            Blackboard.Instance.slot.SelectedLeague.ToString("00"),
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels)
        );
                break;
            case Blackboard.GameMode.Tournament:
                // Saved for ProgressionEndNonFriendlyMatch, which has no other way to name the
                // same phase.
                lastPhase = Blackboard.Instance.slot.CurrentTournament.CurrentPhase;

                GameAnalytics.NewProgressionEvent(
            GAProgressionStatus.Start,
            "Tournament_" + lastPhase.ToString(),
            Blackboard.Instance.slot.SelectedTournament.ToString("00"),
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels)
        );
                break;
            case Blackboard.GameMode.Survival:
                GameAnalytics.NewProgressionEvent(
            GAProgressionStatus.Start,
            "Survival_" + Blackboard.Instance.slot.CurrentSurvival.Round.ToString(),
            "Survival",
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels)
        );
                break;
            case Blackboard.GameMode.TeamChallenge:
                GameAnalytics.NewProgressionEvent(
            GAProgressionStatus.Start,
            "TeamChallenge_" + Blackboard.Instance.slot.ChallengeMatchesPlayed,
            "TeamChallenge",
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels)
        );
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// A goal difference of zero or more is Complete, so a draw counts as a pass. The difference
    /// itself goes out as the event score, e.g. -2 gives Fail with score -2.
    /// </summary>
    public void ProgressionEndFriendlyMatch(int goalsDelta)
    {
        GAProgressionStatus status;
        if (goalsDelta >= 0)
            status = GAProgressionStatus.Complete;
        else
            status = GAProgressionStatus.Fail;

        GameAnalytics.NewProgressionEvent(
            status,
            "Friendly",
            "Friendly",
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels),
            goalsDelta
        );
    }

    /// <summary>
    /// Builds the end event to match ProgressionStartMatch. The first tier is the game mode's enum
    /// name plus "_" plus the stage, which lines up with the start prefixes only while the enum
    /// names stay League, Tournament, Survival and TeamChallenge. For Friendly or any unlisted
    /// mode, stage and world stay empty, sending e.g. "Friendly_"; friendlies go through
    /// ProgressionEndFriendlyMatch instead.
    /// </summary>
    public void ProgressionEndNonFriendlyMatch(int goalsDelta)
    {
        GAProgressionStatus status;

        string stage = string.Empty;
        string worldId = string.Empty;

        if (goalsDelta >= 0)
            status = GAProgressionStatus.Complete;
        else
            status = GAProgressionStatus.Fail;

        switch (Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.League:

                // Subtracts one from the stage, so the end event matches its start only if
                // CurrentStage has advanced by one since the match began. Example: start at stage
                // 3 sends League_03; the end sees stage 4 and sends League_03 too.
                stage = (Blackboard.Instance.slot.CurrentLeague.CurrentStage - 1).ToString("00");
                worldId = Blackboard.Instance.slot.SelectedLeague.ToString("00");

                break;
            case Blackboard.GameMode.Tournament:

                stage = lastPhase.ToString();
                worldId = Blackboard.Instance.slot.SelectedTournament.ToString("00");

                break;
            case Blackboard.GameMode.Survival:

                stage = Blackboard.Instance.slot.CurrentSurvival.Round.ToString();
                worldId = "Survival";
                break;
            case Blackboard.GameMode.TeamChallenge:

                stage = Blackboard.Instance.slot.ChallengeMatchesPlayed.ToString();
                worldId = "TeamChallenge";
                break;
            default:
                break;
        }

        GameAnalytics.NewProgressionEvent(
            status,
            Blackboard.Instance.gameMode.ToString() + "_" + stage,
            worldId,
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels),
            goalsDelta
        );
    }

    /// <summary>
    /// Sets the skill dimension only when matchesPlayed is exactly 1, so it is sent once per user
    /// rather than every match.
    /// </summary>
    public void CustomDimensionCheckPlayerSkillToSend(int matchesPlayed, int skillPointsUnlocked)
    {
        // We only send dimension on the second match since we need the user level choice, but we wouldnt wait until matchPlayed==10 to send it. Lets be decent.
        if (matchesPlayed == 1)
        {
            // Below 4 points PlayerLevelIntToCustomDimension would also return "Newbie", so both
            // branches agree for those values.
            if (skillPointsUnlocked < 4)
            {
                GameAnalytics.SetCustomDimension01("Newbie");
            }
            else
            {
                PlayerSkillLevel(skillPointsUnlocked);
            }
        }

    }

    public void PlayerSkillLevel(int skillPointsUnlocked)
    {
        GameAnalytics.SetCustomDimension01(PlayerLevelIntToCustomDimension(skillPointsUnlocked));
    }

    /// <summary>
    /// Forms the third progression tier for every progression event, e.g. 12 gives "Level_12".
    /// </summary>
    string PlayerLevelIntToString(int skillPointsUnlocked)
    {
        return "Level_" + skillPointsUnlocked;
    }

    /// <summary>
    /// Maps skill points to a band name using half-open ranges [low, high) that do not overlap, so
    /// at most one if matches. Example: 12 falls in 9–12 and gives "Rookie_1"; 13 gives "Rookie_2".
    /// Zero or negative values stay "Newbie", and 75 or more gives "World".
    /// </summary>
    string PlayerLevelIntToCustomDimension(int skillPointsUnlocked)
    {
        string playerLevel = "Newbie";

        if (skillPointsUnlocked >= 4 && skillPointsUnlocked < 6)
            playerLevel = "Amateur_1";

        if (skillPointsUnlocked >= 6 && skillPointsUnlocked < 9)
            playerLevel = "Amateur_2";

        if (skillPointsUnlocked >= 9 && skillPointsUnlocked < 13)
            playerLevel = "Rookie_1";

        if (skillPointsUnlocked >= 13 && skillPointsUnlocked < 16)
            playerLevel = "Rookie_2";

        if (skillPointsUnlocked >= 16 && skillPointsUnlocked < 21)
            playerLevel = "Pro_1";

        if (skillPointsUnlocked >= 21 && skillPointsUnlocked < 25)
            playerLevel = "Pro_2";

        if (skillPointsUnlocked >= 25 && skillPointsUnlocked < 30)
            playerLevel = "Master_1";

        if (skillPointsUnlocked >= 30 && skillPointsUnlocked < 36)
            playerLevel = "Master_2";

        if (skillPointsUnlocked >= 36 && skillPointsUnlocked < 40)
            playerLevel = "Champion_1";

        if (skillPointsUnlocked >= 40 && skillPointsUnlocked < 44)
            playerLevel = "Champion_2";

        if (skillPointsUnlocked >= 44 && skillPointsUnlocked < 48)
            playerLevel = "Champion_3";

        if (skillPointsUnlocked >= 48 && skillPointsUnlocked < 53)
            playerLevel = "AllStar_1";

        if (skillPointsUnlocked >= 53 && skillPointsUnlocked < 57)
            playerLevel = "AllStar_2";

        if (skillPointsUnlocked >= 57 && skillPointsUnlocked < 61)
            playerLevel = "AllStar_3";

        if (skillPointsUnlocked >= 61 && skillPointsUnlocked < 66)
            playerLevel = "Legend_1";

        if (skillPointsUnlocked >= 66 && skillPointsUnlocked < 71)
            playerLevel = "Legend_2";

        if (skillPointsUnlocked >= 71 && skillPointsUnlocked < 75)
            playerLevel = "Legend_3";

        if (skillPointsUnlocked >= 75)
            playerLevel = "World";

        return playerLevel;
    }


    /// <summary>
    /// Keeps only the text after the last dot and drops "_v3". For example "a.b.coins_v3" with
    /// result OK sends "IAP:&lt;cart&gt;:coins:OK". The segments are joined with ':', so a cart
    /// type containing ':' would add extra segments.
    /// </summary>
    public void DesignIAP(string cartType, string iap_id, PurchaseResult result)
    {
        iap_id = iap_id.Remove(0, iap_id.LastIndexOf('.') + 1);
        iap_id = iap_id.Replace("_v3", string.Empty);

        GameAnalytics.NewDesignEvent("IAP:" + cartType + ":" + iap_id + ":" + result);
    }

    public void DesignStartGame()
    {
        GameAnalytics.NewDesignEvent("Start_Game");
    }

    /// <summary>
    /// A positive difference is Win and a negative one Lose. Zero first becomes Lose and is then
    /// replaced by Tie, so the order of the two checks matters. The goal difference is attached as
    /// the event value.
    /// </summary>
    public void DesignEndGame(int timePlayed, int goalsDelta)
    {
        string winlose = string.Empty;
        if (goalsDelta > 0)
            winlose = "Win";
        else
            winlose = "Lose";

        if (goalsDelta == 0)
            winlose = "Tie";

        GameAnalytics.NewDesignEvent("End_Game:" + winlose, goalsDelta);
    }

    /// <summary>
    /// Runs on every WindowManager.OnWindowShown after InitAnalytics. Each window sends a
    /// navigation design event and a "Menu" progression start named by the window id, with no
    /// matching end event.
    /// </summary>
    public void DesignAndProgressionNavigationWindow(Window window)
    {
        string windowId = window.WindowId.ToString();

        GameAnalytics.NewDesignEvent("Navigation:" + windowId);

        GameAnalytics.NewProgressionEvent(
            GAProgressionStatus.Start,
            "Menu",
            windowId,
            PlayerLevelIntToString(Blackboard.Instance.slot.TotalLevels)
        );
    }

    public void DesignMainShopSelected()
    {
        GameAnalytics.NewDesignEvent("Navigation:Shop:Main");
    }

    public void DesignPremiumShopSelected()
    {
        GameAnalytics.NewDesignEvent("Navigation:Shop:Premium");
    }

    public void DesignFreeShopSelected()
    {
        GameAnalytics.NewDesignEvent("Navigation:Shop:Free");
    }


    public void DesignAdFullscreenWatched()
    {
        GameAnalytics.NewDesignEvent("Navigation:Ad:Fullscreen");
    }

    public void DesignAdFullscreenCached()
    {
        GameAnalytics.NewDesignEvent("Navigation:Ad:FullscreenCached");
    }

    public void DesignAdVideoWatched(string where)
    {
        GameAnalytics.NewDesignEvent("Navigation:Ad:Video:" + where);
    }

    public void DesignVideoRetry(bool canWatchVideo)
    {
        GameAnalytics.NewDesignEvent("Navigation:Retry:Video:" + canWatchVideo);
    }

    /// <summary>
    /// Keeps only letters and digits from the device model, e.g. "Pixel 7 (XL)" becomes "Pixel7XL".
    /// Spaces, punctuation and ':' would otherwise break the colon-separated design event id.
    /// </summary>
    public void DesignFirstRun()
    {
        string deviceModel = SystemInfo.deviceModel;
        char[] lettersAndDigitsInDevicename = deviceModel.Where(c => char.IsLetterOrDigit(c)).ToArray();
        string removedSpecialChars = new string(lettersAndDigitsInDevicename);
        GameAnalytics.NewDesignEvent("Install:" + removedSpecialChars);
    }

    /// <summary>
    /// The launch count is sent as the event value, not in the id, so all launches group under
    /// "Start_app".
    /// </summary>
    public void DesignStartApp(int timesStarted)
    {
        GameAnalytics.NewDesignEvent("Start_app", timesStarted);
    }

    // Ranking
    //League
    public void RankingLeague(int rankingInClasification)
    {
        // Adds one so a zero-based table index is reported as a 1-based position: index 0 is sent
        // as 1.
        GameAnalytics.NewDesignEvent("Ranking:League", rankingInClasification + 1);
    }

    /*
     * Cup: PreLeague
    */
    public void DesignRankingCupPreLeague(int rankingInClasification)
    {
        // Same one-based shift as RankingLeague.
        GameAnalytics.NewDesignEvent("Ranking:CupPreleague", rankingInClasification + 1);
    }

    /*
    Cup: Analysis of the Phase at which the user was Eliminated.
    */
    public void DesignRankingCup(float phase)
    {
        // The phase is passed straight through as the event value, without the +1 shift the other
        // rankings use.
        GameAnalytics.NewDesignEvent("Ranking:Cup", phase);
    }

    // Number Starts and number ends for Leagues.
    public void DesignNewLeagueStarted()
    {
        // Increments the selected league's TimesStarted before sending. The value attached to the
        // start event is that league's TimesEnded count.
        Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesStarted++;
        GameAnalytics.NewDesignEvent(
            "Start_league" + ":" + Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name,
            Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesEnded
        );
    }

    public void DesignNewCupStarted()
    {
        // Same pattern as the league start: TimesStarted is incremented, and the tournament's
        // TimesEnded is the value sent.
        Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesStarted++;
        GameAnalytics.NewDesignEvent(
            "Start_cup" + ":" + Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name,
            Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesEnded
        );
    }

    public void DesignCupWin()
    {
        // Wins and losses both increment TimesEnded, so it counts finished runs of any result.
        // Call exactly one of DesignCupWin or DesignCupLose per finished cup.
        Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesEnded++;
        GameAnalytics.NewDesignEvent("End_cup" + ":" + Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name + ":Win");
    }

    public void DesignCupLose()
    {
        Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesEnded++;
        GameAnalytics.NewDesignEvent("End_cup" + ":" + Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name + ":Lose");
    }

    public void DesignLeagueWin()
    {
        Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesEnded++;
        // The result comes before the name here ("End_League:Win:<name>"), while the cup events
        // put it after; event queries must follow each layout.
        GameAnalytics.NewDesignEvent("End_League" + ":Win:" + Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name);
    }

    public void DesignLeagueLose()
    {
        Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesEnded++;
        GameAnalytics.NewDesignEvent("End_League" + ":Lose:" + Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name);
    }

    // Player Selection
    public void DesignSelectedTeam(string teamName)
    {
        GameAnalytics.NewDesignEvent("Select_team:" + teamName);
    }

    public void DesignSelectedPlayer(string player, string team)
    {
        GameAnalytics.NewDesignEvent("Select_player:" + player + ":FromTeam:" + team);
    }



    // Social: Facebook,
    public void DesignFacebookShare(string where)
    {
        GameAnalytics.NewDesignEvent("Social:Share:" + where);
    }

    // Social: GameCenter
    public void DesignGameCenter()
    {
        GameAnalytics.NewDesignEvent("Social:GameCenter");
    }

    public void DesignUnlockedCupDesign(string cupId, UnlockMode mode)
    {
        GameAnalytics.NewDesignEvent("Unlock:Cup:" + cupId + ":" + mode);
    }

    public void DesignUnlockedLeagueDesign(string leagueId, UnlockMode mode)
    {
        GameAnalytics.NewDesignEvent("Unlock:League:" + leagueId + ":" + mode);
    }

    // HelpShift
    public void DesignOHelpShiftOpen()
    {
        GameAnalytics.NewDesignEvent("Navigation:HelpShift:Open");
    }

    public void DesignHelpShiftClose()
    {
        GameAnalytics.NewDesignEvent("Navigation:HelpShift:Close");
    }

    // Menu MoreGames.
    public void DesignMoreAppsButtonPressed(string app)
    {
        GameAnalytics.NewDesignEvent("Navigation:MoreApps:" + app);
    }

    public void SendBRIBERIXAdvertisement(bool accepted, string appName)
    {
        // The bool formats as "True" or "False", and the slot's UserLevel is appended as a final
        // segment.
        GameAnalytics.NewDesignEvent(
            "BRIBERIXAdvertisement:" + accepted + ":" + appName + ":" + Blackboard.Instance.slot.UserLevel
        );
    }

    //Saved Slot in server
    public void DesignSlotSave(string context)
    {
        GameAnalytics.NewDesignEvent(
            "Slot:Save:" + context
        );
    }

    public void DesignMusicSettingChanged(bool enabled)
    {
        // Each settings event sends "On" or "Off" under its own setting name; the local is called
        // musicOption in all five methods.
        string musicOption = enabled ? "On" : "Off";
        GameAnalytics.NewDesignEvent("Settings:Music:" + musicOption);
    }

    public void DesignSoundSettingsChanged(bool enabled)
    {
        string musicOption = enabled ? "On" : "Off";
        GameAnalytics.NewDesignEvent("Settings:Sounds:" + musicOption);
    }

    public void DesignAlertsSettingChanged(bool enabled)
    {
        string musicOption = enabled ? "On" : "Off";
        GameAnalytics.NewDesignEvent("Settings:Alerts:" + musicOption);
    }

    public void DesignEveryPlaySettingChanged(bool enabled)
    {
        string musicOption = enabled ? "On" : "Off";
        GameAnalytics.NewDesignEvent("Settings:Everyplay:" + musicOption);
    }

    public void DesignGamepadSettingChanged(bool enabled)
    {
        string musicOption = enabled ? "On" : "Off";
        GameAnalytics.NewDesignEvent("Settings:Gamepad:" + musicOption);
    }

    public void DesignLanguageSettingChanged(string language)
    {
        GameAnalytics.NewDesignEvent("Settings:Language:" + language);
    }

    public void DesignHacker(string hackData)
    {
        GameAnalytics.NewDesignEvent("HackedGame:" + hackData);
    }

    /// <summary>
    /// Trims the item id the same way as DesignIAP and records a Source flow under item type
    /// "Reward".
    /// </summary>
    public void ResourceGetFreeCurrency(resourceCurrency currency, float amount, string itemId)
    {
        itemId = itemId.Remove(0, itemId.LastIndexOf('.') + 1);
        itemId = itemId.Replace("_v3", string.Empty);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Reward", itemId);
    }

    public void ResourceWinLeague(resourceCurrency currency, float amount)
    {
        // The item id is the name of the currently selected league, so SelectedLeague must still
        // point at the won league when this is called.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "WinLeague", Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name);
    }

    public void ResourceWinCup(resourceCurrency currency, float amount)
    {
        // Takes the tournament name from SelectedTournament, which must still be the won one.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "WinCup", Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name);
    }

    public void ResourceWinMatch(resourceCurrency currency, float amount, string matchId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "WinMatch", matchId);
    }

    public void ResourceTieMatch(resourceCurrency currency, float amount, string matchId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "TieMatch", matchId);
    }

    /// <summary>
    /// Same id trimming as DesignIAP; the Source flow is filed under item type "IAP".
    /// </summary>
    public void ResourceGetCurrency(resourceCurrency currency, float amount, string itemId)
    {
        itemId = itemId.Remove(0, itemId.LastIndexOf('.') + 1);
        itemId = itemId.Replace("_v3", string.Empty);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "IAP", itemId);
    }

    public void ResourceExcangeGoldForCash(resourceCurrency currency, float amount, string itemId)
    {
        // Recorded as a Sink, meaning the given currency is spent; no matching Source event for
        // the cash is sent here.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "Cash", itemId);
    }

    public void ResourceGetCoins(resourceCurrency currency, float amount, string coinsPack)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Purchase", coinsPack);
    }

    public void ResourceUseGemsToRetry(resourceCurrency currency, float amount)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "RetryMatch", "GemsToRety");
    }

    public void ResourceUnlockPowerUp(resourceCurrency currency, float amount, string powerUpId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "UnlockPowerup", powerUpId);
    }

    public void ResourceUnlockedCup(resourceCurrency currency, float amount, string cupId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "UnlockCup", cupId);
    }

    public void ResourceUnlockedLeague(resourceCurrency currency, float amount, string leagueId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "UnlockLeague", leagueId);
    }

    public void ResourceUnlockedUniform(resourceCurrency currency, float amount, string uniformId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "Uniform", uniformId);
    }

    /// <summary>
    /// Sends two events: the currency spent as a Sink, and one unit of the "Skills" resource as a
    /// Source, so upgrades can be counted beside their cost.
    /// </summary>
    public void ResourceUpgradeSkill(resourceCurrency currency, float amount, string skillId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "Skill", skillId);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Skills", 1f, "Upgrade", skillId);
    }

    public void ResourcePowerUpReady(string powerUpId)
    {
        // Paired with ResourcePowerUpUsed: ready adds one "PowerUp" unit and use removes one, so
        // the net flow shows power-ups earned but not spent.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "PowerUp", 1f, "Game", powerUpId);
    }

    public void ResourcePowerUpUsed(string powerUpId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "PowerUp", 1f, "Game", powerUpId);
    }

    public void ResourceMatchEndedGoals(int playerGoals, int opponentGoals)
    {
        // Player goals go in as a Source and opponent goals as a Sink of the "Goal" resource, so
        // the net flow equals the goal difference, e.g. 3–1 nets +2.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Goal", playerGoals, "Game", "Points");
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Goal", opponentGoals, "Game", "Points");
    }

    public void ResourceChallengeCompleted(resourceCurrency currency, float amount, string team)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Challenge", team);
    }

    public void ResourceVideoWatched(resourceCurrency currency, float amount, string location)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Video", location);
    }

    public void ResourceSocial(resourceCurrency currency, float amount, string action)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Social", action);
    }

    /// <summary>
    /// Reports a Google Play purchase as a GameAnalytics business event. The item type defaults to
    /// premiumCurrency, and two product ids are remapped.
    /// </summary>
    public void BusinessTransactionCompletedAndroid(GooglePurchase purchase, GoogleSkuInfo product)
    {
        string itemType = "premiumCurrency";

        switch (product.productId)
        {
            case "com.peltara.headsoccerlaliga.doublecoins_v3":
                itemType = "DoubleCash";
                break;
            case "com.peltara.headsoccerlaliga.removeads":
                itemType = "RemoveAds";
                break;
            default:
                break;
        }

        string stringPrice = product.price;
        // Keeps every digit of the localized price text, so "$1.99" and "1,99 €" both give 199.
        // This equals cents only when the price shows exactly two decimals. With no digits at all
        // the string is empty and int.Parse throws.
        int priceInCents = int.Parse(new string(stringPrice.Where(c => char.IsDigit(c)).ToArray()));

        // Keeps only the text after the last dot and drops "_v3", so
        // "com.peltara.headsoccerlaliga.doublecoins_v3" is sent as "doublecoins". An id with no
        // dot keeps its full text because LastIndexOf returns -1 and nothing is removed.
        string productId = product.productId.Remove(0, product.productId.LastIndexOf('.') + 1);
        productId = productId.Replace("_v3", string.Empty);

        // The cart type is the id of the window open at purchase time. The purchase signature is
        // passed along with the other values for the SDK's Google Play receipt handling.
        GameAnalytics.NewBusinessEventGooglePlay(
            product.priceCurrencyCode,
            priceInCents,
            itemType,
            productId,
            WindowManager.Instance.CurrentWindow.WindowId.ToString(),
            purchase.signature,
            "GOOGLE_PLAY_LICENSE_KEY");
    }

    public void SendAdjustEvent(string token)
    {
        // Forwards the token straight to Adjust, without checking initialized or touching
        // GameAnalytics.
        Adjust.trackEvent(token);
    }

    public void SendAdjustPurchasedItem(string token, double value)
    {
        // Adjust takes the revenue value first and the token second, the reverse of this method's
        // parameter order.
        Adjust.trackRevenue(value, token);
    }
}
