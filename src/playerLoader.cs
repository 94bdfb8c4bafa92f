/*
 * Shows one footballer, the user's or the CPU's depending on isCpu, on a rig of child
 * SpriteRenderers found by tag, loading each face, skin and kit sprite from Resources through
 * paths built from team ID, shirt number and kit index. All selection state lives on
 * Blackboard.Instance: IndexTeam and IndexOpponent pick entries of Constants.teams, the selected
 * IDs and Left/RightPlayerIndex track the shown player, and the slot's kit dictionaries keep one
 * kit index per team ID. UpdateKitsKeys must add the current team keys before Refresh reads them.
 * The cycling methods step through the squad and skip players whose sprites fail to load, and the
 * kit methods also drive the lock and buy widgets.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ArabicSupport;
using ElmeNex.Core.Utils;

/// <summary>
/// Every sprite it drives must sit under this component's own GameObject, since each lookup uses
/// GetComponentsInChildren with inactive children included and matches renderers by their
/// transform's tag.
/// </summary>
public class PlayerLoader : MonoBehaviour
{
    #region Attributes

    /// <summary>
    /// Player found by the last LoadSelectedPlayer lookup. It is set to null at the start of every
    /// lookup and stays null when the number is not in the squad, so SelectedPlayerIsGoalkeeper,
    /// the cycling methods and the CPU kit branch of LoadClothesToPlayer need a lookup that
    /// succeeded.
    /// </summary>
    private PlayerObject selectedPlayer;

    /// <summary>
    /// Optional label; when it is null, neither LoadSelectedPlayer nor LoadEditorPlayer writes a
    /// name.
    /// </summary>
    public Text footballerName;
    /// <summary>
    /// When left unassigned, the first load looks up an Animator on this GameObject and keeps it
    /// for later loads.
    /// </summary>
    public Animator playerAnimator;
    /// <summary>
    /// Plays Show or Hide together with buttonBuy in BuyButtonLoader, and only when buyButtonLabel
    /// is assigned.
    /// </summary>
    public Animator lockAnimator;
    public Animator buttonBuy;
    /// <summary>
    /// Acts as the on/off switch for the whole buy widget: BuyButtonLoader returns at once when
    /// this is null, so neither animator is touched.
    /// </summary>
    public Text buyButtonLabel;
    /// <summary>
    /// When null, LoadPowerUp does nothing at all, including the write of cpuPowerUpPrivateName for
    /// the CPU side.
    /// </summary>
    public Image powerUpTexture;

    /// <summary>
    /// Start deactivates every entry, for the user's loader and the CPU's alike.
    /// </summary>
    public List<GameObject> playerSelection;
    /// <summary>
    /// Toggled only when the list has exactly three entries; for a goalkeeper only the first stays
    /// active, for any other player all three are active.
    /// </summary>
    public List<GameObject> EquipmentButtons;
    /// <summary>
    /// SelectButtonClothes plays Selected on the entry whose index matches and Deselected on all
    /// the others.
    /// </summary>
    public List<Animator> EquipmentButtonsAnimators;

    /// <summary>
    /// Holds the very list stored in Constants.playersDictionary, not a copy, and is set by
    /// DetectTeams; it stays null until DetectTeams runs, which is why the user cycling methods
    /// check it.
    /// </summary>
    private List<PlayerObject> userTeam;
    /// <summary>
    /// Same kind of reference as userTeam, for the opponent's squad; the CPU cycling methods read
    /// it without a null check, so DetectTeams must have run first.
    /// </summary>
    private List<PlayerObject> opponentTeam;

    /// <summary>
    /// Chooses the side for this loader. LoadSelectedPlayer has a parameter with the same name that
    /// hides this field inside it, while LoadClothesToPlayer, LoadPowerUp and Refresh read the
    /// field.
    /// </summary>
    public bool isCpu;
    /// <summary>
    /// Written by SetIsUnlocked: false for kit 0, and true for kit 1 or 2 while the slot has not
    /// unlocked that kit.
    /// </summary>
    public bool isEquipmentLocked;

    public AudioClip buttonSound;

    #endregion Attributes

    /// <summary>
    /// Adds missing kit entries for the two current teams: the user's team in UserEquipation and
    /// the opponent's in CpuEquipation. A missing key gets that team's value from slot.Equipation,
    /// or 0 when Equipation has none. Existing entries are kept, so a kit chosen earlier survives.
    /// Refresh and SurvivalInit read these dictionaries through the indexer, which throws
    /// KeyNotFoundException for an absent key, so this must run before them.
    /// </summary>
    public void UpdateKitsKeys()
    {
        if (!Blackboard.Instance.slot.UserEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexTeam].ID))
        {
            Blackboard.Instance.slot.UserEquipation[Constants.teams[Blackboard.Instance.IndexTeam].ID] =
                Blackboard.Instance.slot.Equipation.GetValueOrDefault(Constants.teams[Blackboard.Instance.IndexTeam].ID, 0);
        }
        // The opponent entry goes into a separate dictionary, so when IndexTeam and IndexOpponent
        // name the same team each side still keeps its own kit.
        if (!Blackboard.Instance.slot.CpuEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexOpponent].ID))
        {
            Blackboard.Instance.slot.CpuEquipation[Constants.teams[Blackboard.Instance.IndexOpponent].ID] =
                Blackboard.Instance.slot.Equipation.GetValueOrDefault(Constants.teams[Blackboard.Instance.IndexOpponent].ID, 0);
        }
    }

    #region Unity

    private void Awake()
    {
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so the squads, indexes and
    /// default player set up there already exist when Refresh redraws the player here.
    /// </summary>
    private void Start()
    {
        // In TeamChallenge with a team set, IndexTeam is moved to the custom player's team, and
        // its kit key added, before the first Refresh reads them.
        if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge && Blackboard.Instance.slot.PlayerTeamIndex != -1)
        {
            // IndexTeam becomes the position of the custom player's team in Constants.teams. This
            // needs GetTeamByID to return an element of that array, because a -1 from
            // Array.IndexOf is not a valid index for the lookups that follow.
            Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, Team.GetTeamByID(Blackboard.Instance.slot.CustomPlayer.TeamId));
            UpdateKitsKeys();
        }

        ConfigureWidgetPerGameMode();
	    Refresh();
    }

    /// <summary>
    /// Deactivates every object in playerSelection; the isCpu test makes no difference to the
    /// result.
    /// </summary>
    private void ConfigureWidgetPerGameMode()
    {
        if (isCpu)
        {
            foreach (GameObject gOB in playerSelection)
            {
                gOB.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject gOB in playerSelection)
            {
                gOB.SetActive(false);
            }
        }
    }

    /// <summary>
    /// On the main window only the user's default player is shown. Elsewhere the squads and
    /// indexes are prepared before any player is loaded.
    /// </summary>
    private void OnEnable()
    {
        // UpdateKitsKeys must come before the default loads and Refresh, which read the kit
        // dictionaries.
        UpdateKitsKeys();
        // Runs first so that userTeam and opponentTeam point at the current squads before
        // DetectPlayers, the default loaders or the cycling fallbacks read them.
        DetectTeams();
        // On the Main window only LoadDefaultPlayer runs, even on a loader with isCpu set, and no
        // power-up or index detection happens.
        if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.Main)
            LoadDefaultPlayer();
        else
        {
            // Snaps this side's stored shirt number to one that exists in the squad before
            // anything is drawn.
            DetectPlayers();
            LoadPowerUp();
            // In TeamChallenge nothing is drawn here; drawing is left to Refresh, which Start
            // calls on the first activation.
            if (Blackboard.Instance.gameMode != Blackboard.GameMode.TeamChallenge)
            {
                if (!isCpu) { LoadDefaultPlayer(); }
                else { LoadDefaultOpponent(); }
            }
        }
    }

    /// <summary>
    /// Cancels any Invoke pending on this component under the name BuyButtonDisablerDelayer.
    /// </summary>
    private void OnDestroy()
    {
        this.CancelInvoke("BuyButtonDisablerDelayer");
    }
    #endregion Unity

    /// <summary>
    /// Sets powerUpTexture to the stroked menu sprite of this side's power-up. The CPU side takes
    /// the name from EmblemFather.teamPowerups at indexOpponent and also records it in
    /// cpuPowerUpPrivateName. The user side formats SelectedPowerup with two digits, so 7 becomes
    /// "07", and takes privateName from the first powerUpsDictionary entry whose id equals that
    /// string. First throws InvalidOperationException when no entry matches.
    /// </summary>
    public void LoadPowerUp()
    {
        if (powerUpTexture != null)
        {
            string image;
            if (isCpu)
            {
                image = EmblemFather.teamPowerups[Blackboard.Instance.indexOpponent];
            }
            else
            {
                image = Constants.powerUpsDictionary
                    .Where(x => x["id"].Equals(Blackboard.Instance.slot.SelectedPowerup.ToString("D2")))
                    .First()["privateName"];
            }
            
            // For a private name N the path is PowerUps_Menu/N_Stroked. Resources.Load returns
            // null when nothing is stored there, and the sprite is then cleared.
            string resourcePath = "PowerUps_Menu/" + image + "_Stroked";
            powerUpTexture.sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;

            if (isCpu)
            {
                Blackboard.Instance.cpuPowerUpPrivateName = EmblemFather.teamPowerups[Blackboard.Instance.indexOpponent];
            }
        }
    }

    /// <summary>
    /// Public entry that redraws the CPU's stored player; it does exactly what LoadDefaultOpponent
    /// does.
    /// </summary>
    public void ShowOpponentPlayer()
    {
        LoadDefaultOpponent();
    }

    /// <summary>
    /// Draws the user's stored player. During an active tournament that has not ended, or an active
    /// league whose CurrentStage has not passed Stages.Count, that competition's team and shirt
    /// number first replace IndexTeam and userPlayerSelectedID. The kit comes from UserEquipation,
    /// or 0. If the player cannot be drawn it logs an error, moves to the next player that loads
    /// through UsersNextPlayer and opens an info popup 0.1 s later.
    /// </summary>
    public void LoadDefaultPlayer()
    {
        if(Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament &&
            Blackboard.Instance.slot.CurrentTournament.Active &&
            Blackboard.Instance.slot.CurrentTournament.CurrentPhase != Phase.Ended)
        {
            // The tournament team replaces IndexTeam, and userTeam is detected again for it. The
            // number is looked up there.
            Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, Blackboard.Instance.slot.CurrentTournament.PlayerTeam);
            // IndexTeam has just changed, so userTeam is fetched again for the tournament team's
            // squad before the number is searched in it.
            DetectTeams();
            PlayerObject playerInTeam = userTeam
                .Where(player => player.Number == Blackboard.Instance.slot.CurrentTournament.PlayerNumber)
                .FirstOrDefault();
            // A number that is not in the squad gives null from FirstOrDefault and -1 from
            // IndexOf, so the index falls back to 0.
            Blackboard.Instance.LeftPlayerIndex = userTeam.IndexOf(playerInTeam) != -1 ? userTeam.IndexOf(playerInTeam) : 0;
            // userPlayerSelectedID keeps the tournament number even when it was not found. For a
            // stored 23 missing from the squad, LeftPlayerIndex becomes 0, the load below fails on
            // 23, and UsersNextPlayer then moves on from index 0.
            Blackboard.Instance.userPlayerSelectedID = Blackboard.Instance.slot.CurrentTournament.PlayerNumber;
        }
        else if(Blackboard.Instance.gameMode == Blackboard.GameMode.League &&
            Blackboard.Instance.slot.CurrentLeague.Active &&
            Blackboard.Instance.slot.CurrentLeague.CurrentStage <= Blackboard.Instance.slot.CurrentLeague.Stages.Count)
        {
            // Same substitution as the tournament branch, for the league team; here the number is
            // assigned before it is searched.
            Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, Blackboard.Instance.slot.CurrentLeague.PlayerTeam);
            DetectTeams();
            Blackboard.Instance.userPlayerSelectedID = Blackboard.Instance.slot.CurrentLeague.PlayerNumber;
            PlayerObject playerInTeam = userTeam
                .Where(player => player.Number == Blackboard.Instance.slot.CurrentLeague.PlayerNumber)
                .FirstOrDefault();
            Blackboard.Instance.LeftPlayerIndex = userTeam.IndexOf(playerInTeam) != -1 ? userTeam.IndexOf(playerInTeam) : 0;
        }

        // slot.Clothes must be set before LoadSelectedPlayer, which reads it as the kit option for
        // the user side.
        Blackboard.Instance.slot.Clothes = Blackboard.Instance.slot.UserEquipation.GetValueOrDefault(Constants.teams[Blackboard.Instance.IndexTeam].ID, 0);

        if (!LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexTeam].ID, Blackboard.Instance.userPlayerSelectedID, false))
        {
            Debugger.LogError("Can't load player: " + Constants.teams[Blackboard.Instance.IndexTeam].ID + " " + Blackboard.Instance.userPlayerSelectedID);
            // UsersNextPlayer goes on from the current LeftPlayerIndex and wraps at the end of the
            // squad, so the fallback is the next player in squad order whose sprites load.
            UsersNextPlayer();

            // Invoke calls the method by name after 0.1 s, so the popup opens only once this call
            // chain has finished.
            Invoke("ReportTeamChangesUpdate", 0.1f);
        }
    }

    /// <summary>
    /// Opens the InfoPopup window and passes it the localized TEAM_UPDATES_MADE message and the OK
    /// label, in that order, as the configuration's list.
    /// </summary>
    private void ReportTeamChangesUpdate()
    {
        string messageInfo = Localization.Get("TEAM_UPDATES_MADE");
        string messageInfoButton = Localization.Get("OK");
        WindowViewConfiguration windowViewConfig = new WindowViewConfiguration(WindowContext.None, 
            new List<object> { messageInfo, messageInfoButton });
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, windowViewConfig);
    }

    /// <summary>
    /// Redraws this side from Blackboard. The user side loads userPlayerSelectedID from its team's
    /// squad and then reapplies the stored kit through PlayerClothes. The CPU side picks a new
    /// random opponent with SurvivalInit in TeamChallenge, and otherwise loads cpuPlayerSelectedID
    /// and applies the stored CPU kit. The kit dictionaries are read through the indexer, so
    /// UpdateKitsKeys must already have added the current keys.
    /// </summary>
    public void Refresh()
    {
        if(!isCpu)
        {
            // This load uses whatever slot.Clothes holds. The next line then applies the kit
            // stored for the team and sets slot.Clothes, so the kit that stays is the one in the
            // dictionary.
            LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexTeam].ID, Blackboard.Instance.userPlayerSelectedID, isCpu);
            PlayerClothes(Blackboard.Instance.slot.UserEquipation[Constants.teams[Blackboard.Instance.IndexTeam].ID]);
        }
        else // isCpu = True
        {
            if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            {
                SurvivalInit();
            }
            else
            {
                // The load uses the current EnemyClothes, and CPUClothes then replaces it with the
                // kit stored for the opponent's team.
                LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexOpponent].ID, Blackboard.Instance.cpuPlayerSelectedID, isCpu);
                CPUClothes(Blackboard.Instance.slot.CpuEquipation[Constants.teams[Blackboard.Instance.IndexOpponent].ID]);
            }
        }
    }

    /// <summary>
    /// Picks the CPU player at random from the opponent's squad and prefers Custom players: their
    /// indexes are collected, and every index is used only when there is none. Random.Range with
    /// int bounds leaves out the upper bound, so for indexes [2, 5] rand is 0 or 1 and the pick is
    /// player 2 or player 5. An empty squad leaves indexes empty, and reading indexes[0] then
    /// throws.
    /// </summary>
    private void SurvivalInit()
    {
        List<PlayerObject> opponentPlayers = Constants.playersDictionary[Constants.teams[Blackboard.Instance.IndexOpponent].ID];
        List<int> indexes = new List<int>();

        for (int i = 0; i < opponentPlayers.Count; i++)
        {
            if (opponentPlayers[i].Custom)
            {
                indexes.Add(i);
            }
        }

        if (indexes.Count == 0)
        {
            for (int i = 0; i < opponentPlayers.Count; i++)
            {
                indexes.Add(i);
            }
        }

        int rand = UnityEngine.Random.Range(0, indexes.Count);
        Blackboard.Instance.cpuPlayerSelectedID = opponentPlayers[indexes[rand]].Number;

        // EnemyClothes is set before the load so the body sprites drawn in the loop already use
        // the stored CPU kit.
        Blackboard.Instance.slot.EnemyClothes = Blackboard.Instance.slot.CpuEquipation.GetValueOrDefault(Constants.teams[Blackboard.Instance.IndexOpponent].ID, 0);

        LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexOpponent].ID, Blackboard.Instance.cpuPlayerSelectedID, true);
        // The CpuEquipation indexer needs the opponent key that UpdateKitsKeys adds; CPUClothes
        // also sets EnemyClothes again and updates the lock widgets.
        CPUClothes(Blackboard.Instance.slot.CpuEquipation[Constants.teams[Blackboard.Instance.IndexOpponent].ID]);
    }

    /// <summary>
    /// Draws the CPU's stored player with the stored CPU kit, or kit 0 when none is stored. If the
    /// draw fails, CPUsNextPlayer moves to the next opponent that loads. Unlike the user path,
    /// there is no log and no popup, and opponentTeam must already be set by DetectTeams for that
    /// fallback.
    /// </summary>
    public void LoadDefaultOpponent()
    {
        Blackboard.Instance.slot.EnemyClothes = Blackboard.Instance.slot.CpuEquipation.GetValueOrDefault(Constants.teams[Blackboard.Instance.IndexOpponent].ID, 0);

        if (!LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexOpponent].ID, Blackboard.Instance.cpuPlayerSelectedID, true))
        {
            CPUsNextPlayer();
        }
    }

    /// <summary>
    /// Turns LeftPlayerIndex into userPlayerSelectedID and tries to draw that player. On success it
    /// writes the number to the active league or tournament so the competition keeps the choice.
    /// These checks only test Active, while LoadDefaultPlayer also checks the stage or phase. The
    /// load result is returned so the cycling methods can skip players that fail.
    /// </summary>
    private bool SaveCurrentPlayer()
    {
        Blackboard.Instance.userPlayerSelectedID = userTeam[Blackboard.Instance.LeftPlayerIndex].Number;
        bool isLoadSelectedPlayer = LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexTeam].ID, Blackboard.Instance.userPlayerSelectedID, false);

        if (isLoadSelectedPlayer)
        {
            if (Blackboard.Instance.gameMode == Blackboard.GameMode.League
                && Blackboard.Instance.slot.CurrentLeague.Active)
            {
                Blackboard.Instance.slot.CurrentLeague.PlayerNumber = Blackboard.Instance.userPlayerSelectedID;
            }
            else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament
                && Blackboard.Instance.slot.CurrentTournament.Active)
            {
                Blackboard.Instance.slot.CurrentTournament.PlayerNumber = Blackboard.Instance.userPlayerSelectedID;
            }
        }

        return isLoadSelectedPlayer;
    }

    /// <summary>
    /// Finds the player with the given shirt number in the given team's squad and rebuilds every
    /// tagged child sprite, returning false when the number is missing or a face sprite fails to
    /// load. In TeamChallenge the user side always draws the editor player and reports success. The
    /// parameter isCpu selects the kit option (EnemyClothes or Clothes) and the clothes method used
    /// for goalkeepers. After the loop the kit is applied again and a random menu animation starts.
    /// </summary>
    public bool LoadSelectedPlayer(string playersTeam, int number, bool isCpu)
    {
        if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge && !isCpu)
        {
            LoadEditorPlayer();
            return true;
        }

        bool correct = true;
        int option;
        if (isCpu)
        {
            option = Blackboard.Instance.slot.EnemyClothes;
        }
        else
        {
            option = Blackboard.Instance.slot.Clothes;
        }

        // Cleared first so a failed lookup leaves selectedPlayer null rather than pointing at the
        // player from before.
        selectedPlayer = null;
        // The first player with the number wins; the dictionary indexer throws
        // KeyNotFoundException when playersTeam is not a key.
        foreach (PlayerObject player in Constants.playersDictionary[playersTeam])
        {
            if (player.Number == number)
            {
                selectedPlayer = player;
                break;
            }
        }
        if (selectedPlayer == null)
        {
            return false;
        }

        if (footballerName != null)
        {
            footballerName.text = selectedPlayer.NickName;
        }

        // Custom players keep their sprites in a folder named after the team and the two-digit
        // number, so team T and number 7 give T_07.
        string twoDigitNumber = number.ToString("D2");

        // Inactive children are included so the hidden expression sprites are found and updated as
        // well.
        SpriteRenderer[] childrenSpriteRenderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        // A goalkeeper is forced to kit 0 through CPUClothes or PlayerClothes, which also stores 0
        // as that side's kit for the team, sets Clothes or EnemyClothes to 0 and hides the buy
        // widgets. The local option keeps its earlier value, but the goalkeeper branches below
        // never read it.
        if (selectedPlayer.GoalKeeper)
        {
            if (isCpu) { CPUClothes(0); }
            else { PlayerClothes(0); }
            if(this.EquipmentButtons.Count == 3)
            {
                this.EquipmentButtons[0].SetActive(true);
                this.EquipmentButtons[1].SetActive(false);
                this.EquipmentButtons[2].SetActive(false);
            }
        }
        else
        {
            if(this.EquipmentButtons.Count == 3)
            {
                this.EquipmentButtons[0].SetActive(true);
                this.EquipmentButtons[1].SetActive(true);
                this.EquipmentButtons[2].SetActive(true);
            }
        }

        foreach (SpriteRenderer spriteR in childrenSpriteRenderers)
        {
            // The hair sprite is always cleared first. A new one is loaded only for stock players
            // whose Hair is neither NONE_HAIR nor No_Hair, so custom players and both of these
            // values end with no hair. A missing hair asset does not make the load fail.
            if (spriteR.transform.tag == "Hair")
            {
                spriteR.sprite = null;
                if (selectedPlayer.Custom == false && selectedPlayer.Hair != "NONE_HAIR")
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    if (selectedPlayer.Hair != "No_Hair")
                    {
                        string resourcePath = "Tex/BodyParts/Hairs/" + selectedPlayer.Hair;
                        Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                        spriteR.sprite = sprite;
                    }
                }
            }
            else if (spriteR.transform.tag == "Head")
            {
                // Custom players load from their own folder under Tex/Team/EURO/<team>/Players,
                // stock players from the shared Tex/BodyParts/Heads folder. Either way a null
                // result sets correct to false.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/"  + selectedPlayer.Head;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Heads/" + selectedPlayer.Head;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Eye_Normal")
            {
                // Only the custom branch sets this object active; for a stock player its active
                // state is left as it was.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Eyes;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(true);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Eye_Angry")
            {
                // Expression variants are built from the Normal name by replacing every "Normal"
                // in it, so a name like X_Normal becomes X_Angry. The variant object is hidden in
                // both branches, and a failed load still counts as a failure even though the
                // sprite is not shown.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Eye_Happy")
            {
                // Built the same way with "Happy" and likewise hidden.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Mouth_Angry")
            {
                // Mouth variants follow the same replacement rule as the eyes: Angry here, Happy
                // and Mouth in the next two tags. All three are hidden in both branches.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Mouth_Happy")
            {
                // Derived with "Happy" and hidden in both branches.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Mouth_Mouth")
            {
                // The replacement word is "Mouth", so X_Normal becomes X_Mouth; hidden in both
                // branches.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(false);
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Mouth_Normal")
            {
                // This is set active in both branches, so after a load the normal mouth is the one
                // shown, next to the hidden variants.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Mouth;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(true);
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                    spriteR.gameObject.SetActive(true);
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Nose")
            {
                // Same custom or stock folder choice as Head; a null sprite sets correct to false.
                if (selectedPlayer.Custom)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + twoDigitNumber + "/" + selectedPlayer.Nose;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    string resourcePath = "Tex/BodyParts/Noses/" + selectedPlayer.Nose;
                    Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                if (spriteR.sprite == null)
                {
                    correct = false;
                }
            }
            else if (spriteR.transform.tag == "Beard")
            {
                // The beard never changes the return value. For stock players the renderer is
                // cleared and then, for any non-null Beard other than No_Beard, loaded from
                // Tex/BodyParts/Beards. Custom players always end with no beard sprite.
                if (selectedPlayer.Custom == false)
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                    if (selectedPlayer.Beard != null || selectedPlayer.Beard == string.Empty)
                    {
                        if (selectedPlayer.Beard != "No_Beard")
                        {
                            string resourcePath = "Tex/BodyParts/Beards/" + selectedPlayer.Beard;
                            Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                        }
                    }
                }
                else
                {
                    spriteR.sprite = null;
                    Resources.UnloadAsset(spriteR.sprite);
                }
            }
            else if (spriteR.transform.tag == "Arm_Left")
            {
                // Skin paths join SkinColor and the part's variant with no separator and end with
                // the tag as file name, so SkinColor S and Arm_Left A give
                // Tex/BodyParts/Skins/SA/Arm_Left. Skin parts never set correct to false.
                spriteR.sprite = null;
                Resources.UnloadAsset(spriteR.sprite);
                string resourcePath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Arm_Left + "/" + spriteR.transform.tag;
                Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                spriteR.sprite = sprite;
            }
            else if (spriteR.transform.tag == "Arm_Right")
            {
                // Same skin path rule, with Arm_Right as variant and file name.
                spriteR.sprite = null;
                Resources.UnloadAsset(spriteR.sprite);
                string resourcePath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Arm_Right + "/" + spriteR.transform.tag;
                Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                spriteR.sprite = sprite;
            }
            else if (spriteR.transform.tag == "Hand_Left")
            {
                // Goalkeepers get the Glove_Left file from the same skin folder instead of
                // Hand_Left.
                spriteR.sprite = null;
                Resources.UnloadAsset(spriteR.sprite);
                string resourcePath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Hand_Left + "/" + ((selectedPlayer.GoalKeeper) ? "Glove_Left" : spriteR.transform.tag);
                Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                spriteR.sprite = sprite;
            }
            else if (spriteR.transform.tag == "Hand_Right")
            {
                // Goalkeepers get Glove_Right from the skin folder instead of Hand_Right.
                spriteR.sprite = null;
                Resources.UnloadAsset(spriteR.sprite);
                string resourcePath = "Tex/BodyParts/Skins/"  + selectedPlayer.SkinColor + selectedPlayer.Hand_Right + "/" + ((selectedPlayer.GoalKeeper) ? "Glove_Right" : spriteR.transform.tag);
                Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                spriteR.sprite = sprite;
            }
            else if (spriteR.transform.tag == "Leg_Left")
            {
                // Same skin path rule as the arms, with the leg variant and tag.
                spriteR.sprite = null;
                Resources.UnloadAsset(spriteR.sprite);
                string resourcePath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Leg_Left + "/" + spriteR.transform.tag;
                Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                spriteR.sprite = sprite;
            }
            else if (spriteR.transform.tag == "Leg_Right")
            {
                spriteR.sprite = null;
                Resources.UnloadAsset(spriteR.sprite);
                string resourcePath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Leg_Right + "/" + spriteR.transform.tag;
                Sprite sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                spriteR.sprite = sprite;
            }
            else if (spriteR.transform.tag == "Body")
            {
                // Kit parts pick a folder: goalkeepers always use Cloth/Portero, while outfield
                // players use Cloth for option 0 and any value outside 1 and 2, Cloth/2a
                // Equipacion for 1 and Cloth/3a Equipacion for 2. The file name is TeamId_tag,
                // where TeamId comes from the player record and not from playersTeam.
                string resourcePath;
                Sprite sprite;
                if (selectedPlayer.GoalKeeper)
                {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
		        else
		        {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
		        }
            }
            else if (spriteR.transform.tag == "Shorts_Right")
            {
                // Same folder rule as Body, with the tag as suffix.
                string resourcePath;
                Sprite sprite;
                if (selectedPlayer.GoalKeeper)
                {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                else
                {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
                }
            }
            else if (spriteR.transform.tag == "Shorts_Left")
            {
                // Same folder rule as Body, with the tag as suffix.
                string resourcePath;
                Sprite sprite;
                if (selectedPlayer.GoalKeeper)
                {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                else
                {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
                }
            }
            else if (spriteR.transform.tag == "Foot_Left")
            {
                // Both foot tags load the one file TeamId_Foot, so the two feet share a sprite;
                // the folder rule is the same as for Body.
                string resourcePath;
                Sprite sprite;
                if (selectedPlayer.GoalKeeper)
                {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + "Foot";
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                else
                {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
                }
            }
            else if (spriteR.transform.tag == "Foot")
            {
                // Loads the same TeamId_Foot file as Foot_Left.
                string resourcePath;
                Sprite sprite;
                if (selectedPlayer.GoalKeeper)
                {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + "Foot";
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                    spriteR.sprite = sprite;
                }
                else
                {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + "Foot";
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
                }
            }
            else if (spriteR.transform.tag == "Shoulder_Left")
            {
		        // Same folder rule as Body, with the tag as suffix.
		        string resourcePath;
		        Sprite sprite;
		        if (selectedPlayer.GoalKeeper)
		        {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
				    spriteR.sprite = sprite;
		        }
                else
                {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
		        }
            }
            else if (spriteR.transform.tag == "Shoulder_Right")
            {
		        // Same folder rule as Body, with the tag as suffix.
		        string resourcePath;
		        Sprite sprite;
		        if (selectedPlayer.GoalKeeper)
		        {
                    resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                    sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
				    spriteR.sprite = sprite;
		        }
                else
                {
                    switch (option)
                    {
                        case 0:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 1:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        case 2:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                        default:
                            resourcePath = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteR.transform.tag;
                            sprite = Resources.Load(resourcePath, typeof(Sprite)) as Sprite;
                            spriteR.sprite = sprite;
                            break;
                    }
		        }
            }

            // The loop stops at the first face part that fails. Renderers later in the array keep
            // the sprites they had, and the false result lets the cycling methods try another
            // player.
            if (correct == false)
            {
                break;
            }
        }

        // Applies the kit again through LoadClothesToPlayer, which builds its paths from this
        // side's team in Constants.teams and so replaces the kit sprites set in the loop. The
        // option is picked here by the parameter, while LoadClothesToPlayer picks the team by the
        // field isCpu.
        if (!isCpu)
        {
            LoadClothesToPlayer(Blackboard.Instance.slot.Clothes);
        }
        else
        {
            LoadClothesToPlayer(Blackboard.Instance.slot.EnemyClothes);
        }

        // Without an Animator here or on this GameObject, the calls below throw.
        if(playerAnimator == null)
        {
            playerAnimator = this.gameObject.GetComponent<Animator>();
        }
        // Random.Range on ints leaves out the upper bound, so InitAnimationMenuType gets a value
        // from 0 to 5 before the trigger fires.
        playerAnimator.SetInteger("InitAnimationMenuType", UnityEngine.Random.Range(0, 6));
        playerAnimator.SetTrigger("InitAnimationMenu");

        return correct;
    }

    /// <summary>
    /// Draws the player built in the editor and then calls Blackboard.LoadPlayersInfo.
    /// </summary>
    public void PodiumLoadEditorPlayer()
    {
        LoadEditorPlayer();
        Blackboard.Instance.LoadPlayersInfo();
    }

    /// <summary>
    /// Builds the player from the PlayerEditorFather selections. Each selection is a full Resources
    /// path, loaded onto the renderer whose tag matches the body tag's name. Expression variants
    /// use the same Normal replacement as LoadSelectedPlayer. Unlike that method it never reports a
    /// failure, changes no active states and leaves selectedPlayer as it was.
    /// </summary>
    private void LoadEditorPlayer()
    {
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Head.ToString(), PlayerEditorFather.headSelected);

        // A selection that contains No_Hair clears every Hair renderer instead of loading a
        // sprite.
        if (PlayerEditorFather.hairSelected.Contains("No_Hair"))
            LoadNothingToPlayer(PlayerEditorFather.bodyTag.Hair.ToString());
        else
            LoadAssetToPlayer(PlayerEditorFather.bodyTag.Hair.ToString(), PlayerEditorFather.hairSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Eye_Normal.ToString(), PlayerEditorFather.eyesSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Eye_Angry.ToString(), PlayerEditorFather.eyesSelected.Replace("Normal", "Angry"));
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Eye_Happy.ToString(), PlayerEditorFather.eyesSelected.Replace("Normal", "Happy"));

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Nose.ToString(), PlayerEditorFather.noseSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Normal.ToString(), PlayerEditorFather.mouthSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Angry.ToString(), PlayerEditorFather.mouthSelected.Replace("Normal", "Angry"));
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Happy.ToString(), PlayerEditorFather.mouthSelected.Replace("Normal", "Happy"));
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Mouth.ToString(), PlayerEditorFather.mouthSelected.Replace("Normal", "Mouth"));
        
        // A selection that contains No_Beard clears every Beard renderer instead of loading a
        // sprite.
        if (PlayerEditorFather.beardSelected.Contains("No_Beard"))
            LoadNothingToPlayer(PlayerEditorFather.bodyTag.Beard.ToString());
        else
            LoadAssetToPlayer(PlayerEditorFather.bodyTag.Beard.ToString(), PlayerEditorFather.beardSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Leg_Left.ToString(), PlayerEditorFather.leftLegSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Leg_Right.ToString(), PlayerEditorFather.rightLegSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Arm_Left.ToString(), PlayerEditorFather.leftArmSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Arm_Right.ToString(), PlayerEditorFather.rightArmSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Hand_Left.ToString(), PlayerEditorFather.leftHandSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Hand_Right.ToString(), PlayerEditorFather.rightHandSelected);

        // A PlayerTeamIndex of -1 calls LoadClothesToPlayer with -1, which in TeamChallenge puts
        // on the fixed neutral kit. Outside TeamChallenge -1 reaches the default case, the Cloth
        // folder kit. Otherwise the editor kit index is copied into slot.Clothes and applied.
        if (Blackboard.Instance.slot.PlayerTeamIndex == -1)
            LoadClothesToPlayer(-1);
        else
        {
            Blackboard.Instance.slot.Clothes = Blackboard.Instance.slot.EditorPlayerEQ;
            LoadClothesToPlayer(Blackboard.Instance.slot.Clothes);
        }

        // The name comes from slot.EditorPlayerName and not from a squad record.
        if (footballerName != null)
            footballerName.GetComponent<Text>().text = Blackboard.Instance.slot.EditorPlayerName;

        if (playerAnimator == null)
        {
            playerAnimator = this.gameObject.GetComponent<Animator>();
        }
        playerAnimator.SetInteger("InitAnimationMenuType", UnityEngine.Random.Range(0, 6));
        playerAnimator.SetTrigger("InitAnimationMenu");
    }

    /// <summary>
    /// Puts the seven kit sprites on the rig through LoadAssetToPlayer: Body, both shorts, both
    /// shoulders, Foot_Left and Foot. The field isCpu picks the team: IndexTeam for the user,
    /// IndexOpponent for the CPU. Goalkeepers get the Portero kit whatever option says. Other
    /// players get option 1 or 2 from the 2a or 3a Equipacion folder, and any other value,
    /// negatives included, from Cloth.
    /// </summary>
    private void LoadClothesToPlayer(int option)
    {
        if (!isCpu)
        {
            // A user without a team in TeamChallenge gets a fixed set from the NEUTRAL folder and
            // the Val team's shorts, whatever option is.
            if (Blackboard.Instance.slot.PlayerTeamIndex == -1 && Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            {
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Body");
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), "Tex/Team/EURO/Val/Cloth/Val_Shorts_Left");
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), "Tex/Team/EURO/Val/Cloth/Val_Shorts_Right");
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Shoulder_Left");
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Shoulder_Right");
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Foot");
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Foot");
            }
            else
            {
                string path;
                string id = Constants.teams[Blackboard.Instance.IndexTeam].ID;
                // selectedPlayer is checked for null only on this user side; the CPU branch below
                // reads GoalKeeper directly, so a CPU kit change needs a player already loaded.
                if (selectedPlayer != null && selectedPlayer.GoalKeeper)
                {
                    // An enum value joined into a string gives its name, so team ID T with Body
                    // gives Tex/Team/EURO/T/Cloth/Portero/T_Body.
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                    // Foot_Left and Foot both receive the one T_Foot sprite.
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                    path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                }
                else
                {
                    switch (option)
                    {
                        case 0:
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                            break;
                        case 1:
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                            break;
                        case 2:
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                            break;
                        default:
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                            path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                            break;
                    }
                }
            }
        }
        else
        {
            string path;
            // The CPU side builds the same paths from the opponent's team ID, with no neutral
            // case.
            string id = Constants.teams[Blackboard.Instance.IndexOpponent].ID;
            if (selectedPlayer.GoalKeeper)
            {
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                path = "Tex/Team/EURO/" + id + "/Cloth/Portero/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
            }
            else
            {
                switch (option)
                {
                    case 0:
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                        break;
                    case 1:
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/2a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                        break;
                    case 2:
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/3a Equipacion/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                        break;
                    default:
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Body;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shorts_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Left;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Shoulder_Right;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);
                        path = "Tex/Team/EURO/" + id + "/Cloth/" + id + "_" + PlayerEditorFather.ClothesTag.Foot;
                        LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Loads assetPath as a Sprite and gives it to the first child renderer, inactive ones
    /// included, whose tag equals tag; other renderers with that tag are not changed. The new
    /// sprite is loaded before the old one is passed to Resources.UnloadAsset and replaced. A path
    /// that loads nothing leaves the renderer empty, and a tag with no match changes nothing.
    /// </summary>
    private void LoadAssetToPlayer(string tag, string assetPath)
    {
        SpriteRenderer[] childrenSpriteRenderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (SpriteRenderer spriteR in childrenSpriteRenderers)
        {
            if (spriteR.transform.tag == tag)
            {
                Sprite sprite = Resources.Load(assetPath, typeof(Sprite)) as Sprite;
                Resources.UnloadAsset(spriteR.sprite);
                spriteR.sprite = null;
                spriteR.sprite = sprite;
                break;
            }
        }
    }

    /// <summary>
    /// Clears every renderer with the tag, where LoadAssetToPlayer stops at the first match.
    /// </summary>
    private void LoadNothingToPlayer(string tag)
    {
        SpriteRenderer[] childrenSpriteRenderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (SpriteRenderer spriteR in childrenSpriteRenderers)
        {
            if (spriteR.transform.tag == tag)
            {
                Resources.UnloadAsset(spriteR.sprite);
                spriteR.sprite = null;
            }
        }
    }

    /// <summary>
    /// Steps LeftPlayerIndex back one and wraps from 0 to the last index, calling itself again
    /// until SaveCurrentPlayer draws a player. In a squad of 4 starting at index 1 it tries 0, then
    /// 3, then 2. It needs at least one player in the squad who loads. On success the player is
    /// drawn once more with selectedPlayer.TeamId as the squad key.
    /// </summary>
    public void UsersPreviousPlayer()
    {
        // Without userTeam the squads are detected and the default player drawn first, and that
        // may itself step forward before this step back runs.
        if (userTeam == null)
        {
            DetectTeams();
            LoadDefaultPlayer();
        }
        Blackboard.Instance.LeftPlayerIndex--;
        if (Blackboard.Instance.LeftPlayerIndex < 0)
        {
            Blackboard.Instance.LeftPlayerIndex = userTeam.Count - 1;
        }

        if (!SaveCurrentPlayer())
        {
            UsersPreviousPlayer();
        }
        else
        {
            Blackboard.Instance.userPlayerSelectedID = userTeam[Blackboard.Instance.LeftPlayerIndex].Number;
            Debugger.LogVerbose("Detected left player " + Blackboard.Instance.userPlayerSelectedID + " with index: " + Blackboard.Instance.LeftPlayerIndex);
            // Draws the same number again, this time with the player record's TeamId as the squad
            // key, so that ID must also be a key of playersDictionary.
            LoadSelectedPlayer(selectedPlayer.TeamId, userTeam[Blackboard.Instance.LeftPlayerIndex].Number, false);
        }
    }

    /// <summary>
    /// Mirror of UsersPreviousPlayer going forward. In a squad of 4 the index goes from 3 to 4,
    /// which equals Count and wraps to 0. It is also the fallback LoadDefaultPlayer uses when the
    /// stored player cannot be drawn.
    /// </summary>
    public void UsersNextPlayer()
    {
        if (userTeam == null)
        {
            DetectTeams();
            LoadDefaultPlayer();
        }
        Blackboard.Instance.LeftPlayerIndex++;
        if (Blackboard.Instance.LeftPlayerIndex == userTeam.Count)
        {
            Blackboard.Instance.LeftPlayerIndex = 0;
        }

        if (!SaveCurrentPlayer())
        {
            UsersNextPlayer();
        }
        else
        {
            Blackboard.Instance.userPlayerSelectedID = userTeam[Blackboard.Instance.LeftPlayerIndex].Number;
            Debugger.LogVerbose("Detected left player " + Blackboard.Instance.userPlayerSelectedID + " with index: " + Blackboard.Instance.LeftPlayerIndex);
            LoadSelectedPlayer(selectedPlayer.TeamId, userTeam[Blackboard.Instance.LeftPlayerIndex].Number, false);
        }
    }

    /// <summary>
    /// Points userTeam and opponentTeam at the squad lists stored for the current IndexTeam and
    /// IndexOpponent. It has to run again whenever either index changes, as LoadDefaultPlayer does
    /// after replacing IndexTeam.
    /// </summary>
    public void DetectTeams()
    {
        userTeam = Constants.playersDictionary[Constants.teams[Blackboard.Instance.IndexTeam].ID];
        opponentTeam = Constants.playersDictionary[Constants.teams[Blackboard.Instance.IndexOpponent].ID];
    }

    /// <summary>
    /// Turns this side's stored shirt number into a squad index. If the number is missing it uses
    /// index 0 and overwrites the stored number with that player's, so a stored 99 in a squad
    /// without 99 becomes the first player's number. For an empty squad the read at index 0 throws.
    /// </summary>
    public void DetectPlayers()
    {
        if (isCpu)
        {
            PlayerObject playerInTeam = opponentTeam
                .Where(player => player.Number == Blackboard.Instance.cpuPlayerSelectedID)
                .FirstOrDefault();

            Blackboard.Instance.RightPlayerIndex = opponentTeam.IndexOf(playerInTeam) != -1 ? opponentTeam.IndexOf(playerInTeam) : 0;

            Blackboard.Instance.cpuPlayerSelectedID = opponentTeam[Blackboard.Instance.RightPlayerIndex].Number;
        }
        else
        {
            PlayerObject playerInTeam = userTeam
                .Where(player => player.Number == Blackboard.Instance.userPlayerSelectedID)
                .FirstOrDefault();
            Blackboard.Instance.LeftPlayerIndex = userTeam.IndexOf(playerInTeam) != -1 ? userTeam.IndexOf(playerInTeam) : 0;

            Blackboard.Instance.userPlayerSelectedID = userTeam[Blackboard.Instance.LeftPlayerIndex].Number;
        }
    }

    /// <summary>
    /// Stores the kit choice only when equipmentIndex already equals the side's current kit. In
    /// TeamChallenge the user's choice always goes to EditorPlayerEQ.
    /// </summary>
    public void SelectEquipment(int equipmentIndex)
    {
        // The user branch needs slot.Clothes to equal equipmentIndex already, which PlayerClothes
        // sets through LocksManager, so it only saves a kit that is already on screen.
        if (!isCpu && Blackboard.Instance.slot.Clothes == equipmentIndex && Blackboard.Instance.gameMode != Blackboard.GameMode.TeamChallenge)
        {
            if(Blackboard.Instance.slot.UserEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexTeam].ID))
            {
                Blackboard.Instance.slot.UserEquipation[Constants.teams[Blackboard.Instance.IndexTeam].ID] = equipmentIndex;
            }
            else
            {
                // Add runs only after ContainsKey returned false, so it cannot throw for a
                // duplicate key.
                Blackboard.Instance.slot.UserEquipation.Add(Constants.teams[Blackboard.Instance.IndexTeam].ID, equipmentIndex);
            }
        }
        else if (!isCpu && Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            Blackboard.Instance.slot.EditorPlayerEQ = equipmentIndex;
        }
        else if (isCpu && Blackboard.Instance.slot.EnemyClothes == equipmentIndex)
        {
            // The CPU branch has no game mode check and compares equipmentIndex with EnemyClothes.
            if (Blackboard.Instance.slot.CpuEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexOpponent].ID))
            {
                Blackboard.Instance.slot.CpuEquipation[Constants.teams[Blackboard.Instance.IndexOpponent].ID] = equipmentIndex;
            }
            else
            {
                Blackboard.Instance.slot.CpuEquipation.Add(Constants.teams[Blackboard.Instance.IndexOpponent].ID, equipmentIndex);
            }
        }
    }

    /// <summary>
    /// Same wrap and retry as UsersPreviousPlayer, on RightPlayerIndex and opponentTeam, loading
    /// directly through LoadSelectedPlayer with the CPU kit. It has no null check for opponentTeam
    /// and needs at least one opponent who loads.
    /// </summary>
    public void CPUsPreviousPlayer()
    {
        Blackboard.Instance.RightPlayerIndex--;
		if (Blackboard.Instance.RightPlayerIndex < 0)
        {
            Blackboard.Instance.RightPlayerIndex = opponentTeam.Count - 1;
        }

        Blackboard.Instance.cpuPlayerSelectedID = opponentTeam[Blackboard.Instance.RightPlayerIndex].Number;

        if (!LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexOpponent].ID, Blackboard.Instance.cpuPlayerSelectedID, true))
        {
            CPUsPreviousPlayer();
        }
        else
        {
            Blackboard.Instance.cpuPlayerSelectedID = opponentTeam[Blackboard.Instance.RightPlayerIndex].Number;
            LoadSelectedPlayer(selectedPlayer.TeamId, opponentTeam[Blackboard.Instance.RightPlayerIndex].Number, true);
        }
    }

    /// <summary>
    /// Steps forward through opponentTeam and wraps to 0 when the index reaches Count, retrying
    /// until a player loads. LoadDefaultOpponent uses it as its fallback.
    /// </summary>
    public void CPUsNextPlayer()
    {
        Blackboard.Instance.RightPlayerIndex++;
        if (Blackboard.Instance.RightPlayerIndex == opponentTeam.Count)
        {
            Blackboard.Instance.RightPlayerIndex = 0;
        }

        Blackboard.Instance.cpuPlayerSelectedID = opponentTeam[Blackboard.Instance.RightPlayerIndex].Number;

        if (!LoadSelectedPlayer(Constants.teams[Blackboard.Instance.IndexOpponent].ID, Blackboard.Instance.cpuPlayerSelectedID, true))
        {
            CPUsNextPlayer();
        }
        else
        {
            Blackboard.Instance.cpuPlayerSelectedID = opponentTeam[Blackboard.Instance.RightPlayerIndex].Number;
            LoadSelectedPlayer(selectedPlayer.TeamId, opponentTeam[Blackboard.Instance.RightPlayerIndex].Number, true);
        }
    }

    /// <summary>
    /// Saves the user's kit, into EditorPlayerEQ in TeamChallenge and otherwise into UserEquipation
    /// for the current team, and then updates isEquipmentLocked.
    /// </summary>
    private void SetUserClothes(int index) 
    {
        if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge && !isCpu)
        {
            Blackboard.Instance.slot.EditorPlayerEQ = index;
        }
        else
        {
            if(Blackboard.Instance.slot.UserEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexTeam].ID))
            {
                Blackboard.Instance.slot.UserEquipation[Constants.teams[Blackboard.Instance.IndexTeam].ID] = index;
            }
            else
            {
                Blackboard.Instance.slot.UserEquipation.Add(Constants.teams[Blackboard.Instance.IndexTeam].ID, index);
            }
        }
        SetIsUnlocked(index);
    }

    /// <summary>
    /// Saves the CPU's kit under the opponent's team ID and updates isEquipmentLocked; unlike the
    /// user side, there is no TeamChallenge case.
    /// </summary>
    private void SetCPUClothes(int index)
    {
        if(Blackboard.Instance.slot.CpuEquipation.ContainsKey(Constants.teams[Blackboard.Instance.IndexOpponent].ID))
        {
            Blackboard.Instance.slot.CpuEquipation[Constants.teams[Blackboard.Instance.IndexOpponent].ID] = index;
        }
        else
        {
            Blackboard.Instance.slot.CpuEquipation.Add(Constants.teams[Blackboard.Instance.IndexOpponent].ID, index);
        }

        SetIsUnlocked(index);
    }

    /// <summary>
    /// Kit 0 is never locked, and kits 1 and 2 are locked while their unlock flag in the slot is
    /// false. Any other index leaves isEquipmentLocked as it was.
    /// </summary>
    private void SetIsUnlocked(int index)
    {
        switch (index)
        {
            case 0:
                this.isEquipmentLocked = false;
                break;
            case 1:
                this.isEquipmentLocked = !Blackboard.Instance.slot.SecondEquipmentUnlocked;
                break;
            case 2:
                this.isEquipmentLocked = !Blackboard.Instance.slot.ThirdEquipmentUnlocked;
                break;
        }
    }

    /// <summary>
    /// Applies kit index to the user side in three steps: LocksManager updates the buy and lock
    /// widgets and sets slot.Clothes, LoadClothesToPlayer swaps the kit sprites, and SetUserClothes
    /// saves the choice. A locked kit is still shown and saved; only the widgets and
    /// isEquipmentLocked mark it as locked.
    /// </summary>
    public void PlayerClothes(int index)
    {
        LocksManager(index, false);

        this.LoadClothesToPlayer(index);
        this.SetUserClothes(index);
    }

    /// <summary>
    /// Same three steps for the CPU side. LocksManager sets EnemyClothes, and SetCPUClothes saves
    /// into CpuEquipation.
    /// </summary>
    public void CPUClothes(int index)
    {
        LocksManager(index, true);

        this.LoadClothesToPlayer(index);
        this.SetCPUClothes(index);
    }

    /// <summary>
    /// An index outside the list deselects every button.
    /// </summary>
    private void SelectButtonClothes(int index)
    {
        for (int i = 0; i < EquipmentButtonsAnimators.Count; i++)
        {
            if (i == index)
            {
                EquipmentButtonsAnimators[i].Play("Selected");
            }
            else
            {
                EquipmentButtonsAnimators[i].Play("Deselected");
            }
        }
    }

    /// <summary>
    /// Scans Constants.teams for the element equal to this side's current team. The element is read
    /// from that same array, so for a valid index the widgets are updated exactly once. Kits 1 and
    /// 2 show the buy button and lock while their slot flag is false, and kit 0 or any other value
    /// hides them. The index is then written to EnemyClothes or Clothes whether or not it is
    /// locked.
    /// </summary>
    private void LocksManager(int index, bool isCpu)
    {
        if (isCpu)
        {
            foreach (Team team in Constants.teams)
            {
                if(team == Constants.teams[Blackboard.Instance.IndexOpponent])
                {
                    switch (index)
                    {
                        case 1:
                            BuyButtonLoader(!Blackboard.Instance.slot.SecondEquipmentUnlocked, index);
                            break;
                        case 2:
                            BuyButtonLoader(!Blackboard.Instance.slot.ThirdEquipmentUnlocked, index);
                            break;
                        default:
                            BuyButtonLoader(false, index);
                            break;
                    }
                    break;
                }
            }
            Blackboard.Instance.slot.EnemyClothes = index;
        }
        else
        {
            foreach (Team team in Constants.teams)
            {
                if(team == Constants.teams[Blackboard.Instance.IndexTeam])
                {
                    switch (index)
                    {
                        case 1:
                            BuyButtonLoader(!Blackboard.Instance.slot.SecondEquipmentUnlocked, index);
                            break;
                        case 2:
                            BuyButtonLoader(!Blackboard.Instance.slot.ThirdEquipmentUnlocked, index);
                            break;
                        default:
                            BuyButtonLoader(false, index);
                            break;
                    }
                    break;
                }
            }
            Blackboard.Instance.slot.Clothes = index;
        }
    }

    /// <summary>
    /// With buyButtonLabel assigned, a kit 1 that is still locked sets the label text to "40" and a
    /// locked kit 2 sets it to "20". Otherwise the text stays as it was. isEnabled then plays Show
    /// or Hide on both buttonBuy and lockAnimator.
    /// </summary>
    private void BuyButtonLoader(bool isEnabled, int unlockIndex)
    {
        if (buyButtonLabel == null)
        {
            return;
        }

        switch (unlockIndex)
        {
            case 1:
                if (!Blackboard.Instance.slot.SecondEquipmentUnlocked)
                {
                    buyButtonLabel.text = "40";
                }
                break;
            case 2:
                if (!Blackboard.Instance.slot.ThirdEquipmentUnlocked)
                {
                    buyButtonLabel.text = "20";
                }
                break;
        }

        if (isEnabled)
        {
            buttonBuy.Play("Show");
            lockAnimator.Play("Show");
        }
        else
        {
            buttonBuy.Play("Hide");
            lockAnimator.Play("Hide");
        }
    }

    /// <summary>
    /// Reads the player from the last LoadSelectedPlayer lookup, so it throws
    /// NullReferenceException if that lookup failed or none has run.
    /// </summary>
    public bool SelectedPlayerIsGoalkeeper()
    {
        return selectedPlayer.GoalKeeper;
    }

    /// <summary>
    /// Sets the unlock flag for kit 1 or 2, records the design event and saves the slot. Any other
    /// index logs an error and returns before the save, so nothing is stored.
    /// </summary>
    private void SetEquipmentUnlocked(int equipmentIndex)
    {
        switch (equipmentIndex)
        {
            case 1:
                Blackboard.Instance.slot.SecondEquipmentUnlocked = true;
                break;
            case 2:
                Blackboard.Instance.slot.ThirdEquipmentUnlocked = true;
                break;
            default:
                Debugger.LogError("Variable equipmentIndex has to be 1 or 2 and it's: " + equipmentIndex);
                return;
        }

        SingletonAnalyticsManager.Instance.DesignSlotSave("SetEquipmentUnlocked");

        Blackboard.Instance.Save();
    }
}
