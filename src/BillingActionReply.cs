using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to BillingAction, with the "protocol" of the request. Notifies BillingActionReply [the
/// answer]. An accepted purchase order (protocol PROTOCOL_PURCHASE, status 0) carries "productId"
/// and the order's "tradeId", and the product is then bought on the store platform.
/// </summary>
public class BillingActionReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        SubjectNotify((eSubjectKind)eSubjectKind_Shared.BillingActionReply, new ArrayList() { obj });

        if ((int)obj["status"] == 0 && (int)obj["protocol"] == BillingDefinition.PROTOCOL_PURCHASE)
        {
            BillingManager.PurchaseProduct2Platform((string)obj["productId"], (string)obj["tradeId"]);
        }
    }
}
