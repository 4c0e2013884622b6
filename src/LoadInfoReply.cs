/*
 * Loads the player's own profile at login. On status 0 it copies the top-level fields of the reply
 * into PlayerData: identity, level and experience, energy and bp with their last-update stamps,
 * currencies, limits and tutorial state. The nickname is also saved to player prefs in URL-escaped
 * form. It reports the login step complete before notifying observers with the raw reply. A
 * nonzero status only shows the error code.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;

public class LoadInfoReply : NetReplyBase
{
	public LoadInfoReply()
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
	            new string[] { DefConst.DefString.Confirm} , null, null, 0);

		} else {
            //数据解析

            PlayerData.instance.UID = (string)obj["playerId"];
            PlayerData.instance.nickName = (string)obj["nickname"];
            // This and the other time stamps arrive as ints and are stored unconverted.
            PlayerData.instance.lastLoginTime = (int)obj["lastLogin"];
            PlayerData.instance.level = (int)obj["level"];
            PlayerData.instance.exp = (int)obj["exp"];
            PlayerData.instance.ep = (int)obj["energyNow"];
            PlayerData.instance.epMax = (int)obj["energyMax"];
            PlayerData.instance.epLastUpdate = (int)obj["energyLastUpdate"];
            PlayerData.instance.bp = (int)obj["bp"];
            PlayerData.instance.bpLastUpdate = (int)obj["bpLastUpdate"];
            PlayerData.instance.rank = (int)obj["rank"];
            PlayerData.instance.gold = (int)obj["gold"];
            PlayerData.instance.bean = (int)obj["bean"];
            PlayerData.instance.vipLevel = (int)obj["vipLevel"];
            // The server's "gem" field feeds PlayerData.ruby.
            PlayerData.instance.ruby = (int)obj["gem"];
            PlayerData.instance.cardLimit = (int)obj["cardLimit"];
            PlayerData.instance.friendLimit = (int)obj["friendListLimit"];
            // LoadBackpackInfoReply later adds this balance to the backpack as item 6.
            PlayerData.instance.coupon = (int)obj["coupon"];
            PlayerData.instance.obtainBeanCount = (int)obj["obtainBeanCount"];
            PlayerData.instance.obtainBeanAmount = (int)obj["obtainBeanAmount"];
            PlayerData.instance.beginnerGuideStatus = (int)obj["beginnerGuideStatus"];
            PlayerData.instance.characterOption = (int)obj["characterOption"];
            PlayerData.instance.rarityMax = (int)obj["rarityMax"];
            // Read with a string cast, so the field must be a JSON string.
            PlayerData.instance.recommender = (string)obj["recommender"];

            // Escaped so that spaces and non-ASCII characters survive as plain text in prefs under
            // "_dev/nickName"; whatever reads it back gets the escaped form.
            string nickName2 = WWW.EscapeURL(PlayerData.instance.nickName);
            PlayerPrefsManager.SetPlayerPrefsData(nickName2, "_dev/nickName");

            MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadInfoReply complete");

			//通知观察者
			SubjectNotify(eSubjectKind.DID_LOADINFOREPLY, new ArrayList() { obj });
			
		}

	}
	
	
	
}
