/*
 * Handles the server's answer to an invitation response. It hides the loading circle, logs the raw
 * JSON, and maps known failure statuses to texts from the design string table, using table string
 * 665 for all others. On success it reads isFriend and a success text and forwards both to the
 * add-friend page, but only while the current proc is CodeInput; in any other proc nothing is
 * shown.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;


public class UpdateInviteResponseRelpy : NetReplyBase
{
    public UpdateInviteResponseRelpy()
    {
    }


    public override void OnNetReply(LitJson.JsonData obj)
    {
        //关闭Loading
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        // obj.ToJson serializes the whole reply, so the log shows every field the server sent.
        Debug.Log(string.Format("UpdateInviteResponseRelpy::OnNetReply {0}", obj.ToJson()));

        string msg = string.Empty;
        int isFriend = 0;
        int status = (int)obj["status"];
        if (0 != status)
        {
            string[] btn_list = new string[] { DefConst.DefString.Confirm };
            switch (status)
            {
                //无效的次数
                case 361001: msg = DefConst.DefString.defaultStr0665; break;
                case 361002: msg = DesignTableMgr.Instance.GetOthersStrData(139).stringName; break;
                case 361004: msg = DesignTableMgr.Instance.GetOthersStrData(129).stringName; break;
                // Statuses 361004 and 361007 show the same table string, 129.
                case 361007: msg = DesignTableMgr.Instance.GetOthersStrData(129).stringName; break;
                // Any status not listed falls back to table string 665.
                default: msg = DesignTableMgr.Instance.GetOthersStrData(665).stringName; break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, msg,btn_list,null,null,0);
        }
        else
        {
            isFriend = (int)obj["isFriend"];
            msg = DesignTableMgr.Instance.GetOthersStrData(130).stringName;

            // Outside CodeInput the success reply is read but neither notified nor displayed.
            if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.CodeInput)
            {
                SubjectNotify(eSubjectKind.INIT_ADDFRIENDPAGE, new ArrayList() { isFriend, msg });
            }
        }


    }
}
