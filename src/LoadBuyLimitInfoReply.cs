/*
 * Copies the purchase-limit counters from the reply into PlayerData. Energy, card limit, friend
 * limit, equipment limit and battle continue each carry a gem count and a bean count. After
 * copying, the login step is reported complete. A nonzero status only shows the error and leaves
 * the counters unchanged.
 */
using UnityEngine;
using EldaTor;
using LitJson;



public class LoadBuyLimitInfoReply : NetReplyBase
{
	public LoadBuyLimitInfoReply()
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
			
			JsonData cardLimit = obj["cardLimit"];
			JsonData friendLimit = obj["friendListLimit"];
			JsonData energyLimit = obj["energyLimit"];
			JsonData equipmentLimit = obj["equipmentLimit"];
            // The reply names this object "battleContinue", but its values go to the Resurrection
            // fields below.
            JsonData resurrectionLimit = obj["battleContinue"];

			// Each "gem" value goes to a _Ruby field here and to the _Gem field for resurrection;
			// each "bean" value goes to a _Bean field.
			PlayerData.instance.buyEnergyCount_Ruby = (int)energyLimit["gem"];
			PlayerData.instance.buyCardlimitCount_Ruby = (int)cardLimit["gem"];
			PlayerData.instance.buyFriendlimitCount_Ruby = (int)friendLimit["gem"];
			PlayerData.instance.buyEquipmentLimitCount_Ruby = (int)equipmentLimit["gem"];
			
			PlayerData.instance.buyEnergyCount_Bean = (int)energyLimit["bean"];
			PlayerData.instance.buyCardlimitCount_Bean = (int)cardLimit["bean"];
			PlayerData.instance.buyFriendlimitCount_Bean = (int)friendLimit["bean"];
			PlayerData.instance.buyEquipmentLimitCount_Bean = (int)equipmentLimit["bean"];

            // Resurrection stores bean before gem, but the two are independent reads with no
            // ordering need.
            PlayerData.instance.buyResurrectionLimitCount_Bean = (int)resurrectionLimit["bean"];
            PlayerData.instance.buyResurrectionLimitCount_Gem = (int)resurrectionLimit["gem"];

			//加载完成
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadBuyLimitInfoReply complete");

		}
		
	}
	
	private void afterClick(int id = 0){
		
	}
}
