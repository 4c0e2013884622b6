/*
 * Rebuilds pending friend invitations from "list". After the manager is cleared, each entry's
 * sender, level, card id, card level, rarity and expiry become an Invitation. It then notifies the
 * friend-choose page, reports the login step and only then records the request time. On a nonzero
 * status nothing is cleared and the time is not updated.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;

public class LoadInvitationInfoReply : NetReplyBase
{
	public LoadInvitationInfoReply()
	{		
	}

    //[重写]网络回复到达时（必要）
    public override void OnNetReply(JsonData obj)
    {

        int result = (int)obj["status"];
        if (result != 0)
        {


            string message = string.Empty;
            switch (result)
            {
                default:
                    message = DefConst.DefString.ErrorCode + result;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, message,
                                                 new string[] { DefConst.DefString.Confirm }, null, null, 0);

        }
        else {

            // Cleared only on success, just before refilling.
            PlayerData.instance.invitationMgr.ClearAllInvitation();

            JsonData list = obj["list"];
            // Entries are looked up by "0".."Count-1", so keys must be contiguous from 0.
            for (uint i = 0; i < list.Count; i++)
            {

                JsonData ele = list[i.ToString()];

                string playerID = (string)ele["playerId"];
                string nickname = (string)ele["nickname"];
                uint level = (uint)(int)ele["level"];
                uint cardId = (uint)(int)ele["cardId"];
                uint cardLevel = (uint)(int)ele["cardLevel"];
                uint cardRarity = (uint)(int)ele["cardRarity"];
                // The server int is cast unchecked to uint, so a negative value would wrap.
                uint expirationTime = (uint)(int)ele["expirationTime"];

                PlayerData.instance.invitationMgr.AddInvitation(new Invitation(playerID, nickname, level, cardId,
                                            cardLevel, cardRarity, expirationTime));

            }

            // The payload is a one-element list holding null; it carries only the signal, not the
            // data.
            afterClick(0);
            
            //加载完成
            MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadInvitationInfoReply complete");

            //读取成功时 记录读取时间 
            PlayerData.instance.LastFriendInvitationRequestTime = System.DateTime.Now;

        }


    }
	
	private void afterClick(int id = 0){
		//通知观察者
		SubjectNotify(eSubjectKind.INIT_FRIENDCHOOSEPAGE, new ArrayList() { null } );
	}
	
}
