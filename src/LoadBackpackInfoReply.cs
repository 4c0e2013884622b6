/*
 * Rebuilds the backpack from the reply at login. Each key of "data" is an item ID mapped to its
 * count; after the backpack is cleared, each entry becomes an Item. The coupon balance is not part
 * of this reply: it comes from PlayerData and is added as item 6 when positive. Observers are told
 * the backpack is loaded before the login step is reported complete.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;


public class LoadBackpackInfoReply : NetReplyBase
{
	public LoadBackpackInfoReply()
	{		
	}

	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
		int result = (int)obj["status"];
		if(result != 0) {
			
			Debug.LogError("LoadBackpackInfo Reply Error");
			string message = string.Empty;
			switch(result){
				default: 
    				message = DefConst.DefString.ErrorCode + result;	
				break;
			}

			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, message, 
	                                              new string[] { DefConst.DefString.Confirm} , null, null, 0);

		} else {
			
			JsonData data = obj["data"];
			// Keys are item IDs as strings and values are counts, e.g. {"3":5} adds item 3 with
			// count 5.
			IDictionary keyList = (IDictionary)obj["data"];
			
			uint ID = 0;
			uint num = 0;
			
			PlayerData.instance.backpackMgr.ClearAllItem();

			foreach (string key in keyList.Keys)
			{
				ID = (uint)Convert.ToInt32(key);
				num = (uint)(int)data[key];

                Item item = ItemManager.CreateItem(ID, num, 0, 0, null);
				PlayerData.instance.backpackMgr.AddItem(item);
			}

            //优惠券
            int coupon = PlayerData.instance.coupon;
            if (coupon > 0)
            {
                ID = 6;
                num = (uint)coupon;

                Item item = ItemManager.CreateItem(ID, num, 0, 0, null);
                PlayerData.instance.backpackMgr.AddItem(item);
            }

			//通知观察者
			SubjectNotify(eSubjectKind.DID_LOADBACKPACKINFO, new ArrayList() { obj });

            MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadBackpackInfoReply complete");
		}
	}
	
	//-----------以上为网络数据回复处理------------




}
