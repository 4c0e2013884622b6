/*
 * Handles the delete friend reply. After the loading circle is hidden, a nonzero status shows an
 * error box, with two codes mapped to their own messages. Success notifies ON_DELETE_FRIEND_REPLY
 * with a single null element.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using EldaTor;

public class DeleteFriendReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();
		
		int status = (int)obj["status"];
		
		if (status != 0)
		{
			string str = string.Empty;
			switch (status)
			{
				case 321001:
					str = DefConst.DefString.defaultStr0680;
					break;
				case 321002:
					str = DefConst.DefString.FindFriendError;
					break;
				default:
					str = DefConst.DefString.ErrorCode + status;
					break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str, 
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
		
		afterClick();
	}
	
	private void afterClick(int id = 0)
	{
		eSubjectKind e_kind = eSubjectKind.ON_DELETE_FRIEND_REPLY;
		
		ArrayList arrayList = new ArrayList();
		arrayList.Add(null);
		SubjectNotify(e_kind, arrayList);
	}
}
