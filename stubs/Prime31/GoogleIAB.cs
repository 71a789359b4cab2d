// Stand-in for the Prime31 Google In-App Billing plug-in: GoogleIAB, the static billing API. No store is
// reached: every purchase fails and the inventory is empty, unless a test fills testPurchases.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
    // Test hook only: purchases the store answers as bought (productId must match the SKU asked for).
    public static List<GooglePurchase> testPurchases = new List<GooglePurchase>();

    private static bool bound;
    private static bool logging;
    private static bool autoVerifySignatures;

    public static void init(string publicKey)
    {
        bound = !string.IsNullOrEmpty(publicKey);
    }

    public static void unbindService()
    {
        bound = false;
    }

    public static void enableLogging(bool enable)
    {
        logging = enable;
    }

    public static void setAutoVerifySignatures(bool verify)
    {
        autoVerifySignatures = verify;
    }

    public static bool areSubscriptionsSupported()
    {
        return bound;
    }

    public static void queryInventory(string[] skus)
    {
        if (!bound)
        {
            GoogleIABEventListener.QueryInventoryFinished(null);
            return;
        }
        var owned = new List<GooglePurchase>();
        foreach (GooglePurchase purchase in testPurchases)
        {
            if (Array.IndexOf(skus, purchase.productId) >= 0)
            {
                owned.Add(purchase);
            }
        }
        GoogleIABEventListener.QueryInventoryFinished(owned);
    }

    public static void purchaseProduct(string sku)
    {
        GooglePurchase purchase = bound ? Find(sku) : null;
        if (purchase == null)
        {
            GoogleIABEventListener.PurchaseFailed(sku);
            return;
        }
        GoogleIABEventListener.PurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = bound ? Find(sku) : null;
        if (purchase == null)
        {
            GoogleIABEventListener.ConsumeFailed(sku);
            return;
        }
        testPurchases.Remove(purchase);
        GoogleIABEventListener.ConsumeSucceeded(sku);
    }

    public static void consumeProducts(string[] skus)
    {
        foreach (string sku in skus)
        {
            consumeProduct(sku);
        }
    }

    private static GooglePurchase Find(string sku)
    {
        return testPurchases.Find(p => p.productId == sku);
    }
}
