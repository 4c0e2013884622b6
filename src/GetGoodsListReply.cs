using System.Collections;
using System.Collections.Generic;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to GetGoodsList: the gem goods sold, "goods" {"0": {id, amount, icon, productId, itemId,
/// itemAmount, itemParam1, itemParam2, price}, ...}. Notifies GetGoodsInfoReply [the answer], then,
/// the goods being known, asks the store platform about their products.
/// </summary>
public class GetGoodsListReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        SubjectNotify((eSubjectKind)eSubjectKind_Shared.GetGoodsInfoReply, new ArrayList() { obj });

        if ((int)obj["status"] != 0)
            return;

        JsonData goods = obj["goods"];
        List<string> productIds = new List<string>();
        for (int i = 0; i < goods.Count; i++)
        {
            productIds.Add((string)goods[i.ToString()]["productId"]);
        }
        BillingManager.ProductIDs = productIds.ToArray();
        BillingManager.IsGetGoodsInfoFromServer = true;
        // The store answers through OurGoogleIABEventListener.
        BillingManager.InitGoogleIAB();
    }
}
