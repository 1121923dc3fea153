/*
 * Starts store purchases by index into a fixed list of product ids and reports the result as 1 for
 * paid or 0 otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour
{
    public ReceiptInfor receiptInfor = new ReceiptInfor();
    private static string[] products = {
        "gems100", "gems200", "gems650", "gems1500", "gems3500", "gems10000",
        "gems5000props", "gems10000props", "allprops", "noads",
        "subscription_week", "subscription_month", "subscription_year"
    };

    public void DoIapPurchase(int id, Action<int> callback)
    {
        // An id outside 0..12 throws before the store is called.
        Store.Purchase(products[id], (bool paid) =>
        {
            callback(paid ? 1 : 0);
        });
    }

    public void RestorePurchases(Action onRestored)
    {
        Store.RestoreTransactions((string[] restored) =>
        {
            // The callback runs only when the restored list includes noads, entry 9.
            if (Array.IndexOf(restored, products[9]) >= 0)
            {
                onRestored();
            }
        });
    }
}
