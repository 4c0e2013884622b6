/*
 * Holds the player's decks as a 3 by 6 grid of ints, the UID of the helper card taken from the
 * player's own cards, and a private copy of a friend's card.
 */
using UnityEngine;

public class DeckManager {
	
	private uint helperUID;			//to friend;
	
	private int[,] _deckData = new int[3,6];
	
	private PC tmpFriendCard = new PC();
	
	public DeckManager ()
	{
		
	}
	
	/// <summary>
	/// Copies values, so later changes to decksData do not reach the stored grid; decksData must be
	/// at least 3 by 6.
	/// </summary>
	public void SetDecks(int[,] decksData){
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 6; j++) {
				this._deckData[i,j] = decksData[i,j];
			}
		}
	}
	
	public void SetHelper(uint cardUID)
	{
		helperUID = cardUID;
	}
	
	public int[,] GetDecks()
	{
		// Returns the stored array itself, so callers that change it change the held decks.
		return this._deckData;
	}
	
	public PC GetHelperCard()
	{
		// Looks the UID up in the player's card manager on every call.
		return PlayerData.instance.pcMgr.GetPC(helperUID);
	}
	
	public uint GetHelperUID()
	{
		return this.helperUID;
	}
	
	//friend	request　
	public void setTmpFriendCard(PC tmpCard) {
		// Copies field by field into the owned instance, so later changes to tmpCard leave it
		// unchanged; the equipment objects are not copied.
		tmpFriendCard.UID = tmpCard.UID;
		tmpFriendCard.CardID = tmpCard.CardID;
		tmpFriendCard.originalRare = tmpCard.originalRare;
		tmpFriendCard.nowRare = tmpCard.nowRare;
		tmpFriendCard.level = tmpCard.level;
		tmpFriendCard.exp = tmpCard.exp;
		tmpFriendCard.hp = tmpCard.hp;
		tmpFriendCard.attack = tmpCard.attack;
		tmpFriendCard.isLock = tmpCard.isLock;
		tmpFriendCard.isInUse = tmpCard.isInUse;
		tmpFriendCard.extraHp = tmpCard.extraHp;
		tmpFriendCard.extraAttack = tmpCard.extraAttack;
		tmpFriendCard.skill02 = tmpCard.skill02;
		tmpFriendCard.skillLevel02 = tmpCard.skillLevel02;
		tmpFriendCard.weapon = tmpCard.weapon;
		tmpFriendCard.armor = tmpCard.armor ;
		tmpFriendCard.accessory = tmpCard.accessory ;
	}
	
	
	
	
}
