/*
 * Rebuilds the mail list from the server. After the list is cleared, each entry under "list" is
 * read by its index key. Entries whose id ListContainKey reports are skipped, and so are entries
 * with no design data. Each kept mail gets an icon based on whether it carries an item, then table
 * data and a title, and is added to both the list and its key index. The list is then sorted, and
 * listeners are told only on the mail or main page.
 */
using UnityEngine;
using System.Collections;
using EldaTor;

public class UpdateMailSystemReply : NetReplyBase
{
    public UpdateMailSystemReply()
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
        int count = 0;
        int newmail_count = 0;
        uint _uid = 0;
        // A failed status returns before this point, so the old list survives an error. On
        // success, the reply replaces the whole list.
        PlayerData.instance.MailDatalMgr.ClearAllMail();
        newmail_count = obj["list"].Count;

        for (count = 0; count < newmail_count; count++)
        {
            _uid = (uint)(int)obj["list"][count.ToString()]["id"];
            // A reported duplicate is skipped before any other field of that entry is read.
            if (PlayerData.instance.MailDatalMgr.ListContainKey(_uid))
                continue;

            MailData new_mail = new MailData();
            //set data exist on netmessage
            new_mail.UID = _uid;
            new_mail.EffectiveTime = (int)obj["list"][count.ToString()]["effectiveTime"];
            new_mail.ContentType = (int)obj["list"][count.ToString()]["contentType"];
            new_mail.ContentID = (int)obj["list"][count.ToString()]["contentId"];
            new_mail.ContentMsg = (string)obj["list"][count.ToString()]["contentMsg"];
            new_mail.ItemID = (int)obj["list"][count.ToString()]["itemId"];
            new_mail.ItemAmount = (int)obj["list"][count.ToString()]["itemAmount"];
            new_mail.ItemParam1 = (int)obj["list"][count.ToString()]["itemParam1"];
            new_mail.ItemParam2 = (int)obj["list"][count.ToString()]["itemParam2"];
            //set data from table
            if(!new_mail.CheckDesignDataExist())
                continue;

            // An ItemID above 0 marks an attachment, which starts as not collected and uses the
            // "mail_02" icon. An ItemID of 0 or below uses "mail_01" and leaves IsGot as it was.
            if (new_mail.ItemID > 0)
            {
                new_mail.IsGot = false;
                new_mail.Icon = "mail_02";
            }
            else
            {
                new_mail.Icon = "mail_01";
            }
          
            // Table data and the title are set only after CheckDesignDataExist has passed for this
            // mail.
            new_mail.SetMailTableData();
            new_mail.AutoCreateTitle();
            PlayerData.instance.MailDatalMgr.AddMail(new_mail);
            // The UID joins the key index right after the mail is added, so both are updated
            // together for each kept mail.
            PlayerData.instance.MailDatalMgr.AddKeyIndexArray(new_mail.UID);
        }

        // Sorted once, after all entries are in.
        PlayerData.instance.MailDatalMgr.SortMailList();

        ArrayList param;
        // Both branches send the same ON_MAIL_SYS_UPDATE. Any other process gets no notification,
        // though the list is still rebuilt.
        if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.MailSys)
        {
            eSubjectKind enumValue = eSubjectKind.ON_MAIL_SYS_UPDATE;
            param = new ArrayList();
            param.Add((int)0);
            SubjectNotify(enumValue, param);
        }
        else if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.MainPage)
        {
            eSubjectKind enumValue = eSubjectKind.ON_MAIL_SYS_UPDATE;
            param = new ArrayList();
            param.Add((int)0);
            SubjectNotify(enumValue, param);
        }

        // 更新最新一次的請求時間
        PlayerData.instance.LastMailSystemRequestTime = System.DateTime.Now;
    }
}
