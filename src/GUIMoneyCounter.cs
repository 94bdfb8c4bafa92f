/*
 * Keeps the money and gold labels in step with the currency manager. Start writes the current
 * balances, and while enabled the component listens for display updates and rewrites the matching
 * label. Numbers get thousands separators in a culture chosen from the user's language. Handlers
 * are removed on disable and again on destroy, in each case only while the manager reports a valid
 * instance.
 */
using ElmeNex.Core.Utils;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GUIMoneyCounter : MonoBehaviour
{
    public Text moneyText;
    public Text goldText;

    void Start()
    {
        Refresh();
    }

    void OnEnable()
    {
        // Subscribing here pairs with the removal in OnDisable, so disabling and re-enabling the
        // object does not add the handlers twice.
        SingletonCurrencyManager.Instance.OnGoldDisplayUpdated += UpdateGold;
        SingletonCurrencyManager.Instance.OnMoneyDisplayUpdated += UpdateMoney;
    }

    void OnDisable()
    {
        // Instance is read only when the manager is still valid.
        if (SingletonCurrencyManager.IsInstanceValid)
        {
            SingletonCurrencyManager.Instance.OnGoldDisplayUpdated -= UpdateGold;
            SingletonCurrencyManager.Instance.OnMoneyDisplayUpdated -= UpdateMoney;
        }
    }

    private void OnDestroy()
    {
        if (SingletonCurrencyManager.IsInstanceValid)
        {
            SingletonCurrencyManager.Instance.OnGoldDisplayUpdated -= UpdateGold;
            SingletonCurrencyManager.Instance.OnMoneyDisplayUpdated -= UpdateMoney;
        }
    }

    /// <summary>
    /// Maps the stored language name to a culture code. String.Equals is exact and case-sensitive,
    /// so any other value, such as "english", falls back to en-US.
    /// </summary>
    private string SpecificCulture()
    {
        string culture;
        if (Blackboard.Instance.user.Language.Equals("English"))
        {
            culture = "en-US";
        }
        else if (Blackboard.Instance.user.Language.Equals("French"))
        {
            culture = "fr-FR";
        }
        else if (Blackboard.Instance.user.Language.Equals("Italian"))
        {
            culture = "it-IT";
        }
        else if (Blackboard.Instance.user.Language.Equals("German"))
        {
            culture = "de-DE";
        }
        else if (Blackboard.Instance.user.Language.Equals("Spanish"))
        {
            culture = "es-ES";
        }
        else { culture = "en-US"; }

        return culture;
    }

    private void UpdateGold(int gold)
    {
        // Either label may be left unassigned, and a null label is skipped. For example, 1234567
        // gold shows as 1.234.567 when the language is German.
        if (goldText != null)
        {
            goldText.text = gold.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }
    }

    private void UpdateMoney(int money)
    {
        if (moneyText != null)
        {
            moneyText.text = money.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }
    }

    private void Refresh()
    {
        if (moneyText != null)
        {
            moneyText.text = SingletonCurrencyManager.Instance.Money.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }

        if (goldText != null)
        {
            goldText.text = SingletonCurrencyManager.Instance.Gold.ToString("N0", CultureInfo.CreateSpecificCulture(SpecificCulture()));
        }
    }

    public void ShowShop()
    {
        // Opens the shop popup in its full-shop context.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup, new WindowViewConfiguration(WindowContext.ShopFull, null));
    }
}
