/*
 * Handles the server's reply to a card package purchase. A nonzero status hides the loading circle
 * and shows a message box. Otherwise the bought cards are rebuilt as PC objects and an optional
 * bonus card is read together with its expiry time. The three fields hold the latest parsed result
 * so afterClick can pack them into the subscriber notification.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public class BuyCardPackageReply : NetReplyBase
{
	/// <summary>
	/// Set to null when the reply's bonusCard has no cardStruct, so subscribers then receive null
	/// as the second list element.
	/// </summary>
	private PC	bonusCardPC = null;
	/// <summary>
	/// Reset to 0 on every successful reply, so a reply without a bonus card reports 0.
	/// </summary>
	private int	bonusCardExpiredTime = 0;

	/// <summary>
	/// The same list instance is cleared and refilled on each reply, and that instance is what
	/// subscribers receive.
	/// </summary>
	private List<PC>	cardPCList = new List<PC>();

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		int status = (int)obj["status"];
		if (status != 0)
		{
			string str = string.Empty;
			switch (status)
			{
				case 337003:
					str = DefConst.DefString.defaultStr0557;
					break;
				case 337008:
					str = DefConst.DefString.GoldNotEnough;
					break;
				default:
					str = DefConst.DefString.ErrorCode + status;
					break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}

		JsonData cardList = obj["cardList"];
		JsonData tmp;

		cardPCList.Clear();
		bonusCardExpiredTime = 0;
		for (int i = 0; i < cardList.Count; ++i)
		{
			// Entries are looked up by the string keys "0", "1", ..., so the loop expects the keys
			// to run from 0 to cardList.Count - 1.
			tmp = cardList[i.ToString()];
			PC pc = new PC();
			// The value is read as a signed int and then cast to uint, so a negative JSON value
			// wraps to a large unsigned ID.
			pc.UID = (uint)(int)tmp["uid"];
			pc.CardID = (uint)(int)tmp["cardId"];
			pc.originalRare = (int)tmp["originalRarity"];
			pc.nowRare = (int)tmp["nowRarity"];
			pc.level = (int)tmp["level"];
			pc.exp = (int)tmp["exp"];
			pc.hp = (int)tmp["hp"];
			pc.attack = (int)tmp["attack"];
			// Any nonzero value counts as true. For example, 2 gives isLock = true.
			pc.isLock = (((int)tmp["isLock"] == 0) ? false : true);
			pc.isInUse = (((int)tmp["isInUse"] == 0) ? false : true);
			pc.extraHp = (int)tmp["extraHp"];
			pc.extraAttack = (int)tmp["extraAt"];
			pc.skill02 = (int)tmp["skill2Id"];
			pc.skillLevel02 = (int)tmp["skill2Level"];
			pc.weapon = (int)tmp["weaponId"];
			pc.armor = (int)tmp["armorId"];
			pc.accessory = (int)tmp["accessoryId"];

			cardPCList.Add(pc);
		}

		JsonData bonusCard = obj["bonusCard"];
		if (bonusCard.Contains("cardStruct"))
		{
			JsonData card = bonusCard["cardStruct"];
			bonusCardPC = new PC();
			bonusCardPC.UID = (uint)(int)card["uid"];
			bonusCardPC.CardID = (uint)(int)card["cardId"];
			bonusCardPC.originalRare = (int)card["originalRarity"];
			bonusCardPC.nowRare = (int)card["nowRarity"];
			bonusCardPC.level = (int)card["level"];
			bonusCardPC.exp = (int)card["exp"];
			bonusCardPC.hp = (int)card["hp"];
			bonusCardPC.attack = (int)card["attack"];
			bonusCardPC.isLock = (((int)card["isLock"] == 0) ? false : true);
			bonusCardPC.isInUse = (((int)card["isInUse"] == 0) ? false : true);
			bonusCardPC.extraHp = (int)card["extraHp"];
			bonusCardPC.extraAttack = (int)card["extraAt"];
			bonusCardPC.skill02 = (int)card["skill2Id"];
			bonusCardPC.skillLevel02 = (int)card["skill2Level"];
			bonusCardPC.weapon = (int)card["weaponId"];
			bonusCardPC.armor = (int)card["armorId"];
			bonusCardPC.accessory = (int)card["accessoryId"];

			// expiredTime sits on bonusCard itself, next to cardStruct rather than inside it.
			bonusCardExpiredTime = (int)bonusCard["expiredTime"];
		}
		else
		{
			bonusCardPC = null;
		}
			
		afterClick();
	}

	private void afterClick(int id = 0)
	{
		// Subscribers get a three-element list in this order: the card list, the bonus card or
		// null, and the expiry time.
		eSubjectKind e_kind = eSubjectKind.ON_BUY_CARD_PACKAGE_REPLY;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(cardPCList);
		arrayList.Add(bonusCardPC);
		arrayList.Add(bonusCardExpiredTime);
		SubjectNotify(e_kind, arrayList);
	}
}
