/*
 * Loads the player's full card set during login. On success it empties the card manager, turns
 * each entry under key "0" into a PC and adds it. It then reports login progress and notifies
 * subscribers with the raw reply. A failure shows a message box prefixed with the class name and
 * returns before the card manager is touched.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public class CardInfoReply : NetReplyBase
{
	/// <summary>
	/// Only success (0) is named. Any other status casts to an unnamed enum value, which appears as
	/// its number in the error text.
	/// </summary>
	public enum CardInfoReplyEnum
	{
		STATUS_SUCCESS,
	};
	
	public override void OnNetReply(JsonData obj)
	{
		CardInfoReplyEnum status = (CardInfoReplyEnum)(int)obj["status"];

		if (status != CardInfoReplyEnum.STATUS_SUCCESS)
		{
			string str = "CardInfoReply";
			str += DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}

		JsonData data		= obj["0"];
		// The same object is viewed as an IDictionary only to enumerate its keys. The key names
		// serve only for the lookup, so entries may come in any order.
		IDictionary iDict	= obj["0"] as IDictionary;

		uint uUid			= 0;
		uint uCardId		= 0;
		int nOriginalRarity	= 0;
		int nNowRarity		= 0;
		int nLv				= 0;
		int nExp			= 0;
		int nHp				= 0;
		int nAt				= 0;
		bool bIsLock		= false;
		bool bIsInUse		= false;
		int nExtraHp		= 0;
		int nExtraAt		= 0;
		int nSkill2id		= 0;
		int nSkill2level	= 0;
		int nWeaponId		= 0;
		int nArmorId		= 0;
		int nAccessoryId	= 0;

		// The manager is cleared before the loop, so afterwards it holds the cards from this
		// reply.
		PlayerData.instance.pcMgr.ClearAllPC();
		foreach (string str in iDict.Keys)
		{
			JsonData tmp = data[str];

			uUid			= (uint)(int)tmp["uid"];
			uCardId			= (uint)(int)tmp["cardId"];
			nOriginalRarity	= (int)tmp["originalRarity"];
			nNowRarity		= (int)tmp["nowRarity"];
			nLv				= (int)tmp["level"];
			nExp			= (int)tmp["exp"];
			nHp				= (int)tmp["hp"];
			nAt				= (int)tmp["attack"];
			bIsLock			= ((int)tmp["isLock"] == 0) ? false : true;
			bIsInUse		= ((int)tmp["isInUse"] == 0) ? false : true;
			nExtraHp		= (int)tmp["extraHp"];
			nExtraAt		= (int)tmp["extraAt"];
			nSkill2id		= (int)tmp["skill2Id"];
			nSkill2level	= (int)tmp["skill2Level"];
			nWeaponId		= (int)tmp["weaponId"];
			nArmorId		= (int)tmp["armorId"];
			nAccessoryId	= (int)tmp["accessoryId"];

			PC pc = new PC();
			pc.UID				= uUid;
			pc.CardID			= uCardId;
			pc.originalRare		= nOriginalRarity;
			pc.nowRare			= nNowRarity;
			pc.level			= nLv;
			pc.exp				= nExp;
			pc.hp				= nHp;
			pc.attack			= nAt;
			pc.isLock			= bIsLock;
			pc.isInUse			= bIsInUse;
			pc.extraHp			= nExtraHp;
			pc.extraAttack		= nExtraAt;
			pc.skill02			= nSkill2id;
			pc.skillLevel02		= nSkill2level;
			pc.weapon			= nWeaponId;
			pc.armor			= nArmorId;
			pc.accessory		= nAccessoryId;
			PlayerData.instance.pcMgr.AddPC(pc);
		}
		// Login progress is reported before subscribers are notified.
		MainBaseBehaviour.procMgr.OnLoginReplyComplete("CardInfoReply complete");

		eSubjectKind e_kind = eSubjectKind.ON_CARD_INFO_REPLY;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(obj);
		SubjectNotify(e_kind, arrayList);
	}
}
