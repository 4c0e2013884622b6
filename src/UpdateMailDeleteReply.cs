/*
 * Confirms a mail deletion. It hides the loading indicator and shows an error-code box on a
 * nonzero status. On success it broadcasts ON_MAIL_SYS_DELETE_UPDATE only while the mail system is
 * the current process; on any other process the success passes silently.
 */
using UnityEngine;
using System.Collections;
using EldaTor;

public class UpdateMailDeleteReply : NetReplyBase
{
    public UpdateMailDeleteReply()
    {

    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = (int)obj["status"];
        if (status != 0)
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.ErrorCode + status,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }

        if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.MailSys)
        {
            eSubjectKind enumValue = eSubjectKind.ON_MAIL_SYS_DELETE_UPDATE;
            ArrayList objectList = new ArrayList();
            objectList.Add((int)0);
            SubjectNotify(enumValue, objectList);
        }  
    }
}
