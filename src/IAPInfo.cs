/// <summary>
/// Pairs a store product ID, taken from the Android argument, with a purchase callback. Price reads
/// the store SKU info and is "0" until SKUInfo is set.
/// </summary>
public class IAPInfo {

    public IAPInfo(string productIdIOS, string productIdAndroid, IAPDelegate purchaseAction) {
        ProductID = productIdAndroid;
        this.purchaseAction = purchaseAction;
    }

    IAPDelegate purchaseAction;

    public delegate void IAPDelegate(IAPInfo iapInfo);

    public string ProductID { get; private set; }

    public Prime31.GoogleSkuInfo SKUInfo { get; set; }

    public string Price { get { if (SKUInfo != null) { return SKUInfo.price; } return "0"; } }

    /// <summary>
    /// Passes this instance to the callback given at construction.
    /// </summary>
    public void PurchaseAction() {
        purchaseAction(this);
    }

    public override string ToString() {

        return "ProductID: " + ProductID + "\r\n" +
            "Price: " + Price;
    }
}
