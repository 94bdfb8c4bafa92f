/*
 * Runs a skill-upgrade screen for five skills: speed, kick, jump, dash and power. Each skill has a
 * fill slider, a buy button, a price label and a max marker, all driven by levels and money in the
 * shared Blackboard slot. An Expand method checks that no purchase, video request or earlier
 * upgrade is pending, then blinks the chosen slider every 0.15 s. One second later it calls
 * UpgradeSkill through a named wrapper, which stops the blinking and either charges and saves or
 * opens the money exchange popup. PostBarUpdatePopup then refreshes the unlock level, sliders,
 * prices, user level and video reward. A rewarded-video button and match start are handled through
 * events subscribed in OnEnable and removed in OnDisable.
 */
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PlayerConfiguration : WindowLogic
{
    //VIDEO

    public Button playVideoButton;
    /// <summary>
    /// Shows the localized "FREE" entry followed by coinsReward; SetRewardForVideo rewrites it
    /// whenever the reward is recomputed.
    /// </summary>
    public Text playVideoReward;

    /// <summary>
    /// Works as an upgrade lock. Each Expand method clears it, AllowUpgradeSkills sets it back 0.5
    /// s after UpgradeSkill runs, and PlaySkillVideo refuses to start while it is false.
    /// </summary>
    public bool canUpgradeSkills
    {
        get
        {
            return _canUpgradeSkills;
        }
        set
        {
            _canUpgradeSkills = value;
        }
    }
    private bool _canUpgradeSkills = true;

    public Button playButton;
    /// <summary>
    /// Each of the five skills has the same four fields: a fill image, a buy button, a price text
    /// and a max marker that is shown once the level reaches skillPricesList.Count.
    /// </summary>
    public Image speedSlider;
    public GameObject speedButton;
    public Text speedPrice;
    public GameObject speedMax;
    public Image kickSlider;
    public GameObject kickButton;
    public Text kickPrice;
    public GameObject kickMax;
    public Image jumpSlider;
    public GameObject jumpButton;
    public Text jumpPrice;
    public GameObject jumpMax;
    public Image dashSlider;
    public GameObject dashButton;
    public Text dashPrice;
    public GameObject dashMax;
    public Image powerSlider;
    public GameObject powerButton;
    public Text powerPrice;
    public GameObject powerMax;

    /// <summary>
    /// Tells BlinkSliderStep and ResetSliderStep which slider to move, by reference comparison with
    /// the five button objects; when it is null, those steps change no slider.
    /// </summary>
    private GameObject selectedButton;
    private bool collapseAll;

    /// <summary>
    /// Roughly 1/15, so a level-15 skill fills its image completely and level 6 gives a fill of
    /// about 0.4.
    /// </summary>
    private float sliderScalingFactor = 0.06666667f;
    /// <summary>
    /// Two-phase toggle for BlinkSliderStep: Up means the next step draws level + 1, Down means it
    /// draws the real level.
    /// </summary>
    private enum Semaphore
    {
        Up,
        Down
    }
    private Semaphore sliderSemaphore;
    /// <summary>
    /// Set to true once Start has run.
    /// </summary>
    private bool hasStarted;
    private int coinsNeeded;
    /// <summary>
    /// Cached by SetRewardForVideo; it is both printed on the video button and passed to the reward
    /// popup.
    /// </summary>
    private int coinsReward;

    /// <summary>
    /// OnEnable can run many times as the window is shown again, so it is paired with the removal
    /// in OnDisable to keep exactly one subscription active.
    /// </summary>
    void OnEnable()
    {
        Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged += VideoAdsStateChanged;
    }

    /// <summary>
    /// The play button is locked for 2 s first, then sliders are drawn (which also refreshes
    /// prices), then button visibility is set, and finally the video reward text.
    /// </summary>
    void Start()
    {
        //Initialize all the game variables

        canUpgradeSkills = true;

        hasStarted = true;

        EnablePlayButtonWithDelay();


        UpdateSliders();
        // Runs after UpdateSliders because the Show*Price methods only ever hide buttons; this
        // call sets both the button and the max marker for every skill explicitly.
        UpdateButtons();


        //Needed new for video button
        SetRewardForVideo();
    }

    /// <summary>
    /// Only unsubscribes when IsInstanceValid reports the manager still exists, so disabling this
    /// window after the manager is gone does not touch it.
    /// </summary>
    void OnDisable()
    {
        if (Singleton<SingletonVideoAdsManager>.IsInstanceValid)
        {
            Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged -= VideoAdsStateChanged;
        }
    }

    //Public methods

    public void ShowSkillsInfoMessage()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.SkillsInfoPopup);
    }

    /// <summary>
    /// Uses the level as a row index into skillPricesList, where each row is keyed by skill name;
    /// for example, SpeedLevel 3 reads skillPricesList[3]["speed"]. The price is formatted with N0
    /// in the culture Blackboard reports, so 12500 becomes "12,500" under en-US. A level of Count
    /// or more hides the button and shows the max marker instead. As a side effect, selectedButton
    /// is overwritten.
    /// </summary>
    void ShowSpeedButtonPrice()
    {
        int price = 0;
        selectedButton = speedButton;

        if (Singleton<Blackboard>.Instance.slot.SpeedLevel < Constants.skillPricesList.Count)
        {
            price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.SpeedLevel]["speed"];

            if (speedPrice != null)
            {
                speedPrice.text = price.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
            }
        }
        else
        {
            if (speedButton != null)
            {
                speedButton.SetActive(false);
            }

            if (speedMax != null)
            {
                speedMax.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same flow as ShowSpeedButtonPrice, using KickLevel and the "kick" key.
    /// </summary>
    void ShowKickButtonPrice()
    {
        int price = 0;
        selectedButton = kickButton;

        if (Singleton<Blackboard>.Instance.slot.KickLevel < Constants.skillPricesList.Count)
        {
            price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.KickLevel]["kick"];

            if (kickPrice != null)
            {
                kickPrice.text = price.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
            }
        }
        else
        {
            if (kickButton != null)
            {
                kickButton.SetActive(false);
            }

            if (kickMax != null)
            {
                kickMax.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same flow as ShowSpeedButtonPrice, using JumpLevel and the "jump" key.
    /// </summary>
    void ShowJumpButtonPrice()
    {
        int price = 0;
        selectedButton = jumpButton;

        if (Singleton<Blackboard>.Instance.slot.JumpLevel < Constants.skillPricesList.Count)
        {
            price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.JumpLevel]["jump"];

            if (jumpPrice != null)
            {
                jumpPrice.text = price.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
            }
        }
        else
        {
            if (jumpButton != null)
            {
                jumpButton.SetActive(false);
            }

            if (jumpMax != null)
            {
                jumpMax.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same flow as ShowSpeedButtonPrice, using DashLevel and the "dash" key.
    /// </summary>
    void ShowDashButtonPrice()
    {
        int price = 0;
        selectedButton = dashButton;

        if (Singleton<Blackboard>.Instance.slot.DashLevel < Constants.skillPricesList.Count)
        {
            price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.DashLevel]["dash"];

            if (dashPrice != null)
            {
                dashPrice.text = price.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
            }
        }
        else
        {
            if (dashButton != null)
            {
                dashButton.SetActive(false);
            }

            if (dashMax != null)
            {
                dashMax.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same flow as ShowSpeedButtonPrice, using PowerLevel and the "power" key.
    /// </summary>
    void ShowPowerUpButtonPrice()
    {
        int price = 0;
        selectedButton = powerButton;

        if (Singleton<Blackboard>.Instance.slot.PowerLevel < Constants.skillPricesList.Count)
        {
            price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.PowerLevel]["power"];

            if (powerPrice != null)
            {
                powerPrice.text = price.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
            }
        }
        else
        {
            if (powerButton != null)
            {
                powerButton.SetActive(false);
            }

            if (powerMax != null)
            {
                powerMax.SetActive(true);
            }
        }
    }


    void ShowAllPrices()
    {
        ShowSpeedButtonPrice();
        ShowKickButtonPrice();
        ShowJumpButtonPrice();
        ShowDashButtonPrice();
        ShowPowerUpButtonPrice();
        // Each Show call above overwrites selectedButton, so it is cleared here; until an Expand
        // method sets it again, the blink steps move no slider.
        selectedButton = null;
    }

    /// <summary>
    /// The button is re-enabled through Invoke by name, so EnablePlayButton must keep that exact
    /// name.
    /// </summary>
    public void EnablePlayButtonWithDelay()
    {
        playButton.interactable = false;
        Invoke("EnablePlayButton", 2f);
    }

    void EnablePlayButton()
    {
        playButton.interactable = true;
    }

    /// <summary>
    /// Pending Invoke calls are not cancelled here, so an EnablePlayButton already scheduled by
    /// EnablePlayButtonWithDelay will still make the button interactable again.
    /// </summary>
    public void DisablePlayButton()
    {
        playButton.interactable = false;
    }

    /// <summary>
    /// For each skill, exactly one of the buy button and the max marker ends up active; a level
    /// equal to Count counts as maxed. There are no null checks here, so all ten objects must be
    /// assigned.
    /// </summary>
    void UpdateButtons()
    {
        speedButton.SetActive(Singleton<Blackboard>.Instance.slot.SpeedLevel < Constants.skillPricesList.Count);
        kickButton.SetActive(Singleton<Blackboard>.Instance.slot.KickLevel < Constants.skillPricesList.Count);
        jumpButton.SetActive(Singleton<Blackboard>.Instance.slot.JumpLevel < Constants.skillPricesList.Count);
        dashButton.SetActive(Singleton<Blackboard>.Instance.slot.DashLevel < Constants.skillPricesList.Count);
        powerButton.SetActive(Singleton<Blackboard>.Instance.slot.PowerLevel < Constants.skillPricesList.Count);
        speedMax.SetActive(Singleton<Blackboard>.Instance.slot.SpeedLevel >= Constants.skillPricesList.Count);
        kickMax.SetActive(Singleton<Blackboard>.Instance.slot.KickLevel >= Constants.skillPricesList.Count);
        jumpMax.SetActive(Singleton<Blackboard>.Instance.slot.JumpLevel >= Constants.skillPricesList.Count);
        dashMax.SetActive(Singleton<Blackboard>.Instance.slot.DashLevel >= Constants.skillPricesList.Count);
        powerMax.SetActive(Singleton<Blackboard>.Instance.slot.PowerLevel >= Constants.skillPricesList.Count);
    }

    /// <summary>
    /// Raises UnlockLevel by one only when all five levels are equal and also match
    /// unlockLevelsList[UnlockLevel]. For example, with UnlockLevel 1, unlockLevelsList[1] = 5 and
    /// every skill at 5, it becomes 2. Once UnlockLevel reaches the list count, the first test
    /// stops any further increase.
    /// </summary>
    void UnlockSkills()
    {
        if((Singleton<Blackboard>.Instance.slot.UnlockLevel < Constants.unlockLevelsList.Count)
            && (Constants.unlockLevelsList[Singleton<Blackboard>.Instance.slot.UnlockLevel] == Singleton<Blackboard>.Instance.slot.SpeedLevel)
            && (Singleton<Blackboard>.Instance.slot.SpeedLevel == Singleton<Blackboard>.Instance.slot.KickLevel)            
            && (Singleton<Blackboard>.Instance.slot.KickLevel == Singleton<Blackboard>.Instance.slot.JumpLevel)
            && (Singleton<Blackboard>.Instance.slot.JumpLevel == Singleton<Blackboard>.Instance.slot.DashLevel)
            && (Singleton<Blackboard>.Instance.slot.DashLevel == Singleton<Blackboard>.Instance.slot.PowerLevel)
        )
        { 
            Singleton<Blackboard>.Instance.slot.UnlockLevel++;
        }
    }

    /// <summary>
    /// Compares the sum of the five levels against userLevelsList[UserLevel]. The guard UserLevel +
    /// 1 &lt;= Count is the same as UserLevel &lt; Count, which keeps that index in range. For
    /// example, levels 3, 3, 2, 2, 2 sum to 12; with UserLevel 2 and a threshold of 10, UserLevel
    /// becomes 3. It rises at most one step per call, even when the sum passes several thresholds.
    /// </summary>
    void UpdateUserLevel()
    {
        int levels = (Singleton<Blackboard>.Instance.slot.SpeedLevel + Singleton<Blackboard>.Instance.slot.KickLevel
        + Singleton<Blackboard>.Instance.slot.JumpLevel + Singleton<Blackboard>.Instance.slot.DashLevel
        + Singleton<Blackboard>.Instance.slot.PowerLevel);
        
        if (Singleton<Blackboard>.Instance.slot.UserLevel + 1 <= Constants.userLevelsList.Count
        && levels >= Constants.userLevelsList[Singleton<Blackboard>.Instance.slot.UserLevel])
        {
            Singleton<Blackboard>.Instance.slot.UserLevel++;
            // New test - analytics user level
            Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedCupDesign((Singleton<Blackboard>.Instance.slot.UserLevel - 1).ToString(), 
            SingletonAnalyticsManager.UnlockMode.Play);
            Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedLeagueDesign((Singleton<Blackboard>.Instance.slot.UserLevel - 1).ToString(), 
            SingletonAnalyticsManager.UnlockMode.Play);
            // New test - analytics user level end
        }
    }

    /// <summary>
    /// Each fill is the level times the scaling factor. ShowAllPrices then runs so the price labels
    /// always match the levels just drawn.
    /// </summary>
    void UpdateSliders()
    {
        speedSlider.fillAmount = Singleton<Blackboard>.Instance.slot.SpeedLevel * sliderScalingFactor;
        kickSlider.fillAmount = Singleton<Blackboard>.Instance.slot.KickLevel * sliderScalingFactor;
        jumpSlider.fillAmount = Singleton<Blackboard>.Instance.slot.JumpLevel * sliderScalingFactor;
        dashSlider.fillAmount = Singleton<Blackboard>.Instance.slot.DashLevel * sliderScalingFactor;
        powerSlider.fillAmount = Singleton<Blackboard>.Instance.slot.PowerLevel * sliderScalingFactor;

        ShowAllPrices();
    }

    /// <summary>
    /// These five wrappers exist because Invoke can only call a method by name with no arguments;
    /// each one binds a button for the delayed UpgradeSkill call.
    /// </summary>
    void UpgradeSkillSpeed()
    {
        UpgradeSkill(speedButton);
    }

    void UpgradeSkillJump()
    {
        UpgradeSkill(jumpButton);
    }

    void UpgradeSkillKick()
    {
        UpgradeSkill(kickButton);
    }

    void UpgradeSkillDash()
    {
        UpgradeSkill(dashButton);
    }

    void UpgradeSkillPower()
    {
        UpgradeSkill(powerButton);
    }

    /// <summary>
    /// Scheduled by UpgradeSkill 0.5 s after it starts, on every path, including the ones that
    /// return false.
    /// </summary>
    void AllowUpgradeSkills()
    {
        canUpgradeSkills = true;
    }

    /// <summary>
    /// Stops the blinking and schedules the unlock before checking anything, so every outcome ends
    /// the lock. It returns false for a maxed skill or when money is short; in the short case it
    /// first opens the exchange popup. On success it charges the current-level price, logs it,
    /// increments the level, saves and returns true. A button that matches none of the five falls
    /// through to the exchange branch with a price of 0.
    /// </summary>
    public bool UpgradeSkill(GameObject button)
    {
        CancelInvoke("BlinkSliderStep");
        Invoke("AllowUpgradeSkills", 0.5f);

        // Rejects maxed skills first, so the price lookups below never index past the end of
        // skillPricesList.
        if ((button == speedButton && Singleton<Blackboard>.Instance.slot.SpeedLevel >= Constants.skillPricesList.Count)
            || (button == kickButton && Singleton<Blackboard>.Instance.slot.KickLevel >= Constants.skillPricesList.Count)
            || (button == jumpButton && Singleton<Blackboard>.Instance.slot.JumpLevel >= Constants.skillPricesList.Count)
            || (button == dashButton && Singleton<Blackboard>.Instance.slot.DashLevel >= Constants.skillPricesList.Count)
            || (button == powerButton && Singleton<Blackboard>.Instance.slot.PowerLevel >= Constants.skillPricesList.Count)
        )
        {
            return false;
        }

        // The price and the analytics label are read before the level is incremented, so they
        // describe the level being bought; SpeedLevel 3 is logged as "Speed03".
        if (button == speedButton && Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.SpeedLevel]["speed"])
        {
            // The button hides when this purchase reaches the top level; with Count 15 and
            // SpeedLevel 14, 14 < 14 is false, so the button goes away.
            speedButton.SetActive(Singleton<Blackboard>.Instance.slot.SpeedLevel < Constants.skillPricesList.Count - 1);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.SpeedLevel]["speed"]);
            ////////////////////////////////////////////Analytics ResourceUpgradeSkill  ////////////////////
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.SpeedLevel]["speed"], "Speed"+Singleton<Blackboard>.Instance.slot.SpeedLevel.ToString("00"));
            ////////////////////////////////////////////Analytics ResourceUpgradeSkill  ////////////////////
            Singleton<Blackboard>.Instance.slot.SpeedLevel++;
            // Persists the slot after the level increment.
            Singleton<Blackboard>.Instance.Save();
        }
        else if (button == kickButton && Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.KickLevel]["kick"])
        {
            kickButton.SetActive(Singleton<Blackboard>.Instance.slot.KickLevel < Constants.skillPricesList.Count - 1); 
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.KickLevel]["kick"]);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.KickLevel]["kick"],"Kick"+Singleton<Blackboard>.Instance.slot.KickLevel.ToString("00"));
            Singleton<Blackboard>.Instance.slot.KickLevel++;
            Singleton<Blackboard>.Instance.Save();           
        }
        else if (button == jumpButton && Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.JumpLevel]["jump"])
        {
            jumpButton.SetActive(Singleton<Blackboard>.Instance.slot.JumpLevel < Constants.skillPricesList.Count - 1);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.JumpLevel]["jump"]);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.JumpLevel]["jump"],"Jump"+Singleton<Blackboard>.Instance.slot.JumpLevel.ToString("00"));
            Singleton<Blackboard>.Instance.slot.JumpLevel++;
            Singleton<Blackboard>.Instance.Save();
        }
        else if (button == dashButton && Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.DashLevel]["dash"])
        {
            dashButton.SetActive(Singleton<Blackboard>.Instance.slot.DashLevel < Constants.skillPricesList.Count - 1);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.DashLevel]["dash"]);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.DashLevel]["dash"],"Dash"+Singleton<Blackboard>.Instance.slot.DashLevel.ToString("00"));           
            Singleton<Blackboard>.Instance.slot.DashLevel++;
            Singleton<Blackboard>.Instance.Save();           
        }
        else if (button == powerButton && Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.PowerLevel]["power"])
        {
            powerButton.SetActive(Singleton<Blackboard>.Instance.slot.PowerLevel < Constants.skillPricesList.Count - 1);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Money, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.PowerLevel]["power"]);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUpgradeSkill(SingletonAnalyticsManager.resourceCurrency.mainCurrency, Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.PowerLevel]["power"],"PowerUp"+Singleton<Blackboard>.Instance.slot.PowerLevel.ToString("00"));            
            Singleton<Blackboard>.Instance.slot.PowerLevel++;
            Singleton<Blackboard>.Instance.Save();           
        }
        else
        {
            // Works out the price of the skill that could not be afforded, so the exchange popup
            // can be told how much is missing.
            int price = 0;

            if (button == speedButton){
                price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.SpeedLevel]["speed"];
            }
            else if (button == kickButton)
            {
                price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.KickLevel]["kick"];
            }
            else if (button == jumpButton)
            {
                price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.JumpLevel]["jump"];
            }
            else if (button == dashButton)
            {
                price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.DashLevel]["dash"];
            }
            else if (button == powerButton)
            {
                price = Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.PowerLevel]["power"];
            }

            List<object> attributes = new List<object>(1);
            // The single attribute is the shortfall; for example, price 800 with Money 650 passes
            // 150.
            attributes.Add(price - Singleton<Blackboard>.Instance.slot.Money);
            WindowViewConfiguration conf = new WindowViewConfiguration(WindowContext.ExchangeMoney, attributes);
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.ExchangeMoneyPopup, conf);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Resets the consecutive-loss counter that GoToMatch checks, then runs the level updates in
    /// order. UnlockSkills comes first, then UpdateSliders redraws bars and prices, and
    /// UpdateUserLevel may raise UserLevel. The reward is recomputed last because it is indexed by
    /// UserLevel.
    /// </summary>
    public void PostBarUpdatePopup()
    {
        Singleton<Blackboard>.Instance.slot.ContinousLosedMatches = 0;
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
        SendUnlockedTickToAnalytics();

        //New test level
        Singleton<SingletonAnalyticsManager>.Instance.PlayerSkillLevel(Singleton<Blackboard>.Instance.slot.TotalLevels);
        //New test level end

        UnlockSkills();
        UpdateSliders();
        UpdateUserLevel();

        // Runs after both level updates, so the player information it refreshes reflects any new
        // UserLevel.
        Singleton<Blackboard>.Instance.UpdatePlayerInformation();

        //show video button
        SetRewardForVideo();
    }

    void SendUnlockedTickToAnalytics()
    {
    }

    /// <summary>
    /// Redraws the selected slider at its real level and sets the toggle to Up, so the next blink
    /// step starts by showing the preview.
    /// </summary>
    void ResetSliderStep()
    {
        if (selectedButton == speedButton)
        {
            speedSlider.fillAmount = Singleton<Blackboard>.Instance.slot.SpeedLevel * sliderScalingFactor;
        } else if (selectedButton == kickButton)
        {
            kickSlider.fillAmount = Singleton<Blackboard>.Instance.slot.KickLevel * sliderScalingFactor;
        }
        else if (selectedButton == jumpButton)
        {
            jumpSlider.fillAmount = Singleton<Blackboard>.Instance.slot.JumpLevel * sliderScalingFactor;
        }
        else if (selectedButton == dashButton)
        {
            dashSlider.fillAmount = Singleton<Blackboard>.Instance.slot.DashLevel * sliderScalingFactor;
        }
        else if (selectedButton == powerButton)
        {
            powerSlider.fillAmount = Singleton<Blackboard>.Instance.slot.PowerLevel * sliderScalingFactor;
        }


        sliderSemaphore = Semaphore.Up;
    }

    /// <summary>
    /// Flips the selected slider between level + 1 and level on each call, previewing the next
    /// step; level 4, for instance, alternates between about 0.333 and 0.267. It keeps running
    /// until UpgradeSkill calls CancelInvoke.
    /// </summary>
    void BlinkSliderStep()
    {
        if (sliderSemaphore == Semaphore.Up)
        {

            if (selectedButton == speedButton)
            {
                speedSlider.fillAmount = (Singleton<Blackboard>.Instance.slot.SpeedLevel + 1) * sliderScalingFactor;
            }
            else if (selectedButton == kickButton)
            {
                kickSlider.fillAmount = (Singleton<Blackboard>.Instance.slot.KickLevel + 1) * sliderScalingFactor;
            }
            else if (selectedButton == jumpButton)
            {
                jumpSlider.fillAmount = (Singleton<Blackboard>.Instance.slot.JumpLevel + 1) * sliderScalingFactor;
            }
            else if (selectedButton == dashButton)
            {
                dashSlider.fillAmount = (Singleton<Blackboard>.Instance.slot.DashLevel + 1) * sliderScalingFactor;
            }
            else if (selectedButton == powerButton)
            {
                powerSlider.fillAmount = (Singleton<Blackboard>.Instance.slot.PowerLevel + 1) * sliderScalingFactor;
            }

            sliderSemaphore = Semaphore.Down;
        }
        else if (sliderSemaphore == Semaphore.Down)
        {

            if (selectedButton == speedButton)
            {
                speedSlider.fillAmount = Singleton<Blackboard>.Instance.slot.SpeedLevel * sliderScalingFactor;
            }
            else if (selectedButton == kickButton)
            {
                kickSlider.fillAmount = Singleton<Blackboard>.Instance.slot.KickLevel * sliderScalingFactor;
            }
            else if (selectedButton == jumpButton)
            {
                jumpSlider.fillAmount = Singleton<Blackboard>.Instance.slot.JumpLevel * sliderScalingFactor;
            }
            else if (selectedButton == dashButton)
            {
                dashSlider.fillAmount = Singleton<Blackboard>.Instance.slot.DashLevel * sliderScalingFactor;
            }
            else if (selectedButton == powerButton)
            {
                powerSlider.fillAmount = Singleton<Blackboard>.Instance.slot.PowerLevel * sliderScalingFactor;
            }

            sliderSemaphore = Semaphore.Up;
        }
    }

    /// <summary>
    /// Only proceeds when no purchase or video request is in progress and no upgrade is pending.
    /// The confirmation popup opens only if the player can afford the skill. Otherwise the blink
    /// still runs, and a second later UpgradeSkill opens the exchange popup instead. Clearing
    /// canUpgradeSkills blocks repeat taps until 0.5 s after the upgrade call, about 1.5 s in
    /// total.
    /// </summary>
    public void ExpandSpeedButton()
    {
        if (!Singleton<SingletonInAppManager>.Instance.Purchasing && canUpgradeSkills && !Singleton<SingletonVideoAdsManager>.Instance.requestInProgress)
        {
            if (Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.SpeedLevel]["speed"])
            {
                OpenUpgradePopup("SPEED");
            }

            selectedButton = speedButton;
            canUpgradeSkills = false;
            
            // The first step runs after 0.15 s and then repeats every 0.15 s, until UpgradeSkill
            // cancels it one second after this call.
            InvokeRepeating("BlinkSliderStep", 0.15f, 0.15f);
           
            Invoke("UpgradeSkillSpeed", 1f);
        }
    }

    /// <summary>
    /// Same flow as ExpandSpeedButton for kick, using KickLevel, "kick" and UpgradeSkillKick.
    /// </summary>
    public void ExpandKickButton()
    {
        if (!Singleton<SingletonInAppManager>.Instance.Purchasing && canUpgradeSkills && !Singleton<SingletonVideoAdsManager>.Instance.requestInProgress)
        {
            if (Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.KickLevel]["kick"])
            {
                OpenUpgradePopup("KICK");
            }

            selectedButton = kickButton;
            canUpgradeSkills = false;

            InvokeRepeating("BlinkSliderStep", 0.15f, 0.15f);

            Invoke("UpgradeSkillKick", 1f);
        }
    }

    /// <summary>
    /// Same flow as ExpandSpeedButton for jump, using JumpLevel, "jump" and UpgradeSkillJump.
    /// </summary>
    public void ExpandJumpButton()
    {
        if (!Singleton<SingletonInAppManager>.Instance.Purchasing && canUpgradeSkills && !Singleton<SingletonVideoAdsManager>.Instance.requestInProgress)
        {
            if (Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.JumpLevel]["jump"])
            {
                OpenUpgradePopup("JUMP");
            }
            
            selectedButton = jumpButton;
            canUpgradeSkills = false;

            InvokeRepeating("BlinkSliderStep", 0.15f, 0.15f);

            Invoke("UpgradeSkillJump", 1f);
        }
    }

    /// <summary>
    /// Same flow as ExpandSpeedButton for dash, using DashLevel, "dash" and UpgradeSkillDash.
    /// </summary>
    public void ExpandDashButton()
    {
        if (!Singleton<SingletonInAppManager>.Instance.Purchasing && canUpgradeSkills && !Singleton<SingletonVideoAdsManager>.Instance.requestInProgress)
        {
            if (Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.DashLevel]["dash"])
            {
                OpenUpgradePopup("DASH");
            }
            
            selectedButton = dashButton;
            canUpgradeSkills = false;

            InvokeRepeating("BlinkSliderStep", 0.15f, 0.15f);

            Invoke("UpgradeSkillDash", 1f);
        }
    }

    /// <summary>
    /// Same flow as ExpandSpeedButton for power, using PowerLevel, "power" and UpgradeSkillPower.
    /// </summary>
    public void ExpandPowerButton()
    {
        if (!Singleton<SingletonInAppManager>.Instance.Purchasing && canUpgradeSkills && !Singleton<SingletonVideoAdsManager>.Instance.requestInProgress)
        {
            if (Singleton<Blackboard>.Instance.slot.Money >= Constants.skillPricesList[Singleton<Blackboard>.Instance.slot.PowerLevel]["power"])
            {
                OpenUpgradePopup("POWER");
            }
            
            selectedButton = powerButton;
            canUpgradeSkills = false;

            InvokeRepeating("BlinkSliderStep", 0.15f, 0.15f);

            Invoke("UpgradeSkillPower", 1f);
        }
    }

    /// <summary>
    /// Plays the coin sound and refreshes the player information from Blackboard.
    /// </summary>
    void EarnedCoinsPlayingSound()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
        Singleton<Blackboard>.Instance.UpdatePlayerInformation();
    }

    /// <summary>
    /// Refuses to start while an upgrade is pending. The watched-video analytics event is sent when
    /// the video is requested, not when it finishes.
    /// </summary>
    public void PlaySkillVideo()
    {
        if (!canUpgradeSkills)
        {
            return;
        }

        Singleton<SingletonVideoAdsManager>.Instance.RequestVideo(VideoRequestZone.Skills);
        // ANALYTICS - START
        Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched("Skills");
        // ANALYTICS - END
    }

    /// <summary>
    /// Only the Watched state has an effect; Requested and Error return at once, and
    /// CancelledByUser does nothing.
    /// </summary>
    void VideoAdsStateChanged(SingletonVideoAdsState state)
    {
        if (state == SingletonVideoAdsState.Requested || state == SingletonVideoAdsState.Error)
        {
            return;
        }
        else if (state == SingletonVideoAdsState.CancelledByUser)
        {
        }
        else if (state == SingletonVideoAdsState.Watched)
        {
            ShowVideoRewardMessage();
        }
    }

    /* Reward coins for the video */
    void ShowVideoRewardMessage()
    {
        // Passes the reward as text plus two flags to the reward popup, then recomputes the reward
        // for the next video.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.RetryVideoPopup, new WindowViewConfiguration(
        WindowContext.VideoRewardShop, new List<object>() { coinsReward.ToString(), false, true }));

        SetRewardForVideo();
    }


    /// <summary>
    /// Indexes awardsFriendlyList with UserLevel - 1, so UserLevel must be at least 1. For example,
    /// UserLevel 3 reads entry 2, and a value of 150.7 is floored to 150.
    /// </summary>
    void SetRewardForVideo()
    {
        coinsReward = Mathf.FloorToInt(Constants.awardsFriendlyList[Singleton<Blackboard>.Instance.slot.UserLevel - 1]);
        playVideoReward.text = Localization.Get("FREE") + " " + coinsReward;
    }

    /// <summary>
    /// Once the consecutive-loss count reaches the server-configured threshold, the improve-skills
    /// popup is shown instead of a match; PostBarUpdatePopup is what resets that count.
    /// </summary>
    public void GoToMatch()
    {
        if (Singleton<Blackboard>.Instance.slot.ContinousLosedMatches >= Singleton<Blackboard>.Instance.config.serverDataSave.improveYourSkillsMessage)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.ImproveYourSkillsPopup);
        }
        else
        { 
            StartTheMatch();
        }
    }
    /// <summary>
    /// For the analytics event, the team id comes from the custom player in TeamChallenge mode and
    /// from the team list at IndexTeam otherwise. The scene choice is then stored on Blackboard
    /// before the loader window opens.
    /// </summary>
    public void StartTheMatch()
    {
        Singleton<SingletonAnalyticsManager>.Instance.DesignSelectedPlayer(Singleton<Blackboard>.Instance.userPlayerSelectedID.ToString(), Singleton<Blackboard>.Instance.gameMode.Equals(Blackboard.GameMode.TeamChallenge) ? 
        Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId : Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID);
        Singleton<Blackboard>.Instance.sceneToLoad = Blackboard.Scene.Game;
        Singleton<SoundManager>.Instance.fadeOutMusic();
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchLoader);
    }
    /// <summary>
    /// Replaces the "XXXX" placeholder in the localized template with the localized skill name and
    /// passes the result as the popup's only attribute.
    /// </summary>
    void OpenUpgradePopup(string skillToUpgrade)
    {
        List<object> attributes = new List<object>(1);
        attributes.Add(Localization.Get("IMPROVINGYOUR").Replace("XXXX", Localization.Get(skillToUpgrade)));

        WindowViewConfiguration conf = new WindowViewConfiguration(WindowContext.UpgradeSkills, attributes);

        Singleton<WindowManager>.Instance.NavigateTo(WindowId.UpgradingSkillPopup, conf);
    }

  }
