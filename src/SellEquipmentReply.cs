/*
 * Finishes an equipment sale the same way as a card sale: error box on a nonzero status, otherwise
 * it stores the amount and broadcasts ON_SELL_EQUIPMENT with it.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class SellEquipmentReply : NetReplyBase
{
    private int result;
    private int money;

    public SellEquipmentReply()
    {

    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        result = (int)obj["status"];
        if (result != 0)
        {
            string _str = string.Empty;
            switch (result)
            {
                default:
                    _str = DefConst.DefString.ErrorCode + result;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }

        // The value comes from the "amount" key, but it is held in the field named money, which
        // afterClick sends.
        money = (int)obj["amount"];
        afterClick(0);
    }

    void afterClick(int id = 0)
    {
        eSubjectKind enumValue = eSubjectKind.ON_SELL_EQUIPMENT;

        ArrayList objectList = new ArrayList();
        objectList.Add(money);

        SubjectNotify(enumValue, objectList);
    }
}
