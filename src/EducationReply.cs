using UnityEngine;
using LitJson;
using EldaTor;

public class EducationReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		// The loading circle is hidden only on success; a failure leaves it showing behind the
		// message.
		int status = (int)obj["status"];
		if (status != 0)
		{	
			string str = string.Empty;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(null, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
		
		MainBaseBehaviour.procMgr.HideLoadingCircle();
	}
}
