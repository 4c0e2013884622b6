/*
 * Loads battle-friend data at login. The random candidate list and the used-friend list are passed
 * as raw JsonData to battleFriendDataManager for parsing, and the received-bean count is stored on
 * PlayerData. After that the login step is reported. A nonzero status only shows the error code.
 */
using UnityEngine;
using EldaTor;
using LitJson;


public class LoadBattleFriendListInfoReply : NetReplyBase
{
	public LoadBattleFriendListInfoReply()
	{
		
	}

	public override void OnNetReply(JsonData obj)
	{
		int result = (int)obj["status"];
		if(result != 0) 
		{
			string message = string.Empty;
			switch(result){
				default: 
					message = DefConst.DefString.ErrorCode + result;	
					break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, message, 
			                                     new string[] { DefConst.DefString.Confirm } , null, null, 0);
			
		} 
		else 
		{
			//上线完成后，进行预加载处理
			JsonData dataList =	obj["randomList"];

            // The format of the list is handled inside the manager; this reply does no parsing of
            // its own.
            PlayerData.instance.battleFriendDataManager.ParseRandomList(dataList);

			//获得红豆数
			int receivedBeanCount = (int)obj["receivedBeanCount"];
			PlayerData.instance.receivedBeanCount = receivedBeanCount;

			JsonData dataList2 = obj["usedFriendList"];
            PlayerData.instance.battleFriendDataManager.ParseUsedFriendList(dataList2);

            MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadBattleFriendListInfoReply complete");
			
		}
	}
	
	private void afterClick(int id = 0){
	}
}
