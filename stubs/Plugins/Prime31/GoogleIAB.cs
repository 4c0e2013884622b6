// Stand-in for Prime31's Google IAB plug-in: billing answers unpaid; a purchase fails as cancelled unless a test asked for the next one to succeed.
using System;
using System.Collections.Generic;

/// <summary>
/// Google Play billing. Each call answers at once through the GoogleIABManager events: billing is
/// supported, asked products are listed with a made-up price, and a purchase is cancelled.
/// </summary>
public static class GoogleIAB
{
    private static bool _succeedNextPurchase;

    public static void init(string publicKey)
    {
        GoogleIABManager.RaiseBillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
        foreach (string sku in new HashSet<string>(skus))
            skuInfos.Add(new GoogleSkuInfo(sku, "$0.99"));
        GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), skuInfos);
    }

    public static void purchaseProduct(string sku, string developerPayload)
    {
        if (_succeedNextPurchase)
        {
            _succeedNextPurchase = false;
            GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku));
        }
        else
            GoogleIABManager.RaisePurchaseFailed("User canceled the purchase");
    }

    /// <summary>
    /// For tests only: the next purchaseProduct succeeds with a purchase of the asked product.
    /// </summary>
    public static void TestSucceedNextPurchase()
    {
        _succeedNextPurchase = true;
    }
}

/// <summary>
/// The events through which Google IAB answers.
/// </summary>
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null)
            billingSupportedEvent();
    }

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null)
            queryInventorySucceededEvent(purchases, skus);
    }

    internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null)
            purchaseSucceededEvent(purchase);
    }

    internal static void RaisePurchaseFailed(string error)
    {
        if (purchaseFailedEvent != null)
            purchaseFailedEvent(error);
    }
}

/// <summary>
/// A product as the store lists it.
/// </summary>
public class GoogleSkuInfo
{
    public string productId { get; private set; }
    public string price { get; private set; }

    internal GoogleSkuInfo(string productId, string price)
    {
        this.productId = productId;
        this.price = price;
    }
}

/// <summary>
/// A product bought.
/// </summary>
public class GooglePurchase
{
    public string productId { get; private set; }

    internal GooglePurchase(string productId)
    {
        this.productId = productId;
    }
}
