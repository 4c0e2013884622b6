/*
 * Confirms a deck update. It does not hide the loading indicator. Any nonzero status shows an
 * error-code box. Status 0 broadcasts ON_UPDATE_DECK_SUCCESS with the status as its only element,
 * and that element is 0 whenever it is sent.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateDeckReply : NetReplyBase
{
    public UpdateDeckReply()
    {
    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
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

        eSubjectKind enumValue = eSubjectKind.ON_UPDATE_DECK_SUCCESS;

        ArrayList objectList = new ArrayList();
        objectList.Add(status);

        SubjectNotify(enumValue, objectList);
    }
}
