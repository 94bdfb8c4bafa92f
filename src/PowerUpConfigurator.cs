/*
 * Drives one power-up entry in a selection list, identified by its index into
 * Constants.powerUpsDictionary. UpdatePowerUpInfo reads the entry's name, sprite, id and price,
 * then shows one of three states: locked with a buy button and price, currently selected, or
 * unlocked and selectable. Activate and Buy change the saved slot's selection or lock list, then
 * ask the open power-up popup to refresh its list. SetPowerUpByIndex must run first, because every
 * method indexes by powerUpIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;


public class PowerUpConfigurator : MonoBehaviour
{
    public Text name;

    public Image logo;

    public GameObject activated;
    public GameObject locked;

    public GameObject selectButton;
    public GameObject selectedButton;
    public GameObject buyButton;

    public Text price;

    private Dictionary<string, string> powerUpEntry;


    /// <summary>
    /// -1 until SetPowerUpByIndex is called.
    /// </summary>
    int powerUpIndex = -1;

    public void SetPowerUpByIndex(int index){
        powerUpIndex = index;
        UpdatePowerUpInfo();
    }

	public void UpdatePowerUpInfo()
	{
        name.text = Constants.powerUpsDictionary[powerUpIndex]["publicName"];
        string path = "PowerUps/" + Constants.powerUpsDictionary[powerUpIndex]["privateName"];

        logo.sprite = (Sprite)Resources.Load(path, typeof(Sprite));

        // Defaults to locked, so an index past the end of the slot's PowerupsLocked list logs a
        // warning and shows as locked.
        bool isLocked = true;
        try{
            isLocked = Blackboard.Instance.slot.PowerupsLocked[powerUpIndex];
    
        } catch(System.ArgumentOutOfRangeException e){
            Debug.LogWarning("PowerUpScrollElement.UpdateElements() - ArgumentOutOfRangeException fired when trying to access Constants.powerUpsDictionary, of length: " + Constants.powerUpsDictionary.Count + " with index: " + powerUpIndex + System.Environment.NewLine + e.Message);
        }
		// Locked takes precedence: a locked entry never shows as selected, even when its id is the
		// saved selection. Selection is matched on the entry's id string parsed as an int, not on
		// the list index.
		if(isLocked){
			ThePowerUpIsLocked();
		}else if (Blackboard.Instance.slot.SelectedPowerup == int.Parse(Constants.powerUpsDictionary[powerUpIndex]["id"])) {
			ThePowerUpIsCurrentlySelected();
		}
		else {
			ThePowerUpIsUnlockedAndCanBeSelected();
		}
	}

    /// <summary>
    /// Each state handler sets the same five objects and skips any that were left unassigned in the
    /// inspector.
    /// </summary>
    void ThePowerUpIsCurrentlySelected()
    {
        if(locked != null)
            locked.SetActive(false);
        if(activated != null)
            activated.SetActive(true);
        if (selectedButton != null)
            selectedButton.SetActive(true);
        if (selectButton != null)
            selectButton.SetActive(false);
        if (buyButton != null)
            buyButton.SetActive(false);
    }

    void ThePowerUpIsLocked()
    {
        
        if (selectedButton != null)
            selectedButton.SetActive(false);
        if (activated != null)
            activated.SetActive(false);
        if (selectButton != null)
            selectButton.SetActive(false);
        if (buyButton != null)
            buyButton.SetActive(true);
        if (locked != null)
            locked.SetActive(true);
        // The price label shows the prize string exactly as stored.
        if(price != null)
            price.text = Constants.powerUpsDictionary[powerUpIndex]["prize"];
    }

    void ThePowerUpIsUnlockedAndCanBeSelected()
    {

        if (activated != null)
            activated.SetActive(false);
        if (selectedButton != null)
            selectedButton.SetActive(false);
        if (selectButton != null)
            selectButton.SetActive(true);
        if (buyButton != null)
            buyButton.SetActive(false);
        if (locked != null)
            locked.SetActive(false);
    }

    /// <summary>
    /// Sets the selection and the Blackboard entry without looking at the lock state.
    /// </summary>
    public void Activate(){
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_PowerUp_Select");
        Blackboard.Instance.slot.SelectedPowerup = int.Parse(Constants.powerUpsDictionary[powerUpIndex]["id"]);
        Blackboard.Instance.userPowerUpEntry = Constants.powerUpsDictionary[powerUpIndex];
        UpdateList();
    }

	public void Buy()
	{
		// The item is affordable when the price is at most the gold balance, so a price of 500
		// with exactly 500 gold buys it. Otherwise the shop popup opens with no configuration.
		if (int.Parse(Constants.powerUpsDictionary[powerUpIndex]["prize"]) <= Singleton<SingletonCurrencyManager>.Instance.Gold) {
            BuyAndUnlockPowerUp();
		}
		else {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup, null);
		}
	}

    private void BuyAndUnlockPowerUp(){
        
        // Unlocked before gold is taken. A shorter saved list is first filled up with locked entries.
        while (Blackboard.Instance.slot.PowerupsLocked.Count <= powerUpIndex)
            Blackboard.Instance.slot.PowerupsLocked.Add(true);
        Blackboard.Instance.slot.PowerupsLocked[powerUpIndex] = false;
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_PowerUp_Select");
        // Gold is deducted using the price parsed as an int, and analytics gets the same price
        // parsed as a float.
        Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, int.Parse(Constants.powerUpsDictionary[powerUpIndex]["prize"]));
        Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockPowerUp(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, float.Parse(Constants.powerUpsDictionary[powerUpIndex]["prize"]), Constants.powerUpsDictionary[powerUpIndex]["publicName"]);
        Blackboard.Instance.UpdatePlayerInformation();
        Singleton<SoundManager>.Instance.playSfx("FX_Power_Voice_" + Constants.powerUpsDictionary[powerUpIndex]["privateName"]);
        // A purchase also makes the power-up the selected one, just as Activate does.
        Blackboard.Instance.slot.SelectedPowerup = int.Parse(Constants.powerUpsDictionary[powerUpIndex]["id"]);
        
        Blackboard.Instance.userPowerUpEntry = Constants.powerUpsDictionary[powerUpIndex];
        Blackboard.Instance.slot.PowerupsLocked[powerUpIndex] = false;
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("PowerUpScrollElement");
        // The slot is saved before the popup list is refreshed.
        Blackboard.Instance.Save();
        UpdateList();
    }

    /// <summary>
    /// Refreshes only when the current popup's logic is a PowerUpSelectionPopupLogic, and does
    /// nothing otherwise.
    /// </summary>
    static void UpdateList(){
        PowerUpSelectionPopupLogic popup = Singleton<WindowManager>.Instance.CurrentPopup.WindowLogic as PowerUpSelectionPopupLogic;
        if(popup != null)
            popup.UpdateList();
    }

}
