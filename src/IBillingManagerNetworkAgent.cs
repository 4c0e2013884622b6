/// <summary>
/// The requests EldaTor.BillingManager sends to the game server.
/// </summary>
public interface IBillingManagerNetworkAgent
{
    void RequestGetStoreGoodsList(int platform);
    void RequestPurchaseProduct(int item_id);
    void RequestVerifyPurchaseReceipt(GooglePurchase purchase);
    void RequestUpdatePurchaseOrder(string msg, string tradeID);
}
