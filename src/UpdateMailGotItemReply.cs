/*
 * Grants the item attached to a mail. On success it builds an item from the id, amount and extra
 * data in the reply and adds it through ItemManager. If the mail system is the current process, it
 * then broadcasts ON_MAIL_SYS_GET_ITEM_AFTER.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateMailGotItemReply : NetReplyBase
{
    public UpdateMailGotItemReply()
    {
    }

    public override void OnNetReply(JsonData obj)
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

        int _itemId = (int)obj["itemId"];
        int _itemAmount = (int)obj["itemAmount"];
        JsonData _itemData = obj["itemData"];

        // The id and amount are cast from int to uint, and the two middle arguments are passed as
        // 0.
        Item _item = ItemManager.CreateItem((uint)_itemId, (uint)_itemAmount, 0, 0, _itemData);

        // The item is added whatever process is current; only the notification below depends on
        // the process.
        ItemManager.AddItem(_item);

        if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.MailSys)
        {
            eSubjectKind enumValue = eSubjectKind.ON_MAIL_SYS_GET_ITEM_AFTER;

            ArrayList objectList = new ArrayList();
            objectList.Add((int)0);
            SubjectNotify(enumValue, objectList);
        }
    }
}
