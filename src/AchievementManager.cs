/*
 * Keeps the player's achievement progress in memory: common achievements keyed by ID, special
 * achievements keyed by specialID, and a queue of popup data for newly reached ones. Records enter
 * through the Add methods. Progress moves either through the PassCurrCount methods or through
 * UpdateAchievement. UpdateAchievement maps an event type to a set or add action and applies it to
 * every open record of that type in both dictionaries. When a record reaches its target with
 * showEffect set to 1, it queues a popup built from the design tables. The counting methods report
 * targets that are reached but not yet claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager
{
	//存储列表
	private Dictionary< int , AchievementData > _achievementCommonList = new Dictionary< int, AchievementData >();
	private Dictionary< string, AchievementData > _achievementSpecialList = new Dictionary< string, AchievementData >();
    /// <summary>
    /// Filled by UpdateAchievement and AddAchievementComplete, and emptied only by
    /// ClearAllAchievementComplete. GetAchievementCompleteList hands out this same list.
    /// </summary>
    private List<AchievementCompleteData> _achievementCompleteList = new List<AchievementCompleteData>();

#region CommonAchievement
	//添加一个通用成就到通用成就列表
    public void AddAchievementCommon(AchievementData achievementCommon)
    {
        if (achievementCommon == null)
        {
            return;
        }

        // An ID already present keeps its stored object and only the incoming currCount is copied
        // onto it. Every other field of the new record is dropped.
        AchievementData temp = GetAchievementCommon(achievementCommon.ID);
		if (temp != null)
		{
			UpdateAchievementCommon(achievementCommon.ID, achievementCommon);
		}
		else
        {
            //添加
            _achievementCommonList.Add(achievementCommon.ID, achievementCommon);
		}
    }
	//更新一个通用成就
	public void UpdateAchievementCommon( int ID, AchievementData achievementCommon)
	{
		if (achievementCommon == null)
		{
			return;
		}

		AchievementData temp = GetAchievementCommon(ID);
		// Unknown IDs are ignored, so updating never inserts a record.
		if (temp == null)
		{
			return;
		}

		temp.currCount = achievementCommon.currCount;
	}
	//获取一个通用成就
	public AchievementData GetAchievementCommon(int ID)
    {
		// Returns null for an unknown ID instead of throwing, and the callers in this class test
		// for null.
		if ( !_achievementCommonList.ContainsKey(ID) )
		{
			return null;
		}
		return _achievementCommonList[ID];
    }
    //更新一个通用成就的当前数值
    public void AddAchievementCommonPassCurrCount(int ID, int currCount)
    {
        // Zero and negative amounts are ignored, so this only raises progress. Nothing caps
        // currCount at terminalCurrCount: 8 + 5 against a target of 10 stores 13.
        if (currCount <= 0)
        {
            return;
        }
        AchievementData temp = GetAchievementCommon(ID);

        if (temp == null)
        {
            return;
        }
        temp.currCount += currCount;
    }
	//清空通用成就容器
	public void ClearAllAchievementCommon()
	{
		_achievementCommonList.Clear();
	}
    //获取通用成就列表
    public List<AchievementData> getAchievementCommonList()
    {
		// The result is a new list, so sorting it or changing it does not touch the dictionary,
		// though the records themselves are shared.
		List<AchievementData> tempList = new List<AchievementData>();
		
		List<AchievementData> processList = new List<AchievementData>();
		processList.AddRange(_achievementCommonList.Values);

        // Sorts ascending by type, then by order within a type. For example (type 2, order 1), (1,
        // 5), (1, 3) come out as (1, 3), (1, 5), (2, 1). List.Sort is not stable, so records equal
        // in both keys may come back in any order.
        processList.Sort(delegate(AchievementData x, AchievementData y)
        {
            if (x.type > y.type)
            {
                return 1;
            }
            if (x.type < y.type)
            {
                return -1;
            }
            if (x.order > y.order)
            {
                return 1;
            }
            if (x.order < y.order)
            {
                return -1;
            }
            return 0;
        });

		foreach (AchievementData achievement in processList)
		{
			tempList.Add(achievement);
		}

		return tempList;
    }

#endregion

#region SpecialAchievement
	//添加一个特殊成就到特殊成就列表
    public void AddAchievementSpecial(AchievementData achievementSpecial)
    {
        if (achievementSpecial == null)
        {
            return;
        }

        // Same rule as the common list: an existing specialID keeps its object and takes only the
        // new currCount.
        AchievementData temp = GetAchievementSpecial(achievementSpecial.specialID);
        if (temp != null)
        {
            UpdateAchievementSpecial(achievementSpecial.specialID, achievementSpecial);
        }
        else
        {
            //添加
			_achievementSpecialList.Add(achievementSpecial.specialID, achievementSpecial);
        }
    }
	//更新一个特殊成就
	public void UpdateAchievementSpecial( string specialID, AchievementData achievementSpecial)
	{
		if (achievementSpecial == null)
		{
			return;
		}

		AchievementData temp = GetAchievementSpecial(specialID);
		if (temp == null)
		{
			return;
		}

		temp.currCount = achievementSpecial.currCount;
	}
	//获取一个特殊成就
	public AchievementData GetAchievementSpecial(string specialID)
    {
		if ( !_achievementSpecialList.ContainsKey(specialID) )
		{
			return null;
		}
		return _achievementSpecialList[specialID];
    }
    //更新一个特殊成就的当前数值
    public void AddAchievementSpecialPassCurrCount(string specialID, int currCount)
    {
        // Non-positive amounts and unknown specialIDs are ignored, and nothing caps the result at
        // the target.
        if (currCount <= 0)
        {
            return;
        }
        AchievementData temp = GetAchievementSpecial(specialID);

        if (temp == null)
        {
            return;
        }
        temp.currCount += currCount;
    }
	//清空特殊成就容器
	public void ClearAllAchievementSpecial()
	{
		_achievementSpecialList.Clear();
	}
    //获取特殊成就列表
    public List<AchievementData> GetAchievementSpecialList()
    {
        List<AchievementData> tempList = new List<AchievementData>();
        // Returned unsorted, in the dictionary's enumeration order, as a new list that shares the
        // record objects.
        tempList.AddRange(_achievementSpecialList.Values);
        return tempList;
    }
#endregion

#region AchievementComplete
    //添加一个完成成就至待显示队列
    public void AddAchievementComplete(AchievementCompleteData achievementCompleteData)
    {
        // Null entries never enter the popup queue.
        if (achievementCompleteData != null)
        {
            _achievementCompleteList.Add(achievementCompleteData);
        }
    }
    //清空完成成就容器
    public void ClearAllAchievementComplete()
    {
        _achievementCompleteList.Clear();
    }
    //获取一个完成的成就
    public List<AchievementCompleteData> GetAchievementCompleteList()
    {
        // Returns the internal list itself, not a copy, so the caller sees later additions and its
        // own changes alter the queue.
        return _achievementCompleteList;
    }
#endregion

	//成就触发
	public void UpdateAchievement( DefConst.AchievementType type, int amount, int compare1 = 0)
	{
		//一个清空list,成就作用域后缀
		List<int> actData = new List<int>();
		// The pair is the same for every record touched in this call: element 0 selects set or
		// add, and element 1 is the value.
		actData = GetAchievementActionAndAmount(type, amount);
		//如果返回的数据为空，则此种成就类型只能被唯一次触发
		if (actData.Count == 2)
		{
			List<AchievementData> tempList = new List<AchievementData>();

			//通用成就
			tempList.Clear();
			// Loops over a copy of the values, but each element is the stored object, so changing
			// temp changes the dictionary entry directly.
			tempList.AddRange(_achievementCommonList.Values);

			int taskType = 0;                                                     //task表格中，数据表数据的名称
			int taskValue = 0;                                                    //task表格中，数据表数据的具体值
			string achievemenTypeString = string.Empty;								//task表格中，数据表数据的StringID
			string stringFormatValue = string.Empty;                                                //替代%s的值
			
			for (int i = 0; i < tempList.Count; i++)
			{
				AchievementData temp = tempList[i];
				// Only records of this type that are unclaimed and still below target are touched.
				// Because of the below-target test, a record crosses its target at most once here
				// and its popup is queued only on that call. Example: target 10 and currCount 8,
				// adding 3 gives 11 and a popup, and later calls skip the record.
				if (temp.type == (int)type && temp.got == 0 && temp.currCount < temp.terminalCurrCount)
				{
					// compare1 narrows the match only when both the call and the record set it. A
					// call with 3 skips a record with 5, while a record or call with 0 matches
					// any.
					if (compare1 != 0 && temp.compare1 != 0 && temp.compare1 != compare1)
					{
						continue;
					}
					// For types that leave the action at BEGIN, the first matching record lands in
					// default, which logs and returns. Later common records and all special
					// records are then left untouched for this call.
					switch ((int)actData[0])
					{
						// KEY_SET replaces the count, so LEVEL reported as 15 stores 15. KEY_ADD
						// adds the value to the count instead.
						case (int)DefConst.AchievementAction.KEY_SET:
							{
								temp.currCount = actData[1];
								break;
							}
						case (int)DefConst.AchievementAction.KEY_ADD:
							{
								temp.currCount += actData[1];
								break;
							}
						default:
							{
								UnityEngine.Debug.LogError("UpdateAchievement AchievementAction Type Error");
								return;
							}
					}
					//再次存储
					UpdateAchievementCommon(temp.ID, temp);

					//达成条件判断且能播放特效
					if (temp.currCount >= temp.terminalCurrCount && temp.showEffect == 1)
					{
						//定义一个达成成就
						AchievementCompleteData achievementCom = new AchievementCompleteData();
						//根据成就表格ID获取Common表里的一条成就数据
						AchievementCommonRow dataTemp = DesignTableMgr.Instance.GetAchievementCommonData((uint)temp.ID);
						//根据数据包生成一个item对象
						Item item = ItemManager.CreateItem((uint)dataTemp.itemId, (uint)dataTemp.itemAmount, (uint)dataTemp.itemParam1, (uint)dataTemp.itemParam2, null);
						
						//对需要显示的内容赋值
						achievementCom.iconName = dataTemp.icon;

						// The message template comes from two lookups. The type row gives a string
						// ID, and that row holds the format text, which is filled here with the
						// common row's formatted event text.
						taskType = DesignTableMgr.Instance.GetAchievementTypeData(((uint)temp.type)).stringId;
						taskValue = dataTemp.value;
						achievemenTypeString = DesignTableMgr.Instance.GetAchievementStrData((uint)taskType).stringName;
						stringFormatValue = dataTemp.getEventaFormatText();
						achievemenTypeString = string.Format(achievemenTypeString, stringFormatValue);
						achievementCom.msgText = achievemenTypeString;

						achievementCom.achievementTitle = DefConst.DefString.Accomplished + DefConst.DefString.Title_CommonAchievement;
						// Rarity shows the first extra rarity of the item built from the row's
						// item fields, or nothing when that rarity is zero.
						achievementCom.rarityText = item.extraRarity[0] != 0 ? item.extraRarity[0].ToString() : string.Empty;
						//存入待显示队列，PlayerData得到成就后，设定一个定时器去显示成就
						_achievementCompleteList.Add(achievementCom);
					}
				}
			}

			//特殊成就
			tempList.Clear();
			tempList.AddRange(_achievementSpecialList.Values);

			for (int i = 0; i < tempList.Count; i++)
			{
				AchievementData temp = tempList[i];
				// Special records have no got test, so a claimed special record that is still
				// below target keeps advancing.
				if (temp.type == (int)type && temp.currCount < temp.terminalCurrCount)
				{
					if (compare1 != 0 && temp.compare1 != 0 && temp.compare1 != compare1)
					{
						continue;
					}
					// Same action handling as the common loop, including the early return for an
					// unrecognized action.
					switch ((int)actData[0])
					{
						case (int)DefConst.AchievementAction.KEY_SET:
							{
								temp.currCount = actData[1];
								break;
							}
						case (int)DefConst.AchievementAction.KEY_ADD:
							{
								temp.currCount += actData[1];
								break;
							}
						default:
							{
								UnityEngine.Debug.LogError("UpdateAchievement AchievementAction Type Error");
								return;
							}
					}
					//再次存储
					UpdateAchievementSpecial(temp.specialID, temp);

					//达成条件判断且能播放特效
					if (temp.currCount >= temp.terminalCurrCount && temp.showEffect == 1)
					{
						//定义一个达成成就
						AchievementCompleteData achievementCom = new AchievementCompleteData();
						//根据成就表格ID获取Special表里的一条成就数据
						AchievementSpecialRow dataTemp = DesignTableMgr.Instance.GetAchievementSpecialData((uint)temp.ID);

						//对需要显示的内容赋值
						achievementCom.iconName = dataTemp.icon;

						taskType = DesignTableMgr.Instance.GetAchievementTypeData(((uint)temp.type)).stringId;
						taskValue = dataTemp.value;
						achievemenTypeString = DesignTableMgr.Instance.GetAchievementStrData((uint)taskType).stringName;
						// The special popup fills the template with the row's value and sets no
						// rarity text.
						achievemenTypeString = string.Format(achievemenTypeString, taskValue);
						achievementCom.msgText = achievemenTypeString;

						achievementCom.achievementTitle = DefConst.DefString.Accomplished + DefConst.DefString.Title_SpecialAchievement;
						//存入待显示队列，PlayerData得到成就后，设定一个定时器去显示成就
						_achievementCompleteList.Add(achievementCom);
					}
				}
			}
		}
	}
	
	//输入成就类型，返回成就作用域及第二后缀
	//作用域、后缀：1.普通赋值	2.普通赋累加
	public List<int> GetAchievementActionAndAmount(DefConst.AchievementType type, int amount)
	{
		// BEGIN with amount 0 is the result for the friend-level types, which are not counted
		// here, and for unknown types, which also log an error.
		DefConst.AchievementAction valueAction = DefConst.AchievementAction.BEGIN;
		int valueAmount = 0;
		switch (type)
		{
			case DefConst.AchievementType.LEVEL:
				valueAction = DefConst.AchievementAction.KEY_SET;
				valueAmount = amount;
				break;
			// Single-event types count one per call whatever amount is passed, so DAILY_LOGIN with
			// 500 yields [KEY_ADD, 1].
			case DefConst.AchievementType.DAILY_LOGIN:
			case DefConst.AchievementType.RESURRECTION_COUNT:
			case DefConst.AchievementType.INVITE_PLAYER:
			case DefConst.AchievementType.FULL_FIRIEND_CLOSENESS:
			case DefConst.AchievementType.BUY_CARD_HAVE_5_RARITY_CARD:
			case DefConst.AchievementType.ENTER_SUB_ZONE_AND_WIN:
			case DefConst.AchievementType.CARD_UPGRADE:
			case DefConst.AchievementType.CARD_EVOLVE:
			case DefConst.AchievementType.COLLECTION_BOOK:
				valueAction = DefConst.AchievementAction.KEY_ADD;
				valueAmount = 1;
				break;
			// Quantity types add the passed amount, so USE_GOLD with 500 yields [KEY_ADD, 500].
			case DefConst.AchievementType.BUY_CARD:   //购买卡包数量，非人物卡数量
			case DefConst.AchievementType.USE_BEAN:
			case DefConst.AchievementType.USE_GOLD:
			case DefConst.AchievementType.BUY_CARD_BY_BEAN:
			case DefConst.AchievementType.BUY_CARD_BY_GEM_OR_COUPON:
			case DefConst.AchievementType.USE_ENERGY:
				valueAction = DefConst.AchievementAction.KEY_ADD;
				valueAmount = amount;
				break;
			case DefConst.AchievementType.INVITE_PLAYER_LEVEL:
			case DefConst.AchievementType.FRIEND_LEVEL:
				//此处没有触发，在Label初始化时显示好友有多少大于某等级
				break;
			case DefConst.AchievementType.BIND_PLATFORM:
				valueAction = DefConst.AchievementAction.KEY_ADD;
				valueAmount = 1;
				break;
			case DefConst.AchievementType.TRIPLE_STAR_EVALUCTION:
			case DefConst.AchievementType.SUB_ZONE_CLEAR:
				valueAction = DefConst.AchievementAction.KEY_ADD;
				valueAmount = 1;
				break;
			default:
				UnityEngine.Debug.LogError("GetAchievementActionAndAmount Type Error");
                break;
		}
		// Always exactly two entries: the action as an int at index 0 and the amount at index 1.
		List<int> actionAndAmount = new List<int>();
		actionAndAmount.Add((int)valueAction);
		actionAndAmount.Add(valueAmount);

		return actionAndAmount;
	}

    //获取可领取成就的数量，获取的值，用于home界面成就图标的flag显示
    public int GetAchievementAvailableAmount()
    {
        int ret = 0;
        int common = 0;
        int special = 0;
        // The total is the sum of the common and special claimable counts, each computed
        // separately.
        common = GetAchievementCommonAvailableAmount();
        special = GetAchievementSpecialAvailableAmount();
        ret = common + special;
        return ret;
    }
    //获取通用可领取成就的数量
    public int GetAchievementCommonAvailableAmount()
    {
        int ret = 0;
        AchievementData temp;
        List<AchievementData> achievementList = new List<AchievementData>();
        achievementList = getAchievementCommonList();
        for (int i = 0; i < achievementList.Count; i++)
        {
            temp = achievementList[i];
            // Claimable means currCount at or above terminalCurrCount with got still 0. The sort
            // done by getAchievementCommonList does not change the count.
            if (temp.currCount >= temp.terminalCurrCount && temp.got == 0)
            {
                ret++;
            }
        }
        return ret;
    }
    //获取特殊可领取成就的数量
    public int GetAchievementSpecialAvailableAmount()
    {
        int ret = 0;
        AchievementData temp;
        List<AchievementData> achievementList = new List<AchievementData>();
        achievementList = GetAchievementSpecialList();
        for (int i = 0; i < achievementList.Count; i++)
        {
            temp = achievementList[i];
            // Same claimable test applied to special records.
            if (temp.currCount >= temp.terminalCurrCount && temp.got == 0)
            {
                ret++;
            }
        }
        return ret;
    }
}
