/*
 * Keeps the pools of helpers a player can pick before battle, all keyed by uid string: friends,
 * passers-by sent by the server, passers-by already used, and fixed defaults. ParseRandomList
 * replaces the passer-by pools and draws up to five of them into the ready list. Friends come from
 * the friend manager through LoadFriendBattlePCList or AddFriendBattlePCList.
 * GetBattleFriendListByOrder shows friends first, then the ready passers-by. UseBattlePCData
 * spends a helper, moves a passer-by to the used pool and redraws the ready list. It then either
 * asks the server for a new list or recycles the used pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class BattleFriendDataManager {
	
	/// <summary>
	/// Sort keys for GetBattleFriendListByOrder. Every key sorts from high to low except
	/// ORDER_BY_UID, which sorts uid strings in ascending order.
	/// </summary>
	public enum BattleFriendListOrderType {
		ORDER_BY_HP,
		ORDER_BY_ATK,
		ORDER_BY_UID,
		ORDER_BY_LV,
		ORDER_BY_Bean,
		ORDER_BY_CLOSENESS,
		ORDER_BY_RARELY
	}
	
	/// <summary>
	/// Friends by uid. Entries keep their useTimes across reloads because LoadFriendBattlePCList
	/// updates them in place.
	/// </summary>
	private Dictionary<string, BattleFriendData>	_FriendBattlePCList = new Dictionary<string, BattleFriendData>();
	

	
	/// <summary>
	/// Passers-by not yet used since the list arrived. UseBattlePCData moves a uid from here to the
	/// used pool, and CheckReloadPassByList can swap the two pools.
	/// </summary>
	private Dictionary<string, BattleFriendData>	_PassbyBattlePCList = new Dictionary<string, BattleFriendData>();
	private Dictionary<string, BattleFriendData>	_PassbyInUserdBattlePCList = new Dictionary<string, BattleFriendData>();
	
	/// <summary>
	/// Fixed entries built in the constructor. Key "0" is the no-helper entry that
	/// GetBattleFriendData falls back to.
	/// </summary>
	private Dictionary<string, BattleFriendData> _DefaultBattlePCList = new Dictionary<string, BattleFriendData>();
	
	/// <summary>
	/// Up to five passers-by drawn at random from the unused pool; these are the only passers-by
	/// the sorted list shows.
	/// </summary>
	private List<BattleFriendData> _ReadyPassbyPCList = new List<BattleFriendData>();
	
	
	
	
	/// <summary>
	/// Default uids are the numbers 0 to -4 as strings. Each default card has rarity 1 and the
	/// given card id and level, and each entry has closeness 1.
	/// </summary>
	public BattleFriendDataManager() {
		addDefaultBFData(0,DefConst.DefString.DontUseFriend,0,0,0);
		addDefaultBFData(-1,DefConst.DefString.DefaultBattleFriend1,1,5,5);
		addDefaultBFData(-2,DefConst.DefString.DefaultBattleFriend2,1,1,5);
		addDefaultBFData(-3,DefConst.DefString.DefaultBattleFriend3,1,1,9);
		addDefaultBFData(-4,DefConst.DefString.DefaultBattleFriend4,1,1,30);
		
	}
	private void addDefaultBFData(uint uid, string nickname, uint userLevel, uint cardID, int cardLevel){
		addDefaultBFData(uid.ToString(),nickname,userLevel,cardID,cardLevel);
	}
	private void addDefaultBFData(int uid, string nickname, uint userLevel, uint cardID, int cardLevel){
		addDefaultBFData(uid.ToString(),nickname,userLevel,cardID,cardLevel);
	}
	/// <summary>
	/// Dictionary.Add throws if a uid is added twice, so each default uid must be unique.
	/// </summary>
	private void addDefaultBFData(string uid, string nickname, uint userLevel, uint cardID, int cardLevel){
		PC newPc=new PC();			
		newPc.CardID=cardID;
		newPc.level=cardLevel;
		newPc.originalRare=1;
		newPc.nowRare=1;
		this._DefaultBattlePCList.Add(uid, new BattleFriendData(uid, nickname, userLevel, 1, newPc)); 
	}
	
	/// <summary>
	/// Searches friends, then unused passers-by, then used passers-by, then defaults, so a uid held
	/// in more than one pool resolves to the first. Any unknown key returns the "0" no-helper
	/// entry, never null.
	/// </summary>
	public BattleFriendData GetBattleFriendData(string key){
		if (this._FriendBattlePCList.ContainsKey(key)) {
			return _FriendBattlePCList[key];
		}
		if (this._PassbyBattlePCList.ContainsKey(key)) {
			return _PassbyBattlePCList[key];
		}
		if (this._PassbyInUserdBattlePCList.ContainsKey(key)) {
			return _PassbyInUserdBattlePCList[key];
		}
		if (_DefaultBattlePCList.ContainsKey(key)) {
			return _DefaultBattlePCList[key];
		}
		
		return _DefaultBattlePCList["0"];//non use friend
	}
	
	
	
	/// <summary>
	/// Friends come first, copied and sorted. The passers-by come after them, so sorting never
	/// mixes the two groups. With both flags false the result is empty.
	/// </summary>
	public List<BattleFriendData> GetBattleFriendListByOrder(bool includeFriend = true, bool includePassBy = true, BattleFriendListOrderType eOrderType = BattleFriendListOrderType.ORDER_BY_LV)
	{
		List<BattleFriendData> returnBattleFriendList = new List<BattleFriendData>();
		if (includeFriend)
		{
			foreach(KeyValuePair<string, BattleFriendData> pair in _FriendBattlePCList)
			{				
				returnBattleFriendList.Add(pair.Value);
			}
			
			switch(eOrderType)
			{
			   case BattleFriendListOrderType.ORDER_BY_LV:
						// The minus sign turns the ascending comparison into a descending one, so
						// level 30 comes before level 5.
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															return (-1)*x.pc.level.CompareTo(y.pc.level);
															});					
					break;
				case BattleFriendListOrderType.ORDER_BY_UID:
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															// string.CompareTo compares text, not numbers, so
															// uid "10" sorts before "9".
															return x.uid.CompareTo(y.uid);
															});					
					break;
				case BattleFriendListOrderType.ORDER_BY_HP:
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															return (-1)*x.pc.hp.CompareTo(y.pc.hp);
															});					
					break;
				case BattleFriendListOrderType.ORDER_BY_ATK:
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															return (-1)*x.pc.attack.CompareTo(y.pc.attack);
															});					
					break;
				case BattleFriendListOrderType.ORDER_BY_Bean:
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															   // bean is recomputed through its getter, so friends
															   // with higher closeness come first and helpers
															   // already used sink to the bottom.
															   return (-1)*x.bean.CompareTo(y.bean);
															});					
					break;
				case BattleFriendListOrderType.ORDER_BY_CLOSENESS:
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															return (-1)*x.closeness.CompareTo(y.closeness);
															});					
					break;
				case BattleFriendListOrderType.ORDER_BY_RARELY:
						returnBattleFriendList.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															return (-1)*x.pc.nowRare.CompareTo(y.pc.nowRare);
															});					
					break;
				default:break;
			}
		}
		
		if (includePassBy)
		{
			// This is the ready list itself, not a copy, so the sort below reorders
			// _ReadyPassbyPCList in place.
			List<BattleFriendData> passBy = _ReadyPassbyPCList;
			switch(eOrderType)
			{
			   case BattleFriendListOrderType.ORDER_BY_LV:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
																return (-1)* x.pc.level.CompareTo(y.pc.level);
																	});					
					break;
				case BattleFriendListOrderType.ORDER_BY_UID:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
																return x.uid.CompareTo(y.uid);
																	});					
					break;
				case BattleFriendListOrderType.ORDER_BY_HP:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
																return (-1)*x.pc.hp.CompareTo(y.pc.hp);
																	});					
					break;
				case BattleFriendListOrderType.ORDER_BY_ATK:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
																 return (-1)*x.pc.attack.CompareTo(y.pc.attack);
																	});					
					break;
				case BattleFriendListOrderType.ORDER_BY_Bean:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
																return (-1)*x.bean.CompareTo(y.bean);
																	});					
					break;
				case BattleFriendListOrderType.ORDER_BY_CLOSENESS:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
																return (-1)*x.closeness.CompareTo(y.closeness);
																	});					
					break;
				case BattleFriendListOrderType.ORDER_BY_RARELY:
						passBy.Sort(delegate(BattleFriendData x, BattleFriendData y) {
															return (-1)*x.pc.nowRare.CompareTo(y.pc.nowRare);
															});					
					break;
				default:break;
			}
			
			
			
			
			// Passers-by are appended after all friends, in the order just sorted.
			for (int i = 0; i < passBy.Count; i++){
				returnBattleFriendList.Add(passBy[i]);
			}
		}
		
		return returnBattleFriendList;
	}
	
	
	/// <summary>
	/// Builds one entry per friend the friend manager returns. A uid already held is refreshed
	/// field by field and keeps its useTimes. Uids the friend manager no longer returns stay in the
	/// dictionary.
	/// </summary>
	public void LoadFriendBattlePCList(){
		List<FriendData> fdlist = PlayerData.instance.friendDataManager.getFriendListByOrder(FriendDataManager.FriendListOrderType.ORDER_BY_JOIN_TIME_DESC);
		for (int i=0;i<fdlist.Count;i++){
			FriendData fd = fdlist[i];
			
			BattleFriendData bfd = new BattleFriendData(fd.uid.ToString(),fd.nickname,fd.level,fd.closeness,fd.pc);
			bfd.isFriend = true;
			
			if (_FriendBattlePCList.ContainsKey(bfd.uid)){
				_FriendBattlePCList[bfd.uid].uid = fd.uid;
				_FriendBattlePCList[bfd.uid].userLevel = fd.level;
				_FriendBattlePCList[bfd.uid].nickname = fd.nickname;
				_FriendBattlePCList[bfd.uid].closeness = fd.closeness;
				_FriendBattlePCList[bfd.uid].pc = fd.pc;
			}else{
				_FriendBattlePCList.Add(bfd.uid,bfd);
			}
		}
	}
	
	/// <summary>
	/// Marks each listed uid as used, which makes its bean 0. useTimes is set to 1, not
	/// incremented, and unknown uids resolve to the "0" entry.
	/// </summary>
	public void UpdateFriendBattlePCList(List<string> alreadyIeUsedList){
		for (int i=0;i<alreadyIeUsedList.Count;i++){
			BattleFriendData useTimesAdd = GetBattleFriendData(alreadyIeUsedList[i]);
			if (useTimesAdd != null){
				useTimesAdd.useTimes = 1;
			}
		}
	}
	
	/// <summary>
	/// Replaces every passer-by pool and empties the ready list, then sets the next forced reload
	/// one hour from now.
	/// </summary>
	public void SetPassbyBattlePCList(List<BattleFriendData> passbyBattlePCList_)
	{
		clearPassbyBattlePCList();
		updatePassbyBattlePCList(passbyBattlePCList_);
		
		this.reloadTime = DateTime.Now.AddHours(1);
	}
	
	/// <summary>
	/// Adds without clearing and skips uids that are friends. Dictionary.Add throws if a uid is
	/// already in the unused pool, including a duplicate within the list.
	/// </summary>
	public void updatePassbyBattlePCList(List<BattleFriendData> passbyBattlePCList_)
	{
		for(int i =0;i<passbyBattlePCList_.Count;i++)
		{
			BattleFriendData friendBattlePCData_ = passbyBattlePCList_[i];
			if(_FriendBattlePCList.ContainsKey(friendBattlePCData_.uid))
			{
				continue;
			}
			
			_PassbyBattlePCList.Add(friendBattlePCData_.uid, friendBattlePCData_);
		}
	}
	
	private void clearPassbyBattlePCList()
	{
		_PassbyBattlePCList.Clear();
		_PassbyInUserdBattlePCList.Clear();
		_ReadyPassbyPCList.Clear();
	}
	
	/// <summary>
	/// When iNumber covers the whole pool, all passers-by are taken in dictionary order. Otherwise
	/// a partial Fisher-Yates shuffle draws iNumber distinct uids.
	/// </summary>
	public void RandomGetPassbyBattlePCList(int iNumber)
	{
		_ReadyPassbyPCList.Clear();
		if(iNumber >= _PassbyBattlePCList.Count) 
		{
			foreach(KeyValuePair<string, BattleFriendData> pair in _PassbyBattlePCList)
			{
				BattleFriendData friendBattlePCData_ = pair.Value;
				_ReadyPassbyPCList.Add(friendBattlePCData_);
			}
		}
		else
		{
			int totalNum =  _PassbyBattlePCList.Count;
			
			string[] numberArray = new string[totalNum];
			string[] order = new string[iNumber];
			
			
			int i = 0;
			foreach(KeyValuePair<string, BattleFriendData> pair in _PassbyBattlePCList)
			{
				numberArray[i++] = pair.Key;
			}
			
			for (i = 0; i < iNumber; i++) 
			{
				// Random.Range with int bounds excludes the upper bound. With 12 keys, step 0
				// picks from slots 0 to 11 and copies key 11 into the picked slot; step 1 then
				// picks from 0 to 10, so no key is drawn twice.
				int n = UnityEngine.Random.Range(0, totalNum - i);
				order[i] = numberArray[n];
				numberArray[n] = numberArray [totalNum - i - 1];
				
				_ReadyPassbyPCList.Add(_PassbyBattlePCList[ order[i] ]);
			}
		}
	}
	
	/// <summary>
	/// Returns false for the no-helper entry "0". Unknown keys resolve to that entry, so they
	/// return false too.
	/// </summary>
	public bool UseBattlePCData(string key){
		BattleFriendData bfd = GetBattleFriendData(key);
		if (bfd == null) return false;
		if (bfd.uid == "0") return false; //不使用友人捨棄
		
		// A passer-by or default always adds a bean. A friend adds one only on its first use,
		// matching bean dropping to 0 once useTimes is non-zero.
		if (bfd.isFriend == false || bfd.useTimes == 0) {
			PlayerData.instance.receivedBeanCount++;
		}
		if (bfd.isFriend){
			bfd.closeness++;
		}
		if (bfd.closeness > 100){
			bfd.closeness = 100;
		}
		if (bfd.isFriend)
		{
			// The friend record still holds the old closeness here, so the achievement fires when
			// it goes from 99 to 100. The write-back below must stay after this check.
			if (PlayerData.instance.friendDataManager.GetFriendData(key).closeness+1 == 100)
			{
				//100まで上がったら実績
				PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.FULL_FIRIEND_CLOSENESS,1,0);
			} 
			PlayerData.instance.friendDataManager.GetFriendData(key).closeness = bfd.closeness;
		}
		// useTimes keeps growing on repeat use; bean only tests it for non-zero.
		bfd.useTimes ++;
		
		if (this._PassbyBattlePCList.ContainsKey(key)) {
			//Passby 消費
			this._PassbyBattlePCList.Remove(key);
			this._PassbyInUserdBattlePCList.Add(key,bfd);	//一度使用したパスバイ 再使用すると slotで表示されない
		}
		
		// Friends are purged from the passer-by pools before the redraw, so the ready list never
		// shows a friend as a passer-by.
		CheckFriendInPassbyBattlePCList();
		RandomGetPassbyBattlePCList(5);
		CheckReloadPassByList();
		
		return true;
	}
	
	public void CheckFriendInPassbyBattlePCList(){
		foreach(KeyValuePair<string, BattleFriendData> pair in _FriendBattlePCList)
		{
			string key = pair.Key;
			if (_PassbyBattlePCList.ContainsKey(key)){
				_PassbyBattlePCList.Remove(key);
			}
			if (_PassbyInUserdBattlePCList.ContainsKey(key)){
				_PassbyInUserdBattlePCList.Remove(key);
			}
		}
	}
	
	/// <summary>
	/// New friends start at closeness 1 and useTimes 0, and Dictionary.Add throws if the uid is
	/// already a friend. The uid leaves both passer-by pools and the ready list is redrawn.
	/// </summary>
	public void AddFriendBattlePCList(string key, string nickname, uint level, PC pcData)
	{
		BattleFriendData addBattlePCData = new BattleFriendData(key, nickname, level, 1, pcData);
		addBattlePCData.isFriend = true;
		
		this._FriendBattlePCList.Add(key, addBattlePCData);
		
		if (this._PassbyBattlePCList.ContainsKey(key)) {
			this._PassbyBattlePCList.Remove(key);
		}
		
		if (this._PassbyInUserdBattlePCList.ContainsKey(key)) {
			this._PassbyInUserdBattlePCList.Remove(key);
		}
	
		RandomGetPassbyBattlePCList(5);
	}
	
	/// <summary>
	/// Only the friend pool changes; the ready list is not redrawn.
	/// </summary>
	public void DeleteFriendBattlePCList(string key){
		if (this._FriendBattlePCList.ContainsKey(key)) {
			_FriendBattlePCList.Remove(key);
		}
	}
	
	/// <summary>
	/// Counts as full once the held friend count reaches the friend manager's Limit.
	/// </summary>
	public bool isFriendsFull() {
		return FriendBattlePCCount >= (int)PlayerData.instance.friendDataManager.Limit;
	}
	
	
	/// <summary>
	/// プロパティ
	/// Length of _FriendBattlePCList
	/// </summary>
	public int FriendBattlePCCount {
        get {
            return this._FriendBattlePCList.Count;
        }
    }
	
	
	public int PassbyBattlePCCount {
		get  {
			return this._PassbyBattlePCList.Count;
		}
	}
	
	public int InUsedPassbyBattlePCCount { get { return this._PassbyInUserdBattlePCList.Count; } }
	
	
	#region Loader
	/// <summary>
	/// 更新間隔
	/// </summary>
	private DateTime reloadTime;
	
	/// <summary>
	/// Asks the server for a new list when fewer than 10 unused passers-by remain or the reload
	/// time has passed. reloadTime stays default(DateTime) until a list is set, so the first check
	/// always requests. Otherwise an empty ready list swaps the unused and used pools so used
	/// passers-by can be drawn again, then redraws.
	/// </summary>
	private void CheckReloadPassByList(){
		// reload
		if (this.PassbyBattlePCCount < 10  || DateTime.Now >= this.reloadTime)
		{
			NetRequest.instance.requestUpdateRandomBattleFriendList();
		}else if (this._ReadyPassbyPCList.Count == 0)
		{
			Dictionary<string, BattleFriendData> toPassbyBattlePCList = this._PassbyBattlePCList;
			this._PassbyBattlePCList = this._PassbyInUserdBattlePCList;
			this._PassbyInUserdBattlePCList = toPassbyBattlePCList;
			RandomGetPassbyBattlePCList(5);
		}
	}
	

	
	
	
	
	#endregion
	
	
	/// <summary>
	/// Expects a JSON object keyed by slot id, each slot holding playerId, nickname, level,
	/// helpCard and equipment. Slots whose helpCard lacks uid are skipped. Each kept slot becomes a
	/// passer-by with closeness 0, and the whole set replaces the current pools.
	/// </summary>
	public void ParseRandomList(JsonData randomList){

		List<BattleFriendData> playerList =  new List<BattleFriendData>();
		
		IDictionary pld = randomList;
		
		JsonData pl;		//player
		JsonData card;		//card
		JsonData eqpd;		//equipment
		PC apc;
		
		string puid="0";
		string pNickName="no name";
		uint plvl=0;
		
		uint cuid=0;
		uint cCID=0;
		int cNRarely=0;
		int cORarely=0;
		int cLvl=0;
		int cExp=0;
		int cHp=0;
		int cAtk=0;
		bool cIsLock=false;
		bool cSell=false;
		int cExtraHp=0;
		int cExtraAt=0;
		int cPS02=0;
		int cPSLv02=0;
		int cWeapon=0;
		int cArmor=0;
		int cAccs=0;
		
		foreach(string slotID in pld.Keys) {
			pl = randomList[slotID];
			puid = (string)pl["playerId"];
			pNickName = (string)pl["nickname"];
			// LitJson holds these JSON numbers as int, so each one is cast to int before
			// converting to uint.
			plvl = (uint)(int)pl["level"];
			
			card = pl["helpCard"];
			if (!card.Contains("uid")) continue;
			
			cuid = (uint)(int)card["uid"];
			cCID = (uint)(int)card["cardId"];
			cORarely = (int)card["originalRarity"];
			cNRarely = (int)card["nowRarity"];
			cLvl = (int)card["level"];
			cExp = (int)card["exp"];
			cHp = (int)card["hp"];
			cAtk = (int)card["attack"];
			cIsLock = (int)card["isLock"] != 0;
			cSell = (int)card["isInUse"] != 0;
			cExtraHp = (int)card["extraHp"];
			cExtraAt = (int)card["extraAt"];
			cPS02 = (int)card["skill2Id"];
			cPSLv02 = (int)card["skill2Level"];
			cWeapon = (int)card["weaponId"];
			cArmor = (int)card["armorId"];
			cAccs = (int)card["accessoryId"];
			
			apc = new PC();
			apc.UID = cuid;
			apc.CardID = cCID;
			apc.originalRare = cORarely;
			apc.nowRare = cNRarely;
			apc.level = cLvl;
			apc.exp = cExp;
			apc.hp = cHp;
			apc.attack = cAtk;
			apc.isLock = cIsLock;
			apc.isInUse = cSell;
			apc.extraHp = cExtraHp;
			apc.extraAttack = cExtraAt;
			apc.skill02 = cPS02;
			apc.skillLevel02 = cPSLv02;
			apc.weapon = cWeapon;
			apc.armor = cArmor;
			apc.accessory = cAccs;
			
			eqpd = pl["equipment"];
			
			// equipment is an object keyed by equipment uid strings. Each piece is attached to the
			// card slot its position names, and other positions are dropped.
			IDictionary eqpdlst = pl["equipment"];
			foreach(string eqpuid in eqpdlst.Keys) {
				Equipment pe =  new Equipment();
				JsonData json= eqpd[eqpuid];
				pe.UID = (uint)Convert.ToInt32(eqpuid);
				pe.EquipmentID = (uint)(int)json["equipmentId"];
				pe.WearingCardUid = (uint) (int)json["wearingCardUid"];
				
				
				switch (pe.position) {
				case 1:		//weapon
					apc.weaponEquipment = pe;
					break;
				case 2:		//armor
					apc.armorEquipment = pe;
					break;
				case 3:		//accessory
					apc.accessoryEquipment = pe;
					break;
				}
			}
			
			BattleFriendData fd = new BattleFriendData(puid.ToString(),pNickName,plvl,0,apc);
			fd.isFriend = false;
			playerList.Add(fd);
		}
		
		// SetPassbyBattlePCList empties the ready list, so the draw of five must come after it.
		SetPassbyBattlePCList(playerList);
		RandomGetPassbyBattlePCList(5);
	}
	
	/// <summary>
	/// usedFriendList is read as an object keyed "0", "1" and so on up to Count-1. Each uid gains
	/// one use, and an unknown uid increments the "0" entry instead.
	/// </summary>
	public void ParseUsedFriendList(JsonData usedFriendList){
		
		for (int i=0; i<usedFriendList.Count; i++){
			string fuid = (string)usedFriendList[i.ToString()];
			GetBattleFriendData(fuid).useTimes++;
		}
		
	}

	
	
	
}
