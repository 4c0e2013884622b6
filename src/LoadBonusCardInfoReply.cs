/*
 * Loads the two bonus-card stores at login: the regular "store" and the event "storeEvent". Both
 * are parsed by identical loops. Each entry's "cardStruct" becomes a PC, packed together with the
 * entry's expiry time and store id into an ArrayList. The finished lists replace PlayerData's
 * lists wholesale, not merged, and then the login step is reported. A nonzero status only shows
 * the error and leaves the stored lists untouched.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class LoadBonusCardInfoReply : NetReplyBase
{
	public LoadBonusCardInfoReply()
	{		
	}
	
	
	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
		int result = (int)obj["status"];
		if(result != 0) {

			string message = string.Empty;
			switch(result){

				default: 
					message = DefConst.DefString.ErrorCode + result;	
					break;
			}

			MainBaseBehaviour.procMgr.ShowMsgBox(null, message, 
			                                     new string[] { DefConst.DefString.Confirm } , null, null, 0);

		} else {

			// Built fresh and assigned only at the end, so if parsing throws part way, PlayerData
			// keeps its previous lists.
			List<ArrayList> commonBonusCardInfoList = new List<ArrayList>();
			List<ArrayList> eventBonusCardInfoList = new List<ArrayList>();

			int num;
			JsonData bonusCardInfoData;
			JsonData bonusCardData;
			PC pc;
			int expiredTime;
			int storeId;
			ArrayList tempList;

			//普通奖励卡片
			JsonData commonBonusCardData = obj["store"];
			// Entries are looked up by "0".."Count-1" as strings, so keys must be contiguous from
			// 0.
			for(num = 0; num < commonBonusCardData.Count; num++){

				//读取奖励卡片信息
				bonusCardInfoData = commonBonusCardData[num.ToString()];

				//奖励卡片信息的card信息
				bonusCardData = bonusCardInfoData["cardStruct"];
				
				//card数据泛型
				pc = new PC();
				// Ids arrive as int and are cast unchecked to uint, so a negative value would wrap
				// to a large number.
				pc.UID = (uint)(int)bonusCardData["uid"];
				pc.CardID = (uint)(int)bonusCardData["cardId"];
				pc.originalRare = (int)bonusCardData["originalRarity"];
				pc.nowRare = (int)bonusCardData["nowRarity"];
				pc.level = (int)bonusCardData["level"];
				pc.exp = (int)bonusCardData["exp"];
				pc.hp = (int)bonusCardData["hp"];
				pc.attack = (int)bonusCardData["attack"];
				// Any nonzero flag counts as true.
				pc.isLock = ((int)bonusCardData["isLock"] == 0)? false : true;
				pc.isInUse = ((int)bonusCardData["isInUse"] == 0)? false : true;
				pc.extraHp = (int)bonusCardData["extraHp"];
				pc.extraAttack = (int)bonusCardData["extraAt"];
				pc.skill02 = (int)bonusCardData["skill2Id"];
				pc.skillLevel02 = (int)bonusCardData["skill2Level"];
				pc.weapon = (int)bonusCardData["weaponId"];
				pc.armor = (int)bonusCardData["armorId"];
				pc.accessory = (int)bonusCardData["accessoryId"];

				//奖励卡片信息
				expiredTime = (int)bonusCardInfoData["expiredTime"];
				storeId = (int)bonusCardInfoData["storeId"];

				// Element order is pc, expiredTime, storeId; consumers get only positions 0, 1 and
				// 2, so reordering changes what they read.
				tempList = new ArrayList() { pc, expiredTime, storeId };
				commonBonusCardInfoList.Add(tempList);

			}


			//活动奖励卡片
			JsonData eventBonusCardData = obj["storeEvent"];
			// Same entry shape and key rules as the regular store, filling the separate event
			// list.
			for(num = 0; num < eventBonusCardData.Count; num++){
				
				//读取奖励卡片信息
				bonusCardInfoData = eventBonusCardData[num.ToString()];
				
				//奖励卡片信息的card信息
				bonusCardData = bonusCardInfoData["cardStruct"];
				
				//card数据泛型
				pc = new PC();
				pc.UID = (uint)(int)bonusCardData["uid"];
				pc.CardID = (uint)(int)bonusCardData["cardId"];
				pc.originalRare = (int)bonusCardData["originalRarity"];
				pc.nowRare = (int)bonusCardData["nowRarity"];
				pc.level = (int)bonusCardData["level"];
				pc.exp = (int)bonusCardData["exp"];
				pc.hp = (int)bonusCardData["hp"];
				pc.attack = (int)bonusCardData["attack"];
				pc.isLock = ((int)bonusCardData["isLock"] == 0)? false : true;
				pc.isInUse = ((int)bonusCardData["isInUse"] == 0)? false : true;
				pc.extraHp = (int)bonusCardData["extraHp"];
				pc.extraAttack = (int)bonusCardData["extraAt"];
				pc.skill02 = (int)bonusCardData["skill2Id"];
				pc.skillLevel02 = (int)bonusCardData["skill2Level"];
				pc.weapon = (int)bonusCardData["weaponId"];
				pc.armor = (int)bonusCardData["armorId"];
				pc.accessory = (int)bonusCardData["accessoryId"];
				
				//奖励卡片信息
				expiredTime = (int)bonusCardInfoData["expiredTime"];
				storeId = (int)bonusCardInfoData["storeId"];
				
				tempList = new ArrayList() { pc, expiredTime, storeId };
				eventBonusCardInfoList.Add(tempList);
				
			}

			//数据存储
			PlayerData.instance.commonBonusCardInfoList = commonBonusCardInfoList;
			PlayerData.instance.eventBonusCardInfoList = eventBonusCardInfoList;

			//加载完成
				MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadBonusCardInfoReply complete");
		}
	}

	private void afterClick(int id = 0){

	}
}
