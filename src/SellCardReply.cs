/*
 * Finishes a card sale. After the loading indicator is hidden, a nonzero status ends in an error
 * box. On success the "money" value is stored and ON_SELL_CARD is broadcast carrying that amount.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class SellCardReply : NetReplyBase
{
    private int result;
    private int money;

    public SellCardReply()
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

        // money is kept in a field because afterClick reads it instead of taking it as a
        // parameter, so it must be set before that call.
        money = (int)obj["money"];
        afterClick(0);
    }

    void afterClick(int id = 0)
    {
        eSubjectKind enumValue = eSubjectKind.ON_SELL_CARD;

        ArrayList objectList = new ArrayList();
        objectList.Add(money);

        SubjectNotify(enumValue, objectList);
    }
}
