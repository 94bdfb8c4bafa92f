/*
 * Describes a purchasable pack of one currency, filled from a dictionary of amounts, with a check
 * of whether it covers a requested amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPCurrency : IAPInfo
{
    public IAPCurrency(string productIdIOS, string productIdAndroid, IAPDelegate iapDelegate, Currency currency, Dictionary<string, int> data) : base (productIdIOS, productIdAndroid, iapDelegate)
    {
        this.Currency = currency;

        // A key absent from data leaves its property at 0.
        if (data.ContainsKey("units"))
            Units = data["units"];

        if (data.ContainsKey("unitsFree"))
            UnitsFree = data["unitsFree"];
        if (data.ContainsKey("price"))
            GemsPrice = data["price"];


    }

    public Currency Currency { get; set; }
    public int Units { get; set; }
    public int UnitsFree { get; set; }
    public int GemsPrice { get; set; }

    public int TotalUnits { get { return Units + UnitsFree; } }

    /// <summary>
    /// This is true only for the same currency with enough units in total. For example, Units 100
    /// and UnitsFree 20 give 120, which covers 120 but not 121.
    /// </summary>
    public bool InRange(Currency _currency, int units)
    {
        return (Currency == _currency && TotalUnits >= units);
    }

    public override string ToString()
    {
        return base.ToString() + "\r\n" +
            "Currency: " + Currency + "\r\n" +
            "Units: " + this.Units + "\r\n" +
                "Units Free: " + this.UnitsFree + "\r\n" +
                "Total Units: " + TotalUnits + "\r\n";
    }
}
