/*
 * Most handlers here read an integer "status" from a server JSON reply, treat 0 as success, and
 * apply the payload to client state; UpdateSubZoneInfoReply ignores its reply. The deposit handler
 * runs three steps in order (gem balance, then VIP level, then granted item), each handing off to
 * the next through a message-box confirm callback, or directly when it has nothing to show.
 * First-deposit ids are published after the item step. Results reach listeners through
 * SubjectNotify, with the payload wrapped in an ArrayList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using EldaTor;

public class UpdateRandomBattleFriendListReply : NetReplyBase
{
    public UpdateRandomBattleFriendListReply()
    {
    }
    //-------------------------------------------------------
    public override void OnNetReply(JsonData obj)
    {						
		// The loading circle is hidden before the status check, so it is cleared on both the error
		// and success paths.
		MainBaseBehaviour.procMgr.HideLoadingCircle();
		
		int status = (int) obj["status"];								
							
		if (status != 0)
		{
			string szMsg = String.Empty;
			switch (status)
			{
				default:
					szMsg = DefConst.DefString.ErrorCode + status.ToString();
					break;
			}
		}
		else
		{
			JsonData jData = obj["randomList"];
			// On success the randomList array is passed unchanged to the battle friend manager for
			// parsing.
			PlayerData.instance.battleFriendDataManager.ParseRandomList(jData);
		}
        
    }

	/// <summary>
	/// Publishes UpdateBattleFriendWnd with a one-element list holding null, so listeners get a
	/// refresh signal but no data.
	/// </summary>
	void afterClick(int id = 0)							
	{
		int e = (int)eSubjectKind.UpdateBattleFriendWnd;
		ArrayList a = new ArrayList();
		a.Add(null);
		
		SubjectNotify((eSubjectKind)e, a);																			
	}																					
}
public class UpdateSubZoneInfoReply : NetReplyBase
{
    public UpdateSubZoneInfoReply()
    {
    }
    //-------------------------------------------------------
    public override void OnNetReply(JsonData obj)
    {						
    }

}

public class UpdateDepositResultReply : NetReplyBase
{
    public UpdateDepositResultReply()
    {
    }

    string msg = string.Empty;
    //-------------------------------------------------------
    public override void OnNetReply(JsonData obj)
    {
		int status = (int) obj["status"];
		
		if (status != 0)
		{
			UnityEngine.Debug.LogWarning(string.Format("UpdateDeckReply::OnNetReply - result error code:{0}",status));
		}
		else
		{
            // The reply is copied into fields because UpdateVipLevel and UpdateItem run later as
            // message-box callbacks, after this method has returned.
            data = obj["data"];

            gemAmount = (int)data["gem"];
            vipLevel = (int)data["vipLevel"];
            firstDepositIds = data["firstDepositIds"];
            // The item fields are only present when itemId exists; hasItem records this so
            // UpdateItem can skip the reward step.
            if (data.Contains("itemId"))
            {
                hasItem = true;
                itemId = (int)data["itemId"];
                itemAmount = (int)data["itemAmount"];
                itemData = data["itemData"];
                systemNoticeSent = (int)data["systemNoticeSent"];
            }
            else
            {
                hasItem = false;
            }
            
            UpdateGem();
            // Sets the last mail request time to eleven minutes before now.
            PlayerData.instance.LastMailSystemRequestTime = DateTime.Now.AddMinutes(-11.0f);
		}
    }

    JsonData data;
    int gemAmount;
    int itemId;
    int itemAmount;
    int systemNoticeSent;
    int vipLevel;
    JsonData itemData;
    bool hasItem = false;

    JsonData firstDepositIds;

    void UpdateGem(DefConst.MsgBoxBtnID btnID = DefConst.MsgBoxBtnID.BTN1)        
    {
        msg = String.Empty;
        // The balance is only raised, never lowered; if the local ruby count already equals or
        // exceeds the reply, no box is shown and the VIP step runs directly.
        if (PlayerData.instance.ruby < gemAmount)
        {
            PlayerData.instance.ruby = gemAmount;
            MainBaseBehaviour.procMgr.RefreshUserInfo();

            msg = DefConst.DefString.DepositSuccess;
            if (GlobalData.instance.bUseMyCard == true)
            {
                msg = DefConst.DefString.DepositSuccessForMyCard;
            }
            // UpdateVipLevel is the confirm callback, so the VIP step waits until the deposit box
            // is dismissed.
            MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[] { DefConst.DefString.Confirm }, UpdateVipLevel);
            if (GlobalData.instance.bUseMyCard == true)
            {
                Main.Instance.SendPartyEvent(PartyDef.PartyEvent.MyCardLaunch);
            }
            // The MyCard flag is cleared after a single deposit, and the launch event is sent only
            // when the flag was set.
            GlobalData.instance.bUseMyCard = false;
        }
        else
        {
            UpdateVipLevel();
        }
    }

    void UpdateVipLevel(DefConst.MsgBoxBtnID btnID = DefConst.MsgBoxBtnID.BTN1)
    {
        msg = String.Empty;
        bool bLevelUp = false;
        // Only a strictly higher level counts; an equal or lower reply level leaves local VIP
        // state untouched.
        if (vipLevel > PlayerData.instance.vipLevel)
        {
            bLevelUp = true;
        }

        if (bLevelUp == true)
        {
            PlayerData.instance.vipLevel = vipLevel;
            // A level-up resets the bean purchase counters for resurrection and energy.
            PlayerData.instance.buyResurrectionLimitCount_Bean = 0;
            PlayerData.instance.buyEnergyCount_Bean = 0;

            VipRow cInfo = DesignTableMgr.Instance.GetVipRuleStrData((uint)vipLevel);

            // Example: if vip3 is 20, epMax becomes 130 and ep is refilled to 130.
            PlayerData.instance.epMax = 110 + cInfo.vip3;
            PlayerData.instance.ep = PlayerData.instance.epMax;


            msg = string.Format(DefConst.DefString.CongratulationsOnVipLevel, vipLevel);            
            // The item step is chained as the confirm callback of the congratulation box.
            MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[] { DefConst.DefString.Confirm }, UpdateItem);   
            MainBaseBehaviour.procMgr.RefreshUserInfo();

            
        }
        else
        {
            UpdateItem();
        }
        
    }
    void UpdateItem(DefConst.MsgBoxBtnID btnID = DefConst.MsgBoxBtnID.BTN1)         
    {        
        // With no item, first-deposit ids are still published when there are any.
        if (hasItem == false)
        {
			
			if(firstDepositIds.Count != 0)
			{
				UpdateFirstDepositInfo();
			}
            return;
        }
        msg = String.Empty;
        Item item = ItemManager.CreateItem((uint)itemId, (uint)itemAmount , 0, 0, itemData);
        // A systemNoticeSent of 0 adds the item to the bag locally; any other value shows a notice
        // that it went to mail, with a bag-overflow line first for item types 1 to 9.
        if (systemNoticeSent == 0)
        {
            ItemManager.AddItem(item);
            msg = DefConst.DefString.GetReward;
        }
        else
        {
            switch (item.type)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
				case 8:
				case 9:					
                    msg = DefConst.DefString.BagOverflow + "\n";
                    break;
                default:
                    break;
            }
            msg += DefConst.DefString.HasMovedToMail;
        }
        // This box has no callback, so the chain ends here; the first-deposit publish below runs
        // without waiting for confirmation.
        MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[] { DefConst.DefString.Confirm });
	
		if(firstDepositIds.Count != 0)
		{
			UpdateFirstDepositInfo();
		}
    }

	void UpdateFirstDepositInfo()
	{		
		List<int> FirstDepositIdList = new List<int>();
		if(firstDepositIds.Count !=0)
		{
			
			for(int i = 0; i<firstDepositIds.Count;i++)
			{
				// Entries are read by the string keys "0" to Count-1; for example {"0":5,"1":7}
				// gives the list [5, 7].
				int id = (int)firstDepositIds[i.ToString()];
				FirstDepositIdList.Add(id);
			}
		}
		
		int e = (int)eSubjectKind.UpdateFirstDepositIcon;
		ArrayList a = new ArrayList();
		a.Add(FirstDepositIdList);		
		
		SubjectNotify((eSubjectKind)e, a);	
	}
}

public class UseBackpackItemReply : NetReplyBase
{
    public UseBackpackItemReply()
    {
    }
    //-------------------------------------------------------
    public override void OnNetReply(JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();
        Item item = null;

        int status = (int)obj["status"];

        if (status != 0)
        {
            string msg = String.Empty;
            switch (status)
            {
                default:
                    msg = DefConst.DefString.ErrorCode + status.ToString();
                    break;
            }
            string[] szBtn = new string[] { DefConst.DefString.Confirm };
            MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, szBtn);
            // On error the user sees the code, and the method returns before any notification.
            return;
        }
        else
        {
            // The ids are read as int and then cast to uint to fit CreateItem.
            uint itemID = (uint)(int)obj["itemId"];
            uint itemAmount = (uint)(int)obj["itemAmount"];
            JsonData itemData = obj["itemData"];
            item = ItemManager.CreateItem(itemID, itemAmount , 0, 0, itemData);
        }

        // The created item is published as the only element of the notification list.
        int n = (int)eSubjectKind.ShowUpdateBackpackResult;
        ArrayList a = new ArrayList();
        a.Add(item);

        SubjectNotify((eSubjectKind)n, a);
    }
}
/// <summary>
/// A subclass of ServerErrCode with only an empty constructor.
/// </summary>
public class ServerErr : ServerErrCode
{
	public ServerErr()
	{
	}
}
