/*
 * Rebuilds equipment at login. It stores the equipment limit, clears the manager, and then adds
 * one Equipment per key of "data", keyed by equipment UID. If the card named by wearingCardUid is
 * found in pcMgr, the equipment is also attached to that card's weapon, armor or accessory slot
 * according to its position. Cards therefore have to be loaded into pcMgr before this reply for
 * anything to be attached.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;


public class LoadEquipmentReply : NetReplyBase
{
    public LoadEquipmentReply()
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
			
			JsonData dataList =	obj["data"];
			// Keys are equipment UIDs as strings; each value holds equipmentId and wearingCardUid.
			IDictionary keyList =	(IDictionary)obj["data"];
			
			uint uid = 0;
			uint equipmentID = 0;
			uint wearUID = 0;

			// Stored before the list is rebuilt and only on success.
			PlayerData.instance.equipmentLimit = (int)obj["equipmentLimit"];

			//清除全部Equipment信息
			PlayerData.instance.equipmentMgr.ClearAllEquipment();

			foreach (string key in keyList.Keys)
			{
				
				JsonData data = dataList[key];

				uid = (uint)Convert.ToInt32(key);
				equipmentID = (uint)(int)data["equipmentId"];
				wearUID = (uint)(int)data["wearingCardUid"];

				Equipment equipment = new Equipment();
				equipment.UID = uid;
				equipment.EquipmentID = equipmentID;
				equipment.WearingCardUid = wearUID;

				// For any UID GetPC returns null for, the equipment is still added to the manager
				// but is attached to no card.
				PC pc = PlayerData.instance.pcMgr.GetPC(wearUID);
				if(pc != null){

					// A position outside these three values matches no case, so the item stays in
					// the manager without a slot.
					switch((DefConst.EquipmentPositionType)equipment.position){
					case DefConst.EquipmentPositionType.Weapon: pc.weaponEquipment = equipment; break;
					case DefConst.EquipmentPositionType.Armor: pc.armorEquipment = equipment;  break;
					case DefConst.EquipmentPositionType.Accessory: pc.accessoryEquipment = equipment;  break;
					}

				}
				
				PlayerData.instance.equipmentMgr.AddEquipment(equipment);
				
			}
			
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadEquipmentInfoReply complete");
		}		
	}
}
