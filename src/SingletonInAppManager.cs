/*
 * Drives Google Play in-app billing through the Prime31 GoogleIAB plugin and turns its callbacks
 * into saved game state and public events. InitializeInapps builds the product table, subscribes
 * to the plugin events and then calls init. When billing is supported, an inventory query follows.
 * Its result reapplies owned unlock items, attaches SKU info to each product and force-consumes
 * leftover purchases one at a time. A purchase starts at Purchase, which locks input and sets
 * Purchasing. The success or failure callback then clears that flag, runs the product's action or
 * raises a cancel or fail event, logs analytics and releases the input lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DebugTools;
using Prime31;
using ElmeNex.Core.Utils;
using UnityEngine;


public class SingletonInAppManager : PersistentSingleton< SingletonInAppManager >
{
    /// <summary>
    /// Passed unchanged to GoogleIAB.init at the end of InitializeInapps.
    /// </summary>
    public const string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    /// <summary>
    /// Becomes true only when an inventory query succeeds, not when init is called. Start clears it
    /// first, so startup always runs the full initialization.
    /// </summary>
    public bool initializedInApps;
    public int moneySpent;


    #region Delegates & Events
    public delegate void NoAdsBoughtDelegate();
    public delegate void DoubleCoinsBoughtDelegate();
    public delegate void AnyItemBoughtDelegate();
    public delegate void PurchasesInfoReceivedDelegate();
    public delegate void PurchaseCurrencySucessfulDelegate( IAPCurrency iapInfo );
    public delegate void PurchaseFailedOrCancelDelegate( IAPInfo iapInfo );

    /// <summary>
    /// Raised after every handled purchase success, and also by OnNoAdsBoughtAfterSave once the
    /// save has finished.
    /// </summary>
    public event AnyItemBoughtDelegate OnAnyItemBought;
    public event PurchasesInfoReceivedDelegate OnPurchasesInfoReceived;
    public event PurchaseCurrencySucessfulDelegate OnGemsBought;
    public event PurchaseFailedOrCancelDelegate OnPurchaseCancelled;
    public event PurchaseFailedOrCancelDelegate OnPurchaseFailed;
    public event DoubleCoinsBoughtDelegate OnDoubleCoinsBought;
    public event Action OnNoAdsPurchaseCompleted;
    #endregion


    #region Variables
    /// <summary>
    /// Set by Purchase(string) and cleared by the success and failure callbacks. Those callbacks
    /// ignore any store event that arrives while it is false.
    /// </summary>
    private bool _purchasing = false;
    public bool Purchasing
    {
        get { return _purchasing; }
        set { _purchasing = value; }
    }

    /// <summary>
    /// Set together with Purchasing. Purchase(IAPType) refuses to start a new purchase while either
    /// flag is true.
    /// </summary>
    private bool _guiPurchasing = false;
    public bool GuiPurchasing
    {
        get { return _guiPurchasing; }
        set { _guiPurchasing = value; }
    }

    /// <summary>
    /// The item being bought. The failure handler reads it to report which product was cancelled or
    /// failed. It is reset to None whenever a purchase or consume callback finishes.
    /// </summary>
    private IAPType currentPurchase;

    /// <summary>
    /// Rebuilt in InitializeInapps. It is looked up by IAPType directly, or by store product id
    /// through a linear search over its values.
    /// </summary>
    private Dictionary< IAPType, IAPInfo > productsInfo = new Dictionary< IAPType, IAPInfo >();
    public List< GooglePurchase > googlePurchases = new List< GooglePurchase >();
    public List< GoogleSkuInfo > googleSkuInfos = new List< GoogleSkuInfo >();
    /// <summary>
    /// Product ids waiting to be consumed. Only the head is ever sent to the store, so at most one
    /// consume request from this queue is in flight.
    /// </summary>
    public List< string > googlePurchasesToConsume = new List<string>();

    #endregion

    #region Getters & Setters
    private IAPType _suggestedIAP;
    /// <summary>
    /// Read and cleared by PurchaseSuggestedIAP. The setter only logs a warning when it is given
    /// None.
    /// </summary>
    public IAPType SuggestedIAP
    {
        get { return _suggestedIAP; }
        set
        {
            _suggestedIAP = value;
            if( _suggestedIAP != IAPType.None )
            {
            }
            else
                Debugger.LogWarning( "[SINGLETONIAPMANAGER] - SelectedIAP is none, setting SelectedIAPInfo to null" , LogColor.yellow );
        }
    }

    #endregion

    #region Protected Constructor
    protected SingletonInAppManager()
    {
    }
    #endregion

    #region Monobehaviour Functions
    void Start()
    {
        initializedInApps = false;
        InitializeInapps();
    }
    #endregion

    #region Public Functions
    public void InitializeInapps()
    {
        if( initializedInApps )
        {
            Debugger.LogDebug( "[SINGLETONIAPMANAGER] - Already initialized." , LogColor.yellow );
            return;
        }

        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - Initializing." , LogColor.yellow );

        // Each entry pairs two store ids with the callback run on purchase. Currency packs also
        // carry a currency and an amount taken from the Constants shop list at the same index; for
        // example, Gems3 uses shopGemsList[2].
        productsInfo = new Dictionary<IAPType, IAPInfo>
        {
            {IAPType.Gems1, new IAPCurrency("com.peltara.headsoccereuro.gems1", "com.peltara.headsoccereuro.gems1_v3", AddCurrency, Currency.Gold, Constants.shopGemsList[0])},
			{IAPType.Gems2, new IAPCurrency("com.peltara.headsoccereuro.gems2", "com.peltara.headsoccereuro.gems2_v3", AddCurrency, Currency.Gold, Constants.shopGemsList[1])},
			{IAPType.Gems3, new IAPCurrency("com.peltara.headsoccereuro.gems3", "com.peltara.headsoccereuro.gems3_v3", AddCurrency, Currency.Gold, Constants.shopGemsList[2])},
			{IAPType.Gems4, new IAPCurrency("com.peltara.headsoccereuro.gems4", "com.peltara.headsoccereuro.gems4_v3", AddCurrency, Currency.Gold, Constants.shopGemsList[3])},
			{IAPType.Gems5, new IAPCurrency("com.peltara.headsoccereuro.gems5", "com.peltara.headsoccereuro.gems5_v3", AddCurrency, Currency.Gold, Constants.shopGemsList[4])},
			{IAPType.NoAds, new IAPInfo("com.peltara.headsoccereuro.removeads", "com.peltara.headsoccereuro.removeads_v3", NoAdsBought)},
			{IAPType.DoubleCoin, new IAPInfo("com.peltara.headsoccereuro.doublecoins", "com.peltara.headsoccereuro.doublecoins_v3", DoubleCoinsBought)},
			{IAPType.Coins1, new IAPCurrency("com.peltara.headsoccereuro.coins1", "com.peltara.headsoccereuro.coins1_v3", AddCurrency, Currency.Money, Constants.shopCoinsList[0])},
			{IAPType.Coins2, new IAPCurrency("com.peltara.headsoccereuro.coins2", "com.peltara.headsoccereuro.coins2_v3", AddCurrency, Currency.Money, Constants.shopCoinsList[1])},
			{IAPType.Coins3, new IAPCurrency("com.peltara.headsoccereuro.coins3", "com.peltara.headsoccereuro.coins3_v3", AddCurrency, Currency.Money, Constants.shopCoinsList[2])},
			{IAPType.Coins4, new IAPCurrency("com.peltara.headsoccereuro.coins4", "com.peltara.headsoccereuro.coins4_v3", AddCurrency, Currency.Money, Constants.shopCoinsList[3])},
			{IAPType.Coins5, new IAPCurrency("com.peltara.headsoccereuro.coins5", "com.peltara.headsoccereuro.coins5_v3", AddCurrency, Currency.Money, Constants.shopCoinsList[4])}
        };

        // Handlers are attached before init, so the billing-supported callback that follows init
        // reaches BillingSupportedEvent.
        SubscribeToPrime31EventsAndroid();
        GoogleIAB.init( SingletonInAppManager.base64EncodedPublicKey );
    }

    private void SubscribeToPrime31EventsAndroid()
    {
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
    }

    private void BillingSupportedEvent()
    {
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - BillingSupportedEvent. Querying the inventory..." , LogColor.yellow );

        // Queries every known ProductID, so the inventory result can be matched back to
        // productsInfo by that id.
        string[] allSkuIDs = productsInfo.Select( x => x.Value.ProductID ).ToArray();

        GoogleIAB.queryInventory( allSkuIDs );
    }

    private void BillingNotSupportedEvent( string obj )
    {
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - BillingNotSupportedEvent: " + obj , LogColor.yellow );
    }

    private void QueryInventorySucceededEvent( List<GooglePurchase> googlePurchasesRecived , List<GoogleSkuInfo> googleSkuInfosRecived )
    {
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - QueryInventorySucceededEvent: ", LogColor.yellow );

        for( int i = 0; i < googlePurchasesRecived.Count; i++ )
        {
            Debugger.LogDebug( "[SINGLETONIAPMANAGER] - Received Google Purchase: " + ( i + 1 ) + "/" + googlePurchasesRecived.Count.ToString() + ":" + googlePurchasesRecived[ i ], LogColor.yellow );

            // Owned unlock items are reapplied from store ownership on every successful query. The
            // parameterless overloads save the slot. For remove ads, this path raises no event.
            if( googlePurchasesRecived[ i ].productId == GetIAPInfo( IAPType.NoAds ).ProductID )
                NoAdsBought();
            if( googlePurchasesRecived[ i ].productId == GetIAPInfo( IAPType.DoubleCoin ).ProductID )
                DoubleCoinsBought();
        }

        for( int i = 0; i < googleSkuInfosRecived.Count; i++ )
        {
            Debugger.LogDebug("[SINGLETONIAPMANAGER] - Received Google SKU Info: " + (i + 1) + "/" + googleSkuInfosRecived.Count.ToString() + ":" + googleSkuInfosRecived[i], LogColor.yellow);

            // Stores the store's SKU info on the product entry whose ProductID matches it.
            productsInfo.Where(p => p.Value.ProductID ==  googleSkuInfosRecived[i].productId).FirstOrDefault().Value.SKUInfo = googleSkuInfosRecived[i];
        } 

        googleSkuInfos = googleSkuInfosRecived;
        googlePurchases = googlePurchasesRecived;
        // Runs after googlePurchases is assigned, because CheckGooglePurchasesToConsume reads that
        // field.
        CheckGooglePurchasesToConsume();

        if( OnPurchasesInfoReceived != null ) OnPurchasesInfoReceived();

        initializedInApps = true;
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - Initialized completed", LogColor.yellow );
    }

    private void QueryInventoryFailedEvent( string obj )
    {
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - QueryInventoryFailedEvent: " + obj , LogColor.yellow );
    }

    private void PurchaseSucceededEvent( GooglePurchase purchase )
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseSucceededEvent: " + purchase, LogColor.yellow);

        // Handles a success only while a purchase started by Purchase is pending. Clearing the
        // flag first means a repeated callback for the same purchase is ignored.
        if( ! Purchasing ) return;
        Purchasing = false;

        switch( purchase.productId )
        {
            case "com.peltara.headsoccereuro.gems1_v3":
            case "com.peltara.headsoccereuro.gems2_v3":
            case "com.peltara.headsoccereuro.gems3_v3":
            case "com.peltara.headsoccereuro.gems4_v3":
            case "com.peltara.headsoccereuro.gems5_v3":
                // Gem packs are consumed right away so the store allows them to be bought again.
                // The consume result arrives in ConsumePurchaseSucceededEvent, which advances its
                // queue only for queued ids.
                GoogleIAB.consumeProduct( purchase.productId );
                AdjustEventsHelper.SendPurchaseEvent(purchase.productId, purchase.orderId);
                IAPCurrency iapCurrency = GetIAPInfo(purchase.productId) as IAPCurrency;
                // Reports the pack's TotalUnits as premium currency gained, tagged with the
                // product id.
                SingletonAnalyticsManager.Instance.ResourceGetCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, iapCurrency.TotalUnits, purchase.productId);
                break;
            default:
                break;
        }

        // Buy...
        GetIAPInfo(purchase.productId).PurchaseAction();

        // Additional processing before purchase window close
        if (OnAnyItemBought != null) OnAnyItemBought();
        

        // Android Analytics Log
        SingletonAnalyticsManager.Instance.BusinessTransactionCompletedAndroid( purchase , GetGoogleSKUInfoFromPurchase( purchase ) );
        // GetCartType names the screen the purchase came from.
        SingletonAnalyticsManager.Instance.DesignIAP( GetCartType() , purchase.productId , SingletonAnalyticsManager.PurchaseResult.OK );

        currentPurchase = IAPType.None;
        // Releases the input lock taken in Purchase(IAPType), after all purchase handling has run.
        InputManager.Instance.RemoveLockContext(InputManagerLockContext.Purchasing);
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseLogicCompleted: " + purchase, LogColor.yellow);
    }

    private void PurchaseFailedEvent( string message , int response )
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseFailedEvent: " + message + ". Response code: " + response, LogColor.yellow);

        if( ! Purchasing ) return;
        Purchasing = false;

        // The code treats response -1005 as a user cancellation and every other code as a failure.
        // Both branches report the product held in currentPurchase to listeners and analytics.
        if(response == -1005)
        {
            if( OnPurchaseCancelled != null ) OnPurchaseCancelled( GetIAPInfo(currentPurchase) );
            SingletonAnalyticsManager.Instance.DesignIAP( GetCartType() , GetIAPInfo( currentPurchase ).ProductID , SingletonAnalyticsManager.PurchaseResult.Cancel );
        }
        else
        {
            if( OnPurchaseFailed != null ) OnPurchaseFailed( GetIAPInfo(currentPurchase) );
            SingletonAnalyticsManager.Instance.DesignIAP( GetCartType() , GetIAPInfo( currentPurchase ).ProductID , SingletonAnalyticsManager.PurchaseResult.Error );
        }

        currentPurchase = IAPType.None;
        InputManager.Instance.RemoveLockContext(InputManagerLockContext.Purchasing);
    }

    private void PurchaseCompleteAwaitingVerificationEvent( string arg1 , string arg2 )
    {
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - PurchaseCompleteAwaitingVerificationEvent: " + arg1 + " : " + arg2 , LogColor.yellow );
    }

    private void ConsumePurchaseSucceededEvent( GooglePurchase purchase )
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - ConsumePurchaseSucceededEvent: " + purchase, LogColor.yellow);

        // Advances the consume chain only when the consumed id was queued. Removing it and calling
        // ConsumeGooglePurchases requests the next id. Example: with queue [a, b], a succeeds, a
        // is removed and b is requested; b succeeds, the queue empties and the chain stops.
        if( googlePurchasesToConsume != null && googlePurchasesToConsume.Count > 0 )
        {
            if(googlePurchasesToConsume.Contains(purchase.productId))
            {
                googlePurchasesToConsume.Remove(purchase.productId);
                ConsumeGooglePurchases();
            }
        }

        currentPurchase = IAPType.None;
    }

    private void ConsumePurchaseFailedEvent( string obj )
    {
        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - ConsumePurchaseFailedEvent: " + obj , LogColor.yellow );

        if( googlePurchasesToConsume == null || googlePurchasesToConsume.Count <= 0 ) ConsumeGooglePurchases();

        currentPurchase = IAPType.None;
    }

    /// <summary>
    /// Returns null when no SKU list has been stored. Otherwise it returns the first SKU with the
    /// purchase's product id, or null if none matches.
    /// </summary>
    public GoogleSkuInfo GetGoogleSKUInfoFromPurchase(GooglePurchase purchase)
    {
        if( googleSkuInfos == null )
        {
            Debugger.LogError("[SINGLETONIAPMANAGER] - Not data reicived from Google.", LogColor.yellow);
            return null;
        }
           
     
        return googleSkuInfos.Where( googleSkuInfo => googleSkuInfo.productId == purchase.productId ).FirstOrDefault();
    }

    public void CheckGooglePurchasesToConsume()
    {
        // With no stored purchases, the method returns before clearing, so any existing queue is
        // left untouched.
        if( googlePurchases == null || googlePurchases.Count <= 0 ) return;

        googlePurchasesToConsume.Clear();

        for( int i = 0; i < googlePurchases.Count; i++ )
        {
            // Queues each owned purchase whose developer payload is not "nonconsume" and whose
            // state prints as Purchased. Two purchases of one product id add that id twice.
            if ( googlePurchases[ i ].developerPayload != "nonconsume" && googlePurchases[ i ].purchaseState.ToString() == "Purchased")
            {
                Debugger.LogDebug("[SINGLETONIAPMANAGER] - Found blocked Google purchase: " + googlePurchases[ i ].productId, LogColor.yellow);
                Debugger.LogDebug("[SINGLETONIAPMANAGER] - Force consume Google purchase: " + googlePurchases[ i ].productId, LogColor.yellow); 
                googlePurchasesToConsume.Add( googlePurchases[ i ].productId );
            }
        }

        ConsumeGooglePurchases();
    }

    public void ConsumeGooglePurchases()
    {
        if( googlePurchasesToConsume == null || googlePurchasesToConsume.Count <= 0 ) return;

        // Sends only the head of the queue. ConsumePurchaseSucceededEvent removes it and calls
        // back here for the next one.
        GoogleIAB.consumeProduct(googlePurchasesToConsume[0]);
    }

    public bool IsNoAdsBought()
    {
        return Blackboard.Instance.slot.NoAds;
    }

    public void NoAdsBought()
    {
        Blackboard.Instance.slot.NoAds = true;
        SingletonAnalyticsManager.Instance.DesignSlotSave("NoAdsBought");
        Blackboard.Instance.Save();
    }

    /// <summary>
    /// Does the same flag update and save as the parameterless overload, then raises
    /// OnAnyItemBought once the save completes.
    /// </summary>
    public void NoAdsBought( IAPInfo iapinfo ) 
    {
        NoAdsBought();

		StartCoroutine( OnNoAdsBoughtAfterSave() );        
    }

    IEnumerator OnNoAdsBoughtAfterSave()
    {
       // Waits until Blackboard's save is no longer in progress, so listeners see the saved state.
       yield return new WaitUntil( () => Blackboard.Instance.savingInProgress == false) ;

        if (OnAnyItemBought != null) OnAnyItemBought();
        
    }

    public void NoAdsRefunded()
    {
        Blackboard.Instance.slot.NoAds = false;
        SingletonAnalyticsManager.Instance.DesignSlotSave("NoAdsRefounded");
        Blackboard.Instance.Save();
    }

    public bool IsDoubleCoinsBought()
    {
        return Blackboard.Instance.slot.DoubleCoins;
    }

    /// <summary>
    /// Unlike the parameterless NoAdsBought, this always schedules OnDoubleCoinsBought after the
    /// save. Restoring the item from an inventory query therefore raises that event too.
    /// </summary>
    public void DoubleCoinsBought()
    {
        Blackboard.Instance.slot.DoubleCoins = true;
        SingletonAnalyticsManager.Instance.DesignSlotSave("DoubleCoinsBought");
        Blackboard.Instance.Save();
        StartCoroutine( OnDoubleCoinsBoughtAfterSave() );
    }

    IEnumerator OnDoubleCoinsBoughtAfterSave(){

        yield return new WaitUntil(() => Blackboard.Instance.savingInProgress == false);

        if (OnDoubleCoinsBought != null) OnDoubleCoinsBought();

    }

    public void DoubleCoinsBought( IAPInfo iapInfo )
    {
        DoubleCoinsBought();
    }

    public void NotifyNoAdsPurchasing()
    {
        if(OnNoAdsPurchaseCompleted != null)
        {
            OnNoAdsPurchaseCompleted();
        }
    }

    /// <summary>
    /// True when any earlier paid purchase was recorded: a gem pack flag, double coins or remove
    /// ads.
    /// </summary>
    public bool HasPaidForInApps()
    {
        bool ret = Blackboard.Instance.slot.PaidsInApp || Blackboard.Instance.slot.DoubleCoins || Blackboard.Instance.slot.NoAds;
        return ret;
    }



    /// <summary>
    /// Logs and returns null for a type with no entry, including IAPType.None.
    /// </summary>
    public IAPInfo GetIAPInfo( IAPType iap )
    {
        IAPInfo info;
        if( productsInfo.TryGetValue( iap , out info ) ) return info;

        Debugger.LogDebug( "[SINGLETONIAPMANAGER] - IAPInfo not found." , LogColor.yellow );
        return null;
    }

    public IAPInfo GetIAPInfo(string productID)
    {
        // For an unknown id, FirstOrDefault yields a default pair whose Value is null, so the
        // method returns null.
        return productsInfo.Where(p => p.Value.ProductID == productID).FirstOrDefault().Value;
    }

    public void Purchase( IAPType iap )
    {
        // Both flags must be clear. Otherwise the request is dropped with warnings, and no input
        // lock is taken.
        if( !Purchasing && !GuiPurchasing )
        {
            InputManager.Instance.AddLockContext(InputManagerLockContext.Purchasing);
            Purchase(GetIAPInfo( iap ).ProductID);
            // currentPurchase is assigned after the store request is issued. The failure handler
            // uses it to name the product.
            currentPurchase = iap;
        }
        else
        {
            Debugger.LogWarning("Already in a purchase. Skipping.", LogColor.yellow);
            Debugger.LogWarning("Purchasing: " + Purchasing, LogColor.yellow);
            Debugger.LogWarning("GUI Purchasing: " + GuiPurchasing, LogColor.yellow);
        }
    }

    public void Purchase(string id)
    {
        // Both flags are raised before the store call, so a second Purchase(IAPType) made
        // meanwhile is refused.
        Purchasing = true;
        GuiPurchasing = true;

        Debugger.LogDebug("[SINGLETONIAPMANAGER] - Purchasing " + id, LogColor.yellow);

            GoogleIAB.purchaseProduct(id);
    }

    public void PurchaseSuggestedIAP()
    {
        // Buys the suggestion and then clears it. Clearing goes through the setter, which logs its
        // None warning.
        if( SuggestedIAP != IAPType.None )
        {
            Purchase( SuggestedIAP );
            SuggestedIAP = IAPType.None;
        }
        else Debugger.LogError( "[SINGLETONIAPMANAGER] - SuggestedIAP is none" , LogColor.yellow );
    }

    public IAPType FindIAP( Currency currency , int units )
    {
        // The as cast turns non-currency items such as remove ads and double coins into null
        // values, which the filter drops. The first currency pack whose InRange accepts the
        // currency and units is chosen.
        Dictionary<IAPType, IAPCurrency> iapCurrencies = productsInfo.ToDictionary(d => d.Key, d => d.Value as IAPCurrency);
        KeyValuePair<IAPType , IAPCurrency> iap = iapCurrencies.Where( i => i.Value != null && i.Value.InRange( currency , units ) ).FirstOrDefault();
        // When nothing matched, the default pair has a null Value. The code then falls back to the
        // largest pack, for example Gems5 for Gold.
        if( iap.Value != null ) return iap.Key;

        switch( currency )
        {
            case Currency.Gold:
                return IAPType.Gems5;
            case Currency.Money:
                return IAPType.Coins5;
            default:
                Debugger.LogError( "[SINGLETONIAPMANAGER] - Suggested IAP not found" , LogColor.yellow );
                return IAPType.None;
        }
    }
    #endregion

    #region Callbacks
    private void AddCurrency( IAPInfo iapInfo )
    {
        // The callback is registered only for currency products, so the cast yields an
        // IAPCurrency.
        IAPCurrency iapCurrency = iapInfo as IAPCurrency;

        if( iapCurrency.Currency == Currency.Money )
            return;

        SingletonAnalyticsManager.Instance.DesignSlotSave("PaidInApp");

        Blackboard.Instance.slot.PaidsInApp = true;

        // Gold packs mark the slot as paid and add TotalUnits through SingletonCurrencyManager
        // before OnGemsBought fires. Money packs return before reaching this step.
        SingletonCurrencyManager.Instance.ModifyCurrency( CurrencyAction.Add , iapCurrency.Currency , iapCurrency.TotalUnits );

        SingletonAnalyticsManager.Instance.DesignSlotSave("PaidInApp");

        if( OnGemsBought != null ) OnGemsBought( iapCurrency );
    }

    #endregion

    #region Analytics

    /// <summary>
    /// In the menu scene, the result is the current window id with spaces removed; for example, an
    /// id printing "Gem Shop" becomes "GemShop". In the match scene it is "EndOfMatch", and in any
    /// other scene it is "Unknown".
    /// </summary>
    private string GetCartType()
    {
        string strRetorno = "Unknown";

        if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu Scene" ) strRetorno = WindowManager.Instance.CurrentWindow.WindowId.ToString().Replace(" ", string.Empty);
        else if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main Scene" ) strRetorno = "EndOfMatch";

        return strRetorno;
    }
    #endregion
}
