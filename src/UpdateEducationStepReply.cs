/*
 * Handles the result of advancing an education step. A nonzero status shows a message looked up in
 * the design table by a fixed string index. The two known codes get their own entries, and every
 * other code shares one. On success, the education manager checks whether more guidance is needed.
 */
using UnityEngine;
using EldaTor;

public class UpdateEducationStepReply : NetReplyBase
{
    public UpdateEducationStepReply()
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
                case 109004: // 109004	This step is not reachable.
                    _str = DesignTableMgr.Instance.GetOthersStrData(504).stringName;
                    break;

                case 109006: // 109006	This step is already reached.
                    _str = DesignTableMgr.Instance.GetOthersStrData(296).stringName;
                    break;

                default:
                    // Unknown codes show this shared design-table string instead of the raw error
                    // code used by most other replies.
                    _str = DesignTableMgr.Instance.GetOthersStrData(505).stringName;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
                new string[] { DefConst.DefString.Confirm },
                null, null, 0);

            return;
        }

        // CheckNeedEducation runs only on success; the failure branch returns before reaching it.
        PlayerData.instance.educationMgr.CheckNeedEducation();

    }


}
