/*
 * Handles the education reply without reading anything beyond the status; a nonzero status shows
 * an untitled error box before returning.
 */
using UnityEngine;
using LitJson;
using EldaTor;

public class EducationReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		// The loading circle is hidden on both success and failure.
		int status = (int)obj["status"];
		if (status != 0)
		{	
			string str = string.Empty;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(null, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			// Here the loading circle is hidden after the message box is opened.
			MainBaseBehaviour.procMgr.HideLoadingCircle();
			return;
		}
		
		MainBaseBehaviour.procMgr.HideLoadingCircle();
	}
}
