/*
 * Handles the reply to a request for another player's help-card info. It hides the loading circle
 * first, so the circle closes on errors too. On status 0 it copies the player's id, nickname and
 * level, plus the help card's stats, into the instance fields and hands them to observers through
 * afterClick. On any other status it shows a message box with the error code.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;

public class GetInvitationHelpCardInfoReply : NetReplyBase
{
	public GetInvitationHelpCardInfoReply()
	{

	}
	/// <summary>
	/// Holds the status of the latest reply; the other fields keep the values of the last
	/// successful reply between calls.
	/// </summary>
	private int result = 0;
    private uint level = 0;
	private string uid = "";
	private string nickname = "";
	/// <summary>
	/// The same PC object is overwritten on each successful reply, so an observer that kept it from
	/// an earlier notification sees the new values.
	/// </summary>
	private PC helpPc = new PC();

	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
		//关闭Loading
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		result = (int)obj["status"];
		if(result == 0) {

			JsonData data = obj["data"];
			uid = (string)data["playerId"];
			nickname = (string)data["nickname"];
            // LitJson yields the number as an int; the second cast to uint is unchecked, so -1
            // would become 4294967295.
            level = (uint)(int)data["level"];

			JsonData cardData = data["helpCard"];		
			helpPc.UID = (uint)(int)cardData["uid"];
			helpPc.CardID = (uint)(int)cardData["cardId"];
			helpPc.originalRare = (int)cardData["originalRarity"];
			helpPc.nowRare = (int)cardData["nowRarity"];
			helpPc.level = (int)cardData["level"];
			helpPc.exp = (int)cardData["exp"];
			helpPc.hp = (int)cardData["hp"];
			helpPc.attack = (int)cardData["attack"];
			// Any nonzero value counts as true, not only 1.
			helpPc.isLock = ((int)cardData["isLock"] == 0)? false : true;
			helpPc.isInUse = ((int)cardData["isInUse"] == 0)? false : true;
			helpPc.extraHp = (int)cardData["extraHp"];
			helpPc.extraAttack = (int)cardData["extraAt"];
			helpPc.skill02 = (int)cardData["skill2Id"];
			helpPc.skillLevel02 = (int)cardData["skill2Level"];
			helpPc.weapon = (int)cardData["weaponId"];
			helpPc.armor = (int)cardData["armorId"];
			helpPc.accessory = (int)cardData["accessoryId"];

			this.afterClick();


		} else {
			string msg = string.Empty;
			// Only the default branch exists, so every nonzero status becomes the error-code text
			// followed by the number, e.g. status 42 gives ErrorCode + "42".
			switch((int)result){
				default: 
					msg = DefConst.DefString.ErrorCode + result;	
				break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, 
	                                      new string[] { DefConst.DefString.Confirm } , null, null, 0);
		}
	}

	/// <summary>
	/// Payload order is uid, level, nickname, helpPc; observers of INIT_SHAREPAGE get only
	/// positions, not names.
	/// </summary>
	private void afterClick(int id = 0){
		//通知观察者
		SubjectNotify(eSubjectKind.INIT_SHAREPAGE, new ArrayList() { uid, level, nickname, helpPc });
	}
}
