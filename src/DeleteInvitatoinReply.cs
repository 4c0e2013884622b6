/*
 * Hides the loading circle for the delete invitation reply. A nonzero status returns without any
 * message, and success calls an empty afterClick.
 */
using LitJson;
using UnityEngine;
using EldaTor;

public class DeleteInvitatoinReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();
		
		int status = (int)obj["status"];
		
		if (status != 0)
			return;
		
		afterClick();
	}
	
	private void afterClick(int id = 0)
	{
	}
}
