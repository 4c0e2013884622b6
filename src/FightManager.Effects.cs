/*
 * Places skill effects on a six-slot battle formation and runs the combination-skill, melee-move,
 * hit-shake and HP-loss animations. FightManagerEffectRuleDef fills the 15-entry _EffectRule
 * table, and each rule reads the six defender flags in data.bDefTag, picks target objects or
 * anchor positions from the attacker and defender arrays, and hands them to EffectManager. Every
 * rule returns false. UniteEffect fills six display children with card atlas textures and starts a
 * move coroutine that ends in UniteTweenComplete. HpChangeEff updates the HP slider and, on death,
 * shows icons and tombs and flies rewards to the top panel, updating the gold and card counters.
 * FightManagerEffectRuleDef must run before any _EffectRule entry is invoked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;

public partial class FightManager
{
	#region game hanlder

	/// <summary>
	/// Builds the rule table, where the array index is the rule number callers use. Slots 1 and 2
	/// are assigned out of order, but each index from 0 to 14 ends up with exactly one rule.
	/// Calling this again replaces the whole array with new delegates.
	/// </summary>
	public void FightManagerEffectRuleDef()
	{
		// Fifteen slots, matching rule numbers 0 to 14.
		_EffectRule=new gDefines.FightEffectHandler[15];

		for(int i=0;i<15;i++){
			// Pre-fills every slot with the no-op rule before the specific rules below are
			// assigned.
			_EffectRule[i]=new gDefines.FightEffectHandler(InitEffectRule);
		}

		_EffectRule[0]=new gDefines.FightEffectHandler(OneEnemy_EffectRule);
		_EffectRule[2]=new gDefines.FightEffectHandler(Self_EffectRule);
		_EffectRule[1]=new gDefines.FightEffectHandler(OneAttacker_EffectRule);
		_EffectRule[3]=new gDefines.FightEffectHandler(AllEnemy_EffectRule);
		_EffectRule[4]=new gDefines.FightEffectHandler(AllSelf_EffectRule);
		_EffectRule[5]=new gDefines.FightEffectHandler(RowEnemy_EffectRule);
		_EffectRule[6]=new gDefines.FightEffectHandler(RowSelf_EffectRule);
		_EffectRule[7]=new gDefines.FightEffectHandler(Link_EffectRule);
		_EffectRule[8]=new gDefines.FightEffectHandler(RowShoot_EffectRule);
		_EffectRule[9]=new gDefines.FightEffectHandler(OneShoot_EffectRule);
		_EffectRule[10]=new gDefines.FightEffectHandler(EnemyGround_EffectRule);
		_EffectRule[11]=new gDefines.FightEffectHandler(AllSelfGround_EffectRule);
		_EffectRule[12]=new gDefines.FightEffectHandler(NoRotationOneShoot_EffectRule);
		_EffectRule[13]=new gDefines.FightEffectHandler(NoRotationRowShoot_EffectRule);
		_EffectRule[14]=new gDefines.FightEffectHandler(SelfGround_EffectRule);

	}
	
	/// <summary>
	/// No-op rule that casts nothing and returns false, like every rule in this table.
	/// </summary>
	public bool InitEffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		return false;
	}
	
	/// <summary>
	/// Casts one effect on each defender slot flagged in data.bDefTag, with the step's mirror
	/// setting and no attached sprite.
	/// </summary>
	public bool OneEnemy_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		UIDepth_UJ depthUJ = null;
		// Declared outside the loop and never reset, so a flagged slot with no UIDepth_UJ reuses
		// the depth of the previous flagged slot. For example, if slot 0 has depth 5 and slot 2
		// has none, slot 2 is also cast at 5.
		int depthValue = 0;
		
		for(int i=0;i<6;i++)
		{
			if(data.bDefTag[i]){
				depthUJ = objDefTag[i].GetComponent<UIDepth_UJ>();
				if (depthUJ != null){
					depthValue = depthUJ.depth;
				}
				
				EffectManager.CastEffect 
					(step.nID,
					 objDefTag[i],
					 step.nMiro,
					 step.fDestroyTime,
					 false,
					 null,depthValue);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Slots are chosen by the defender flags, but each effect goes on the attacker-side object at
	/// the same index, and attSprite is passed along. The depth carries over between slots as in
	/// OneEnemy_EffectRule.
	/// </summary>
	public bool OneAttacker_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		UIDepth_UJ depthUJ = null;
		int depthValue = 0;
		
		for(int i=0;i<6;i++)
		{
			if(data.bDefTag[i]){
				
				depthUJ = objAttTag[i].GetComponent<UIDepth_UJ>();
				if (depthUJ != null){
					depthValue = depthUJ.depth;
				}
				
				EffectManager.CastEffect 
					(step.nID,
					 objAttTag[i],
					 step.nMiro,
					 step.fDestroyTime,
					 false,
					 attSprite,depthValue);
			}
		}
		return false;
	}
	
	/// <summary>
	/// One effect on the acting attacker objAttTag[nAttTag], at that object's UIDepth_UJ depth or 0
	/// when it has none.
	/// </summary>
	public bool Self_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		
		UIDepth_UJ depthUJ = objAttTag[nAttTag].GetComponent<UIDepth_UJ>();
		int depthValue = 0;
		if (depthUJ != null){
			depthValue = depthUJ.depth;
		}
		
		EffectManager.CastEffect
			(step.nID,
			 objAttTag[nAttTag],
			 step.nMiro,
			 step.fDestroyTime,
			 false,
			 attSprite,depthValue);
		
		return false;
	}
	
	/// <summary>
	/// A single effect covering the whole defending side, placed on defender anchor 3 rather than
	/// on any card.
	/// </summary>
	public bool AllEnemy_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		UIDepth_UJ depthUJ = objDefPos[3].GetComponent<UIDepth_UJ>();
		int depthValue = 0;
		if(depthUJ != null)
		{
			depthValue = depthUJ.depth;
		}
		
		EffectManager.CastEffect
			(step.nID,
			 objDefPos[3],
			 step.nMiro,
			 step.fDestroyTime,
			 false,
			 null,
			 depthValue);
		
		return false;
	}
	
	/// <summary>
	/// Same as AllEnemy_EffectRule, but on attacker anchor 3.
	/// </summary>
	public bool AllSelf_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		UIDepth_UJ depthUJ = objAttPos[3].GetComponent<UIDepth_UJ>();
		int depthValue = 0;
		if(depthUJ != null)
		{
			depthValue = depthUJ.depth;
		}

		EffectManager.CastEffect
			(step.nID,
			 objAttPos[3],
			 step.nMiro,
			 step.fDestroyTime,
			 false,
			 null,
			 depthValue);
		return false;
	}
	
	public bool RowEnemy_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		UIDepth_UJ depthUJ = null;
		int depthValue = 0;
		
		// Picks the row by the defender flags. If any of slots 0 to 2 is hit, the effect goes on
		// anchor 2; otherwise it goes on anchor 4. For example, flags {F,F,F,T,F,F} give anchor 4,
		// and so do all-false flags.
		if(data.bDefTag[0] || data.bDefTag[1] || data.bDefTag[2])
		{
			depthUJ = objDefPos[2].GetComponent<UIDepth_UJ>();
			if(depthUJ != null)
			{
				depthValue = depthUJ.depth;
			}
			
			EffectManager.CastEffect
				(step.nID,
				 objDefPos[2],
				 step.nMiro,
				 step.fDestroyTime,
				 false,
				 null,
				 depthValue);
			
		}
		else
		{
			depthUJ = objDefPos[4].GetComponent<UIDepth_UJ>();
			if(depthUJ != null)
			{
				depthValue = depthUJ.depth;
			}

			EffectManager.CastEffect
				(step.nID,
				 objDefPos[4],
				 step.nMiro,
				 step.fDestroyTime,
				 false,
				 null,
				 depthValue);
		}
		return false;
	}
	
	public bool RowSelf_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		UIDepth_UJ depthUJ = null;
		int depthValue = 0;
		
		// Uses the defender flags to pick between attacker anchors 2 and 4, with the same row
		// split as RowEnemy_EffectRule, and passes attSprite.
		if(data.bDefTag[0] || data.bDefTag[1] || data.bDefTag[2])
		{
			depthUJ = objAttPos[2].GetComponent<UIDepth_UJ>();
			if(depthUJ != null)
			{
				depthValue = depthUJ.depth;
			}

			EffectManager.CastEffect
				(step.nID,
				 objAttPos[2],
				 step.nMiro,
				 step.fDestroyTime,
				 false,
				 attSprite,depthValue);
		}
		else
		{
			depthUJ = objAttPos[4].GetComponent<UIDepth_UJ>();
			if(depthUJ != null)
			{
				depthValue = depthUJ.depth;
			}

			EffectManager.CastEffect
				(step.nID,
				 objAttPos[4],
				 step.nMiro,
				 step.fDestroyTime,
				 false,
				 attSprite,depthValue);
		}
		return false;
	}
	
	/// <summary>
	/// Chains one effect along the hit targets. It starts at the acting attacker, and each flagged
	/// defender receives an effect cast from the previous link. For example, flags on slots 1 and 4
	/// give attacker→defender 1, then defender 1→defender 4. No completion callback is registered.
	/// </summary>
	public bool Link_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		GameObject oldObj = null;
		
		oldObj = objAttTag[nAttTag];
		for(int i=0;i<6;i++)
		{
			if(data.bDefTag[i])
			{
				EffectManager.CastEffectToTarget
					(step.nID,
					 oldObj,
					 objDefTag[i],
					 step.fDuration,
					 true,
					 step.fDestroyTime,
					 attSprite,
					 null,
					 null);
				
				// Moves the chain start to the defender just hit, so the next flagged slot is
				// linked from here.
				oldObj = objDefTag[i];
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// One projectile from attacker anchor 3 to defender anchor 3 over step.fDuration, with
	/// CallBackEffectProcess and objArg registered for completion. The fifth argument is true here;
	/// the NoRotation variant passes false.
	/// </summary>
	public bool RowShoot_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		EffectManager.CastEffectToTarget(
			step.nID,
			objAttPos[3],
			objDefPos[3],
			step.fDuration,
			true,
			step.fDestroyTime,
			attSprite,
			CallBackEffectProcess,
			objArg);
		
		return false;	
	}
	
	/// <summary>
	/// Identical to RowShoot_EffectRule except the fifth argument to CastEffectToTarget is false.
	/// </summary>
	public bool NoRotationRowShoot_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		EffectManager.CastEffectToTarget(
			step.nID,
			objAttPos[3],
			objDefPos[3],
			step.fDuration,
			false,
			step.fDestroyTime,
			attSprite,
			CallBackEffectProcess,
			objArg);
		
		return false;	
	}
	
	/// <summary>
	/// Fires one projectile from the acting attacker to each flagged defender.
	/// </summary>
	public bool OneShoot_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		bool bFirst = false;
		for(int i=0;i<6;i++)
		{
			if(data.bDefTag[i])
			{
				// Only the first projectile gets CallBackEffectProcess and objArg, and only when
				// effPartAll is non-null; all later projectiles, or all of them when effPartAll is
				// null, carry no callback.
				if(effPartAll != null && !bFirst)
				{
					bFirst = true;
					EffectManager.CastEffectToTarget(
						step.nID,
						objAttTag[nAttTag], 
						objDefTag[i],
						step.fDuration,
						true,
						step.fDestroyTime,
						attSprite,
						CallBackEffectProcess,
						objArg);
				}
				else
				{
					EffectManager.CastEffectToTarget(
						step.nID,
						objAttTag[nAttTag], 
						objDefTag[i],
						step.fDuration,
						true,
						step.fDestroyTime,
						attSprite,
						null,
						null);
				}
			}
		}
		return false;	
	}
	
	/// <summary>
	/// Same as OneShoot_EffectRule with false as the fifth argument to CastEffectToTarget.
	/// </summary>
	public bool NoRotationOneShoot_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		bool bFirst = false;
		for(int i=0;i<6;i++)
		{
			if(data.bDefTag[i])
			{
				if(effPartAll != null && !bFirst)
				{
					bFirst = true;
					EffectManager.CastEffectToTarget(
						step.nID,
						objAttTag[nAttTag], 
						objDefTag[i],
						step.fDuration,
						false,
						step.fDestroyTime,
						attSprite,
						CallBackEffectProcess,
						objArg);
				}
				else
				{
					EffectManager.CastEffectToTarget(
					step.nID,
					objAttTag[nAttTag], 
					objDefTag[i],
					step.fDuration,
					false,
					step.fDestroyTime,
					attSprite,
					null,
					null);
				}
			}
		}
		return false;	
	}
	
	/// <summary>
	/// For each flagged defender, casts with the fifth argument true and passes the defender's
	/// "Card" child as the attached object. The depth carries over between slots as in
	/// OneEnemy_EffectRule.
	/// </summary>
	public bool EnemyGround_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		GameObject defObj = null;
		UIDepth_UJ cardData = null;
		int depthValue = 0;
		
		for(int i=0;i<6;i++)
		{
			if(data.bDefTag[i])
			{
				cardData = objDefTag[i].GetComponent<UIDepth_UJ>();
				if(cardData != null){
					depthValue = cardData.depth;
				}
				
				defObj = objDefTag[i].transform.FindChild("Card").gameObject;
				EffectManager.CastEffect(
					step.nID,
					objDefTag[i],
					step.nMiro,
					step.fDestroyTime,
					true,
					defObj,depthValue);
			}
		}

		return false;	
	}
	
	/// <summary>
	/// Selects slots by the defender flags but casts on the attacker-side object at each index. The
	/// attached Card is looked up under that object's "Animation" child.
	/// </summary>
	public bool AllSelfGround_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		GameObject attObj = null;
		Transform trs = null;
		UIDepth_UJ cardData = null;
		int depthValue = 0;
		
		for(int i=0;i<6;i++)
		{
			// Reset on each pass so a null attacker entry passes null, not the previous slot's
			// Card.
			attObj = null;
			if(data.bDefTag[i])
			{
				// A null attacker entry skips the Card lookup and the depth lookup.
				if(objAttTag[i] != null){
					trs = objAttTag[i].transform.FindChild("Animation");
					attObj = trs.FindChild("Card").gameObject;
				}
				cardData = objAttTag[i] != null ? objAttTag[i].GetComponent<UIDepth_UJ>() : null;
				if(cardData != null){
					depthValue = cardData.depth;
				}
				
				EffectManager.CastEffect(
					step.nID,
					objAttTag[i],				
					step.nMiro,
					step.fDestroyTime,
					true,
					attObj,depthValue);
			}
		}

		return false;	
	}
	
	/// <summary>
	/// One cast on the acting attacker. Unlike the ground rules above, a missing "Card" child is
	/// tolerated and passes null.
	/// </summary>
	public bool SelfGround_EffectRule(
	gDefines.EffectStep step,
	gDefines.FightShow_Data data,
	int nAttTag,
	GameObject[] objAttTag,
	GameObject[] objDefTag,
	GameObject[] objAttPos,
	GameObject[] objDefPos,
	GameObject attSprite = null,
	gDefines.EffectPartAll effPartAll = null,
	gDefines.CallbackEffectArg objArg = null)
	{
		Transform trs = objAttTag[nAttTag].transform.FindChild("Card");
		GameObject attObj = null;
		if(trs != null)
		{
			attObj = trs.gameObject;
		}
		UIDepth_UJ cardData = objAttTag[nAttTag].GetComponent<UIDepth_UJ>();
		int depthValue = 0;
		if(cardData != null){
			depthValue = cardData.depth;
		}
		
		EffectManager.CastEffect(
			step.nID,
			objAttTag[nAttTag],				
			step.nMiro,
			step.fDestroyTime,
			true,
			attObj,depthValue);
		return false;	
	}
	#endregion

    #region [Effect]
    /// <summary>
    /// 組合技Effect
    /// </summary>
    /// <param name="CardDatas"></param>
    /// <param name="attSprite"></param>
    /// <param name="nAttTag"></param>
    /// <param name="combinationData"></param>
    public void UniteEffect(
        CardRow[] CardDatas,
        GameObject[] attSprite,
        int nAttTag,
        CombinationRow combinationData)
    {
        // Row n-1 lists, in order, which of the six display children are used for a group of n
        // members. For example, 3 members show children 0, 3 and 5.
        int[][] rearArray = {
            new int[] { 0 },
            new int[] { 0, 3 },
            new int[] { 0, 3, 5 },
            new int[] { 0, 3, 5, 2 },
            new int[] { 0, 3, 5, 2, 1 },
            new int[] { 0, 3, 5, 2, 1, 4 }
        };
        int i = 0;
        string[] unitGroup = null;
        int unitCount = 0;

        #region Init
        if (combinationData == null)
            return;
        // An empty groups string means there is nothing to combine, so no effect plays.
        if (combinationData.groups == string.Empty)
            return;
        _unitIconName = combinationData.icon;
        // Caches the split group list per combination id in _UniteGroups, so later calls for the
        // same id reuse the same array.
        if (!_UniteGroups.ContainsKey(combinationData.id))
        {
            unitGroup = combinationData.groups.Split(',');
            _UniteGroups[combinationData.id] = unitGroup;
        }
        else
        {
            unitGroup = _UniteGroups[combinationData.id];
        }
        if (unitGroup == null)
            return;
        unitCount = unitGroup.Length;
        // Groups with more than six members have no layout row and are ignored.
        if (unitCount > rearArray.Length)
            return;
        #endregion

        #region [顯示特效的Object Index]
        Dictionary<int, int> effectIndex_Collect = new Dictionary<int, int>();
        // Maps ordinal position to child index. Only the values are read later, through
        // ContainsValue.
        for (i = 0; i < rearArray[unitCount - 1].Length; i++) effectIndex_Collect[i] = rearArray[unitCount - 1][i];
        #endregion

        #region [找出需要組合成圖片的組]

        UISprite cardSprite = null;
        string[] cardAttrList = null;
        int cardIndex = -1;
        string trueUnit = string.Empty;

        #region [找第一個]
        // Scans the acting attacker's own groups. Each one that matches a combination group sets
        // trueUnit and adds that card's atlas material. Break leaves only the inner loop, so two
        // matching groups add two materials, and trueUnit ends as the last match.
        cardAttrList = CardDatas[nAttTag].groups.Split(',');
        for (i = 0; i < cardAttrList.Length; i++)
        {
            for (int j = 0; j < unitGroup.Length; j++)
            {
                if (cardAttrList[i] == unitGroup[j])
                {
                    trueUnit = cardAttrList[i];
                    cardSprite = attSprite[nAttTag].GetComponent<UISprite>();
                    if (cardSprite != null)
                        _unitMatCollect.Add(cardSprite.atlas.spriteMaterial);
                    break;
                }
            }
        }
        #endregion

        #region [找剩下五個]
        // For every other combination group, takes the lowest-index non-null card whose groups
        // contain it and appends its material in group order. A group with no matching card adds
        // nothing, which leaves fewer materials than shown children.
        for (i = 0; i < unitCount; i++)
        {
            cardIndex = -1;
            if (unitGroup[i] == trueUnit)
                continue;

            for (int j = 0; j < CardDatas.Length; j++)
            {
                if (CardDatas[j] == null)
                    continue;
                cardAttrList = CardDatas[j].groups.Split(',');
                for (int k = 0; k < cardAttrList.Length; k++)
                {
                    if (unitGroup[i] == cardAttrList[k])
                    {
                        cardIndex = j;
                        break;
                    }
                }
                if (cardIndex >= 0)
                    break;
            }

            if (cardIndex >= 0)
            {
                cardSprite = attSprite[cardIndex].GetComponent<UISprite>();
                if (cardSprite != null)
                    _unitMatCollect.Add(cardSprite.atlas.spriteMaterial);
            }
        }
        #endregion

        #endregion

        #region [設定Object Material]
        Material mat = null;
        int arrIndex = 0;
        // Clears the per-frame alpha and timer state before the new move starts.
        _fAlphaPerFrame = 0f;
        _fTime = 0f;
        // Materials are handed out by ascending child index, not by rearArray order. With 3
        // members, children 0, 3 and 5 get materials 0, 1 and 2.
        for (i = 0; i < 6; i++)
        {
            //非移動中物件 隱藏
            if (!effectIndex_Collect.ContainsValue(i))
            {
                _csChildsColor[i].gameObject.SetActive(false);
                _csChildsSound[i] = false;
                continue;
            }

            // A shown child with no material left logs an error and is left in its previous state,
            // but arrIndex still advances.
            if (arrIndex >= _unitMatCollect.Count)
            {
                Debug.LogError("Mat Collect Length err. MatIndex : " + arrIndex + "Mat Collect Size : " + _unitMatCollect.Count);
            }
            else
            {
                mat = _unitMatCollect[arrIndex] as Material;
                // Copies both the main texture and the _AlphaMask texture from the card's atlas
                // material into this child's own material.
                _uniteMaterial[i].mainTexture = mat.mainTexture;
                _uniteMaterial[i].SetTexture("_AlphaMask", mat.GetTexture("_AlphaMask"));
                _csChildsColor[i].InitAlpha();
                _csChildsColor[i].gameObject.SetActive(true);
                _csChildsSound[i] = true;
            }
            arrIndex++;
        }
        _UniteEff.SetActive(true);
        _PanelCenter.SetActive(true);
        // Runs ShootTarget on Main.Instance, with UniteTweenComplete as the finish handler.
        Main.Instance.StartCoroutine(_csUniteMove.ShootTarget(UniteTweenComplete));
        // Emptied so the next combination starts collecting from nothing. The textures were
        // already copied above.
        _unitMatCollect.Clear();
        #endregion

    }

    /// <summary>
    /// Tween完成呼叫介面
    /// </summary>
    /// <param name="e"></param>
    public void UniteTweenComplete(TweenEvent e)
    {
        // Expects an object[] whose item 0 is the icon GameObject and item 1 is a destroy delay,
        // parsed through ToString so any boxed number works.
        if (((object[])e.parms).Length < 2)
            return;
        GameObject iconObj = ((object[])e.parms)[0] as GameObject;
        if (iconObj == null)
            return;
        // The icon's grandparent is the root searched below for the "Tag_Center" child.
        GameObject parentRoot = iconObj.transform.parent.gameObject;
        if (parentRoot != null)
            parentRoot = parentRoot.transform.parent.gameObject;
        // A delay of zero or less leaves the icon alive. Otherwise the same delay is also used as
        // the lifetime of the name effect.
        float destroyTime = float.Parse(((object[])e.parms)[1].ToString());
        //0::組合技特效
        if (destroyTime > 0f)
            GameObject.Destroy(iconObj, destroyTime);


        //1::組合技文字聲音
        EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_UnitedSkillText);


        //播放名稱表現及特效
        if (parentRoot != null)
        {
            //1.修正名稱
            EldaTor.WndBase.AssignUISpriteAtlas(_unitIconName, "Icon", _unitNameSprite);

            //2.撥放名稱中間XX特效
            GameObject tagCenter = parentRoot.transform.FindChild("Tag_Center").gameObject;
            if (tagCenter != null)
                EffectManager.CastEffectFromTarget("_fx", "Fight_UniteName", tagCenter, _PanelCenter, destroyTime);
        }
    }
    #endregion

    #region [Infight移動]
    /// <summary>
    /// 處理移動(或傷害)
    /// </summary>
    /// <param name="data"></param>
    /// <param name="nAttTag"></param>
    /// <param name="objAttTag"></param>
    /// <param name="objDefTag"></param>
    /// <param name="objAttPos"></param>
    /// <param name="objDefPos"></param>
    /// <param name="attSprite"></param>
    public float infighterEff(
        gDefines.FightShow_Data data,
        int nAttTag,
        GameObject[] objAttTag,
        GameObject[] objDefTag,
        GameObject[] objAttPos,
        GameObject[] objDefPos,
        GameObject[] attSprite
    )
    {
        // The move target is the first flagged defender. When more than one defender is flagged,
        // attacker anchor 5 is used instead. For example, flags on slots 2 and 4 give nDefNum 2
        // and target objAttPos[5]. With no flags, EndTag is set to null.
        GameObject attObj = attSprite[nAttTag];
        GameObject defObj = null;
        MoveObjectRule moveObjRule = null;
        int nDefNum = 0;
        for (int i = 0; i < 6; i++)
        {
            if (data.bDefTag[i])
            {
                if (defObj == null)
                    defObj = objDefTag[i];
                nDefNum++;
            }
        }

        if (nDefNum > 1)
            defObj = objAttPos[5];

        if (objAttTag[nAttTag] != null)
        {
            // Hides the attacker's shadow while it moves. InfighterAlphaEff turns it back on.
            GameObject goShadow = objAttTag[nAttTag].transform.FindChild("shadow").gameObject;
            goShadow.SetActive(false);
        }
        moveObjRule = attObj.transform.GetComponent<MoveObjectRule>();
        if (moveObjRule != null)
        {
            moveObjRule.EndTag = defObj;

            moveObjRule.MoveToTarget(attObj);
        }
        if (moveObjRule == null)
            return 0f;
        // Returns the move duration so callers can wait for the move, or 0 when the sprite has no
        // MoveObjectRule.
        return moveObjRule.fDuration;
    }

    public void InfightTweenComplete(TweenEvent e)
    {
        if (((object[])e.parms).Length < 1)
            return;
        GameObject attObj = ((object[])e.parms)[0] as GameObject;
        if (attObj == null)
            return;
    }

    /// <summary>
    /// Fades the attacker sprite out by playing its TweenAlpha in reverse and waits its duration
    /// plus delay. It then resets the sprite through EffectManager.ResetObject while it is
    /// invisible, fades it back in and restores the shadow. An out-of-range nAttTag ends the
    /// coroutine at once.
    /// </summary>
    IEnumerator InfighterAlphaEff(int nAttTag, GameObject[] attSprite, GameObject[] objAttTag)
    {
        TweenAlpha csCardAlphaTween = null;
        GameObject shadow = null;
        if (nAttTag < 0 || nAttTag >= attSprite.Length)
            yield break;

        if (objAttTag != null)
        {
            shadow = objAttTag[nAttTag].transform.FindChild("shadow").gameObject;
        }
        csCardAlphaTween = attSprite[nAttTag].transform.GetComponent<TweenAlpha>();
        if (csCardAlphaTween)
        {
            csCardAlphaTween.Play(false);
            yield return new WaitForSeconds(csCardAlphaTween.duration + csCardAlphaTween.delay);
        }


        EffectManager.ResetObject(attSprite[nAttTag], true, false, false);

        if (csCardAlphaTween)
        {
            csCardAlphaTween.Play(true);
        }

        if (shadow != null)
        {
            shadow.SetActive(true);
        }
    }
    #endregion

    #region [HitFlash]
    /// <summary>
    /// 處理被攻擊動畫
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="data"></param>
    /// <param name="defSprite"></param>
    /// <param name="nSkillId"></param>
    /// <returns></returns>
    IEnumerator HitEffect(gDefines.EffectPartAll effect, gDefines.FightShow_Data data, GameObject[] defSprite, int nSkillId)
    {
        // Skill ids 5 and 6 play no hit reaction at all.
        if (nSkillId == 5 || nSkillId == 6)
        {
            yield break;
        }
        Animation animate = null;
        List<Animation> animatList = new List<Animation>();
        GameObject[] sufferers; 
        // 被擊者的圖示
        if (1 - (int)data.align == 0)
			sufferers= _IconHurt_Challenge;
		else 
			sufferers = _IconHurt_Defend;
        
        for (int nTag = 0; nTag < 6; nTag++)
        {
            if (data.bDefTag[nTag])
            {
                // The hurt icon is shown even when the card's parent has no Animation, and it is
                // hidden again at the end with the rest.
                sufferers[nTag].SetActive(true);
                animate = defSprite[nTag].transform.parent.GetComponent<Animation>();
                if(animate == null)
                    continue;
                animatList.Add(animate);
                animate.Play(ANIMATION_HITSHAKE);
            }
        }
        int nLength = animatList.Count;

        if (nLength > 0)
        {
            // Waits for the first card's shake clip only, so all shake clips are assumed to share
            // that length.
            float waitTime = animatList[0].GetClip(ANIMATION_HITSHAKE).length;
            yield return new WaitForSeconds(waitTime);
        }
        int nIdle = 0;
        while (nIdle < nLength)
        {
            animatList[nIdle].Play(ANIMATION_IDLE);
            nIdle++;
        }
        // Holds the hurt icons for 0.3 s after the cards return to idle.
        yield return new WaitForSeconds(0.3f);
        for (int nTag = 0; nTag < 6; nTag++)
        {
            if (data.bDefTag[nTag])
            {
                sufferers[nTag].SetActive(false);
            }
        }

    }
    #endregion

    #region HP Change

    public IEnumerator HpChangeEff(
        int nTag,
        gDefines.FightAlign align,
        gDefines.FightCard cardData,
        GameObject defTag,
        UISlider HpSlider,
        bool isCritical = false,
        int HitHpEffTimes = 1,
        float HitHpEffTimeSpace = 0f
    )
    {
        int nCurrentHp = cardData.nCurrentHp;
        int nHp = cardData.nHp;
        int nHurt = cardData.nHurt;
        if(nHp <= 0)
            yield return null;
        // The slider shows current HP over max HP, clamped to 0 to 1. For example, 30/120 gives
        // 0.25, and −10/120 clamps to 0.
        float fValue = (float)nCurrentHp / (float)nHp;
        if (fValue < 0)
            fValue = 0;
        if (fValue > 1)
            fValue = 1;
        HpSlider.value = fValue;

        int times = 1;
        // Shows the hurt value HitHpEffTimes times, with a wait after each hit, including the
        // last. A count below 1 shows nothing.
        while (times <= HitHpEffTimes)
        {
            this.HitHpEff(nHurt, defTag, isCritical);

            yield return new WaitForSeconds(HitHpEffTimeSpace);

            ++times;
        }

        // Death needs both current HP at or below 0 and an empty slider. It fades the card and
        // hides its shadow.
        if (nCurrentHp <= 0 &&
            HpSlider.value <= 0)
        {
            Main.Instance.StartCoroutine(CardFadeAnimation(defTag, false));
            GameObject shadow = defTag.transform.Find("shadow").gameObject;
            shadow.SetActive(false);
            // A Defender-aligned attack marks the challenger-side icon and tomb at nTag. A
            // Challenger-aligned attack marks the defender side.
            if (align == gDefines.FightAlign.Defender)
            {
                _IconDead_Challenge[nTag].SetActive(true);
                EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_PlayerDead);
                Main.Instance.StartCoroutine(TombFadeAnimation(_TombObj_Challenge[nTag], true));
                
            }
            else if (align == gDefines.FightAlign.Challenger)
            {
                _IconDead_Defend[nTag].SetActive(true);
                EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_EnemyDead);
                Main.Instance.StartCoroutine(TombFadeAnimation(_TombObj_Defend[nTag], true));
            }

            // Rewards fly only when the wave reward list is non-empty and align is not Defender.
            if (_FightWaveRewardData.Count <= 0 || align == gDefines.FightAlign.Defender)
                yield break;

            if (_FightWaveRewardData[nTag] != null)
            {
                gDefines.FightWaveRewards data = null;
                data = _FightWaveRewardData[nTag] as gDefines.FightWaveRewards;

                GameObject topPos = GameObject.Find("2dGUI_Anchor-Top");
                GameObject topRightPos = GameObject.Find("2dGUI_Anchor-TopRight");
                // Gold flies from the dead card to the top-right anchor, then the counter is
                // updated after 1 s, followed by a 0.5 s pause. Because this sets bGetReward, a
                // drop with both gold and cards shows only the gold here.
                if (data.gold != 0 && data.bGetReward == false)
                {
                    EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_BecomeCoin);
                    data.bGetReward = true;
                    EffectManager.CastEffectToTarget(
                        1,
                        defTag,
                        topRightPos,
                        1f,
                        false);
                    yield return new WaitForSeconds(1f);
                    iTopPanelGoldNum += data.gold;
                    _goldLabel.text = iTopPanelGoldNum.ToString();
                    yield return new WaitForSeconds(0.5f);
                }

                if (data.card != 0 && data.bGetReward == false)
                {
                    EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_BecomeCard);
                    data.bGetReward = true;
                    // One flight per card, each taking 1.5 s and adding 1 to the counter. For
                    // example, 3 cards take 4.5 s.
                    for (int i = 0; i < data.card; i++)
                    {
                        EffectManager.CastEffectToTarget(
                            2,
                            defTag,
                            topPos,
                            1f,
                            false);
                        yield return new WaitForSeconds(1f);
                        iTopPanelCardNum += 1;
                        _cardLabel.text = iTopPanelCardNum.ToString();
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
        }
    }
    #endregion
}
