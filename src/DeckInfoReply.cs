/*
 * Loads the helper and three six-slot decks during login, stores them in the deck manager, reports
 * login progress and notifies subscribers with the raw reply. A nonzero status shows an error box
 * instead.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public class DeckInfoReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		if (status != 0)
		{
			string str = string.Empty;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
		
		int[,] decksMatrix	= new int[3, 6];
		
		int helper	= (int)obj["0"];
		IDictionary iDict = obj["1"] as IDictionary;
		
		JsonData data = obj["1"];
		foreach (string str in iDict.Keys)
		{
			JsonData tmp = data[str];
			
			bool isDeckBroken = false;
			// Deck keys are 1-based, so key "2" fills row 1. Rows whose keys are absent stay all
			// zeros.
			int deckIdx	= System.Convert.ToInt32(str) - 1;
			for (int i = 0; i < 6; i++)
			{
				decksMatrix[deckIdx, i]	= (int)tmp[i.ToString()];
				
				if (decksMatrix[deckIdx, i] == -1)
					isDeckBroken = true;
			}
			
			// If no slot is -1, the last slot is forced to -1. For example, 4,7,2,9,5,8 is stored
			// as 4,7,2,9,5,-1.
			if (!isDeckBroken)
				decksMatrix[deckIdx, 5] = -1;
		}
		
		PlayerData.instance.deckMgr.SetHelper((uint)helper);
		PlayerData.instance.deckMgr.SetDecks(decksMatrix);
		MainBaseBehaviour.procMgr.OnLoginReplyComplete("DeckInfoReply complete");

		eSubjectKind e_kind = eSubjectKind.ON_DECK_INFO_REPLY;
		ArrayList arrayList = new ArrayList();
		arrayList.Add(obj);
		SubjectNotify(e_kind, arrayList);	
	}
}
