/*
 * Handles the delete bonus card reply. A nonzero status shows an error box. On success afterClick
 * is called, and its body is empty. The loading circle is not touched here.
 */
using UnityEngine;
using LitJson;
using EldaTor;

public class DeleteBonusCardReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		if (status != 0)
		{
			string str = string.Empty;
			switch (status)
			{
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
	}
}
