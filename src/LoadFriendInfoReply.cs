/*
 * Rebuilds the friend list at login. Each entry of "list" gives a friend's profile and help card,
 * and that friend's "equipment" object is attached to the help card by slot before the FriendData
 * is added. After the loop the friend limit is stored and the battle-friend PC list is loaded,
 * then the login step is reported. On a nonzero status only the error is shown and the current
 * friends stay.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class LoadFriendInfoReply : NetReplyBase
{
	public LoadFriendInfoReply()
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
			
			JsonData jsData;
			JsonData list =		obj["list"];
			// Read before the list is cleared but stored only after every friend has been added.
			uint friendLimit = (uint)(int)obj["limit"];
			
			
			
			// Cleared before refilling so friends absent from this reply are dropped.
			PlayerData.instance.friendDataManager.ClearAllFriendData();
			
			PC helpCard;
			for(uint i=0; i<list.Count; i++){
				
				// Entries are keyed "0".."Count-1", so the keys must be contiguous from 0.
				jsData =	list[i.ToString()];
				string playerID = (string)jsData["playerId"];
				string nickname = (string)jsData["nickname"];
				uint level = (uint)(int)jsData["level"]; 
				uint closeness = (uint)(int)jsData["closeness"];
				uint joinTime = (uint)(int)jsData["joinTime"];
				uint lastConnectTime = (uint)(int)jsData["lastConnectTime"];
				
				
				JsonData helpCardData = jsData["helpCard"];
				// A new PC for each friend, so each FriendData holds its own help card.
				helpCard = new PC();
				helpCard.UID = (uint)(int)helpCardData["uid"];
				helpCard.CardID = (uint)(int)helpCardData["cardId"];
				helpCard.originalRare = (int)helpCardData["originalRarity"];
				helpCard.nowRare = (int)helpCardData["nowRarity"];
				helpCard.level = (int)helpCardData["level"];
				helpCard.exp = (int)helpCardData["exp"];
				helpCard.hp = (int)helpCardData["hp"];
				helpCard.attack = (int)helpCardData["attack"];
				// Any nonzero flag counts as true.
				helpCard.isLock = ((int)helpCardData["isLock"] == 0)? false : true;
				helpCard.isInUse = ((int)helpCardData["isInUse"] == 0)? false : true;
				helpCard.extraHp = (int)helpCardData["extraHp"];
				helpCard.extraAttack = (int)helpCardData["extraAt"];
				helpCard.skill02 = (int)helpCardData["skill2Id"];
				helpCard.skillLevel02 = (int)helpCardData["skill2Level"];
				helpCard.weapon = (int)helpCardData["weaponId"];
				helpCard.armor = (int)helpCardData["armorId"];
				helpCard.accessory = (int)helpCardData["accessoryId"];

				//装备
                JsonData equipmentListData = jsData["equipment"];
                // Keys are equipment UIDs; every entry here is attached to this friend's help card
                // whatever its wearingCardUid says.
                IDictionary keyList = (IDictionary)jsData["equipment"];
				foreach (string key in keyList.Keys)
				{
                    Equipment equipment = new Equipment();
                    JsonData equipmentData = equipmentListData[key];
                    equipment.UID = (uint)Convert.ToInt32(key);
                    equipment.EquipmentID = (uint)(int)equipmentData["equipmentId"];
                    equipment.WearingCardUid = (uint)(int)equipmentData["wearingCardUid"];
                    // If two entries share a position, the one enumerated later overwrites the
                    // slot; positions outside these three attach nothing.
                    switch ((DefConst.EquipmentPositionType)equipment.position)
                    {
                        case DefConst.EquipmentPositionType.Weapon: helpCard.weaponEquipment = equipment; break;
                        case DefConst.EquipmentPositionType.Armor: helpCard.armorEquipment = equipment; break;
                        case DefConst.EquipmentPositionType.Accessory: helpCard.accessoryEquipment = equipment; break;
                    }
				}
				
				
				PlayerData.instance.friendDataManager.AddFriendData( new FriendData(playerID, nickname, 
				                                                                    level, closeness,
				                                                                    joinTime, lastConnectTime, helpCard) );
				
			}
			
			// Set after the loop, so the limit and the list come from the same reply.
			PlayerData.instance.friendDataManager.Limit = friendLimit;

            // Called only after every friend has been added, so whatever it reads from the friend
            // manager reflects this reply's full list.
            PlayerData.instance.battleFriendDataManager.LoadFriendBattlePCList();

			this.afterClick();


			MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadFriendInfoReply complete");
		}
		
	}
	
	private void afterClick(int id = 0){
	}
	
}
