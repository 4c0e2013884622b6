/*
 * Replaces the collected card list in PlayerData with the values under data, read by the string
 * keys "0" to Count - 1. Login progress is reported only while the title page or the server list
 * is current. A nonzero status shows an error box.
 */
using UnityEngine;
using LitJson;
using EldaTor;

public class UpdateCollectionBookDataRelpy : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		if(status != 0)
		{
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, DefConst.DefString.ErrorCode + status,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}

		int count = obj["data"].Count;
		// A new list replaces the old one, so code holding the previous list keeps the stale
		// contents.
		PlayerData.instance.CardCollectionList = new System.Collections.Generic.List<int>();
		for(int i = 0; i < count; ++i) {
			PlayerData.instance.CardCollectionList.Add((int)obj["data"][i.ToString()]);
		}
		
		if ((MainBaseBehaviour.procMgr.curProc.procID == eProcID.TitlePage)
			|| (MainBaseBehaviour.procMgr.curProc.procID == eProcID.ServerList))	
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("UpdateCollectionBookDataRelpy complete");
		
	}
}
