using UnityEngine;
using EldaTor;

/// <summary>
/// Sends the gem purchase requests: GetGoodsList for the goods on sale, and BillingAction with a
/// "protocol" of BillingDefinition for an order (purchase), a store receipt (verify) and the end
/// of an order the store did not complete (update).
/// </summary>
public class BillingManagerNetworkAgent : IBillingManagerNetworkAgent
{
    public void RequestGetStoreGoodsList(int platform)
    {
        using (CmdDeliver cmdDeliver = new CmdDeliver(eNetCmd_Shared.GetGoodsList))
        {
            cmdDeliver.JsonSet["platform"] = platform;
        }
    }

    public void RequestPurchaseProduct(int item_id)
    {
        using (CmdDeliver cmdDeliver = new CmdDeliver(eNetCmd_Shared.BillingAction))
        {
            cmdDeliver.JsonSet["protocol"] = BillingDefinition.PROTOCOL_PURCHASE;
            cmdDeliver.JsonSet["platform"] = BillingDefinition.PLATFORM_ANDROID;
            cmdDeliver.JsonSet["itemId"] = item_id;
        }
    }

    public void RequestVerifyPurchaseReceipt(GooglePurchase purchase)
    {
        using (CmdDeliver cmdDeliver = new CmdDeliver(eNetCmd_Shared.BillingAction))
        {
            cmdDeliver.JsonSet["protocol"] = BillingDefinition.PROTOCOL_VERIFY_GOOGLE_PURCHASE;
            cmdDeliver.JsonSet["platform"] = BillingDefinition.PLATFORM_ANDROID;
            // The order the purchase was made for, saved by PurchaseProduct2Platform.
            cmdDeliver.JsonSet["tradeId"] = PlayerPrefs.GetString("UJ_TradeID", string.Empty);
            cmdDeliver.JsonSet["productId"] = purchase.productId;
        }
    }

    public void RequestUpdatePurchaseOrder(string msg, string tradeID)
    {
        using (CmdDeliver cmdDeliver = new CmdDeliver(eNetCmd_Shared.BillingAction))
        {
            cmdDeliver.JsonSet["protocol"] = BillingDefinition.PROTOCOL_UPDATE_PURCHASE;
            cmdDeliver.JsonSet["platform"] = BillingDefinition.PLATFORM_ANDROID;
            cmdDeliver.JsonSet["tradeId"] = tradeID;
            cmdDeliver.JsonSet["msg"] = msg;
        }
    }
}
