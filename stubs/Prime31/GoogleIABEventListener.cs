// Stand-in for the Prime31 Google In-App Billing plug-in: GoogleIABEventListener as modified by the
// project, handing billing results to the game's callbacks.
using System;
using System.Collections.Generic;

public class GoogleIABEventListener
{
    public delegate void QueryInventoryEventHandler(List<GooglePurchase> purchases);

    private static QueryInventoryEventHandler queryInventoryCallback;
    private static Action<e_PurchaseState, string> purchaseCallback;

    public static void SetQueryInventoryCustomCallback(QueryInventoryEventHandler callback)
    {
        queryInventoryCallback = callback;
    }

    public static void SetPurchaseCallback(Action<e_PurchaseState, string> callback)
    {
        purchaseCallback = callback;
    }

    // null when the query failed.
    internal static void QueryInventoryFinished(List<GooglePurchase> purchases)
    {
        if (queryInventoryCallback != null)
        {
            queryInventoryCallback(purchases);
        }
    }

    internal static void PurchaseFailed(string sku)
    {
        Report(e_PurchaseState.PurchaseFailed, sku);
    }

    // A bought item goes to the game server first; the game consumes it once the server accepted it.
    internal static void PurchaseSucceeded(GooglePurchase purchase)
    {
        SingleObject<ManagerPayment>.instance.PurchaseGooglePlayProductSucceeded(purchase.originalJson, purchase.signature);
    }

    internal static void ConsumeFailed(string sku)
    {
        Report(e_PurchaseState.ConsumeFailed, sku);
    }

    internal static void ConsumeSucceeded(string sku)
    {
        Report(e_PurchaseState.Success, sku);
    }

    private static void Report(e_PurchaseState state, string sku)
    {
        if (purchaseCallback != null)
        {
            purchaseCallback(state, sku);
        }
    }
}
