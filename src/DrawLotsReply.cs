/*
 * Holds two draw lots reply handlers. UpdateDrawLotsGotItemReply builds the won item and notifies
 * subscribers only while the main page is current. UpdateDrawLotsSystemReply refreshes the
 * nine-slot table, its rewards and the next refresh time in PlayerData. It then either reports
 * login progress or, on the main page, notifies subscribers.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateDrawLotsGotItemReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		int status = (int)obj["status"];
		if (status != 0)
		{	
			MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.ErrorCode + status,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}

		ArrayList arrayList = new ArrayList();
		
		int itemId 			= (int)obj["itemId"];
		int itemAmount		= (int)obj["itemAmount"];
		Item item 		= ItemManager.CreateItem((uint)itemId, (uint)itemAmount, 0, 0, obj["itemData"]);

		arrayList.Add(item);
		// Subscribers read the list as item, systemSend, isBigReward; the two flags are passed as
		// raw ints.
		arrayList.Add((int)obj["systemSend"]);
		arrayList.Add((int)obj["isBigReward"]);
		// Outside the main page the parsed item is dropped without any notification.
		if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.MainPage)
			SubjectNotify(eSubjectKind.ON_LOAD_DRAWLOTS_GET_REWARD_REPLY, arrayList);
	}
}

public class UpdateDrawLotsSystemReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		if (status != 0)
		{	
			MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.ErrorCode + status,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
		
		int already 			= (int)obj["already"];
		// already == 0 means the table should be shown; any other value hides it.
		PlayerData.instance.bShowDrawLosts 		= (already == 0) ? true : false;
		PlayerData.instance.drawLostsBigRewardIndex	= (int)obj["bigRewardIndex"];
		
		for (int i = 0; i < 9; ++i)
		{	
			PlayerData.instance.drawLostsData[i] = (int)obj["data"][i.ToString()];
			JsonData tmp = obj["rewardInfo"][i.ToString()];
			
			// Each reward entry is a JSON array read by position as type, ID, count and minutes,
			// and stored in that order.
			int itemType		= (int)tmp[0];
			int itemID			= (int)tmp[1];
			int itemCount		= (int)tmp[2];
			int minutes			= (int)tmp[3];
			
			PlayerData.instance.drawLostsRewardData[i]	= new int[] { itemType, itemID, itemCount, minutes };
		}

		// countdown is in seconds and becomes an absolute local time. For example, 90 read at
		// 12:00:00 gives 12:01:30.
		long countdown	= (int)obj["countdown"];
		System.DateTime dt = System.DateTime.Now.AddSeconds(countdown);

		PlayerData.instance.nextDrawLostsSystemRequestTime	= dt;
		
		// During login this counts as a login step; on the main page it refreshes the table view
		// instead.
		if (MainBaseBehaviour.procMgr.curProc.procID != eProcID.MainPage)
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("UpdateDrawLotsSystemReply complete");
		else
			base.SubjectNotify(eSubjectKind.ON_LOAD_DRAWLOTS_PRETABLE_REPLY);
	}
}
