/*
 * Reads another player's id and nickname from the reply and passes them to observers of
 * INIT_CODEINPUT_COMPLET. The loading circle is hidden before the status is checked. On a nonzero
 * status it shows a message box with a Close button instead; status 330002 gets its own text and
 * any other status shows the error code.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;

public class LoadPlayerInfoReply : NetReplyBase
{
	public LoadPlayerInfoReply()
	{		
	}
	

	private int result = 0;
	/// <summary>
	/// Stays "0" until a successful reply overwrites it; later replies keep the last values.
	/// </summary>
	private string uid = "0";	
	private string nickname = string.Empty;


	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		result = (int)obj["status"];
		if(result == 0) {
			

			uid = (string)obj["playerId"];
			nickname = (string)obj["nickname"];

			this.afterClick();
			
		} else {
			
			string message = string.Empty;
			switch(result){
                //无效的次数
                case 330002: message = DefConst.DefString.defaultStr0665; break;
				// Every status other than 330002 becomes ErrorCode followed by the number.
				default: 
					message = DefConst.DefString.ErrorCode + result;	
				break;
			}

			MainBaseBehaviour.procMgr.ShowMsgBox(null, message, 
			                                     new string[] { DefConst.DefString.Close } , null, null, 0);

		}
		
	}

	/// <summary>
	/// Payload order is uid, nickname; observers read them by position.
	/// </summary>
	private void afterClick(int id = 0){
		//通知观察者
        SubjectNotify(eSubjectKind.INIT_CODEINPUT_COMPLET, new ArrayList() { uid, nickname });
	}

	
}
