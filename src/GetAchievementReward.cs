/*
 * Holds two achievement reward reply handlers. Both hide the loading circle, create the rewarded
 * item from itemId, itemAmount and itemData, add it to the item manager and pass it to
 * subscribers. The special reward handler also rebuilds the whole special achievement list from
 * the reply's data map. Each entry's type, target count and effect come from the design table.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class GetAchievementCommonRewardReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		Item item							= null;

		MainBaseBehaviour.procMgr.HideLoadingCircle();
		
		int status = (int)obj["status"];
		if (status != 0)
		{
			Debug.LogError("GetAchievementCommonRewardReply Reply Error");
			string str = string.Empty;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
		
		uint itemId = (uint)(int)obj["itemId"];
		uint itemAmount = (uint)(int)obj["itemAmount"];
		JsonData itemData = obj["itemData"];
		item = ItemManager.CreateItem(itemId, itemAmount, 0, 0, itemData);
		// The item is added to the item manager before subscribers see it.
		ItemManager.AddItem(item);

		eSubjectKind e_kind						= eSubjectKind.ON_GET_ACHIEVEMENT_COMMON_REWARD_REPLY;
		ArrayList arrayList						= new ArrayList();
		arrayList.Add(item);
		SubjectNotify(e_kind, arrayList);
	}
}

public class GetAchievementSpecialRewardReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		Item item												= null;

		MainBaseBehaviour.procMgr.HideLoadingCircle();
		
		int status = (int)obj["status"];
		if (status != 0)
		{
			Debug.LogError("GetAchievementSpecialReward Reply Error");
			string str = string.Empty;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
	
		uint itemId 											= (uint)(int)obj["itemId"];
		uint itemAmount											= (uint)(int)obj["itemAmount"];
		JsonData itemData										= obj["itemData"];
		item													= ItemManager.CreateItem(itemId, itemAmount, 0, 0, itemData);
		ItemManager.AddItem(item);
		
		//快取列表內容 ＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		//---------------------------------------------------------
		JsonData data											= obj["data"];
		// Keys are special ID strings, and the values are the current counts.
		System.Collections.IDictionary iDict					= (System.Collections.IDictionary)data;
		string idStr											= string.Empty;
		uint amountInt											= 0;
		
		AchievementData achievement								= null;
		string[] tempIdInt										= null;
		AchievementSpecialRow row								= null;
		// The list is cleared before the loop, so achievements missing from this reply are
		// dropped.
		PlayerData.instance.achievementMgr.ClearAllAchievementSpecial();
		
		foreach (string str in iDict.Keys)
		{
			idStr												= str;
			amountInt											= (uint)(int)data[str];
			
			achievement											= new AchievementData();
			// The numeric ID is the part after the first underscore. For example, "x_12" gives ID
			// 12, so each key must contain an underscore.
			tempIdInt											= idStr.Split('_');
			achievement.ID										= System.Convert.ToInt32(tempIdInt[1]);
			// The full key is kept as specialID, while ID holds only the number used for the
			// design table lookup.
			achievement.specialID								= idStr;
			achievement.currCount								= (int)amountInt;
			// Type, target count and effect come from the design table row for that ID, not from
			// the reply.
			row													= DesignTableMgr.Instance.GetAchievementSpecialData((uint)achievement.ID);
			achievement.type									= row.type;
			achievement.terminalCurrCount						= row.value;
			achievement.showEffect								= row.showEffect;
			PlayerData.instance.achievementMgr.AddAchievementSpecial(achievement);
		}
		//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		//---------------------------------------------------------

		eSubjectKind e_kind					= eSubjectKind.ON_GET_ACHIEVEMENT_SPECIAL_REWARD_REPLY;
		ArrayList arrayList					= new ArrayList();
		arrayList.Add(item);
		SubjectNotify(e_kind, arrayList);
	}
}
