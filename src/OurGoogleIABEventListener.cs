using System.Collections.Generic;
using UnityEngine;
using EldaTor;

/// <summary>
/// Takes the store's (Google IAB) answers to BillingManager: billing support, the products asked
/// about, and how a purchase ended. A bought product goes to the server to be verified; a purchase
/// that did not complete ends its order on the server.
/// </summary>
public class OurGoogleIABEventListener : MonoBehaviour
{
    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    }

    void billingSupportedEvent()
    {
        BillingManager.IsPlatformBillingSupport = true;
        if (BillingManager.AutoAskPlatform)
        {
            BillingManager.ConformPlatformBillingSupport();
        }
    }

    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        BillingManager.IsGetGoodsInfoFromPlatform = true;
        BillingManager.CallBackGeteGoodsInfosFromPlatform(skus);
    }

    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        BillingManager.RequestVerifyPurchaseReceipt(purchase);
    }

    void purchaseFailedEvent(string error)
    {
        Debug.Log(string.Format("purchase failed: {0}", error));
        BillingManager.RequestUpdatePurchaseOrder(error);
    }
}
