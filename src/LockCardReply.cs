/*
 * Confirms a card-lock request. It hides the loading indicator and shows an error-code box for any
 * nonzero status. On success it broadcasts ON_UPDATE_LOCK_CARD with a one-element list holding
 * null. No card data is read from the reply.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class LockCardReply : NetReplyBase
{
    public LockCardReply()
    {
    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = (int)obj["status"];
        if (status != 0)
        {
            string _str = string.Empty;
            switch (status)
            {
                default:
                    _str = DefConst.DefString.ErrorCode + status;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
                new string[] { DefConst.DefString.Confirm },
                null, null);

            return;
        }

        afterClick(0);
    }

    void afterClick(int id = 0)
    {
        eSubjectKind enumValue = eSubjectKind.ON_UPDATE_LOCK_CARD;

        ArrayList objectList = new ArrayList();
        objectList.Add(null);

        SubjectNotify(enumValue, objectList);
    }
}
