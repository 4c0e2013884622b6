/*
 * Resolves and displays the effects of one fight action for FightManager, and builds the
 * settlement screens shown after a fight. FightManagerRuleDefine fills two 256-entry handler
 * tables indexed by rule id. Each handler in _Rule computes a signed nHurt per targeted slot and
 * applies it through AddHP. The handler at the same index in _RuleEnd reads those nHurt values
 * back off the cards and starts HpChangeEff and fade coroutines to show them. The other helpers
 * move panels, fade card and tomb sprites, play idle animations and float damage numbers, and
 * FindAndSetupSettlementObj caches the settlement UI objects that the read-only properties expose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using FightShow_Data = gDefines.FightShow_Data;
using FightCard = gDefines.FightCard;
using FightRuleHandler = gDefines.FightRuleHandler;
using FightAct = gDefines.FightAct;
using FightAlign = gDefines.FightAlign;
using FightPositionType = gDefines.FightPositionType;

public partial class FightManager
{
	/// <summary>
	/// Shows nHp as a bouncing number over defTag, one sprite per digit across the six children
	/// HPNum1..HPNum6. Negative values use "red_num" sprites without the minus sign, and other
	/// values use "blue_num". It returns silently if the effect or its Animation cannot be found.
	/// </summary>
	public void HitHpEff(int nHp, GameObject defTag, bool isCritical)
	{
		string strHpNumber = nHp.ToString();
		GameObject objHpNumber = null;
		GameObject objCritical = null;
		// This is defTag's world position, but it is later used to set the effect's localPosition.
		Vector3 localPosition = defTag.transform.position;
		GameObject hitHpEff = EffectManager.CastEffectByName("fx", "BloodNumberBounceExampleObject", defTag);
		if (hitHpEff == null)
		{
			return;
		}
		objHpNumber = hitHpEff.transform.Find("AnimationRoot").gameObject;
		Animation hpAnimation = objHpNumber.GetComponent<Animation>();
		if (hpAnimation == null)
		{
			return;
		}
		objCritical = objHpNumber.transform.Find("CriticalHit").gameObject;
		Animation criticalAnimation = objCritical.GetComponent<Animation>();
		UISprite[] hpSprite = new UISprite[6];
		Transform[] hpSpriteTransform = new Transform[6];
		for (int j = 0; j < 6; j++)
		{
			objHpNumber = hpAnimation.transform.Find("HPNum" + (j + 1)).gameObject;
			hpSpriteTransform[j] = objHpNumber.transform;
			hpSprite[j] = objHpNumber.GetComponent<UISprite>();
		}
		int startingIndex = 0;
		int digitCount = 0;
		string hpSprite1 = "blue_num";
		if (nHp < 0)
		{
			startingIndex = 1;
			hpSprite1 = "red_num";
		}
		// Starting at index 1 skips the '-' character. Digits beyond the sixth are dropped. Only
		// the sprites that get a digit are activated here.
		for (int i = startingIndex; i < strHpNumber.Length; i++)
		{
			if (digitCount >= 6)
			{
				break;
			}
			hpSprite[digitCount].spriteName = hpSprite1 + strHpNumber.Substring(i, 1);
			hpSprite[digitCount].transform.gameObject.SetActive(true);
			digitCount++;
		}
		// The number is shifted by 20 for each unused digit slot. For example, nHp = -250 fills 3
		// sprites, so offsetX = 60, which becomes -60 when the base y is above zero.
		float offsetX = (6 - digitCount) * 20;
		if (localPosition.y > 0f)
		{
			offsetX = -1f * offsetX;
		}
		hitHpEff.transform.localScale = new Vector3(1.7f, 1.7f);
		hitHpEff.transform.localPosition = new Vector3(localPosition.x + offsetX, localPosition.y - 30f);
		hitHpEff.SetActive(true);
		hpAnimation.Play();
		objCritical.SetActive(isCritical);
		if (isCritical)
		{
			// HPNum{digitCount} is the last sprite filled, so the critical badge is placed
			// relative to the end of the number. digitCount is at least 1 because any int's string
			// has a digit.
			UISprite lastSprite = hpAnimation.transform.Find("HPNum" + digitCount).GetComponent<UISprite>();
			objCritical.transform.localPosition = lastSprite.transform.localPosition - new Vector3(lastSprite.width / 2f * (digitCount - 1), 0f, 0f);
			// The badge grows with the number's length. For example, 3 digits give a scale of 1 +
			// 3 * 0.2 = 1.6.
			objCritical.transform.localScale = new Vector3(1f + digitCount * 0.2f, 1f + digitCount * 0.2f, 1f);
			criticalAnimation.Play();
		}
	}

	/// <summary>
	/// Coroutine that slides the challenger panel and then, 0.1s later, the defender panel to
	/// anchor index 1 over 0.3s each. It does nothing unless both panels exist.
	/// </summary>
	public IEnumerator StartEffect()
	{
		if (_PanelChallenge_Target == null || _PanelDefend_Target == null)
		{
			yield break;
		}
		yield return new WaitForSeconds(0.3f);
		EffectManager.MoveObjToTarget(_PanelChallenge_Target, _AnchorPos_Challenge[1], 0.3f);
		yield return new WaitForSeconds(0.1f);
		EffectManager.MoveObjToTarget(_PanelDefend_Target, _AnchorPos_Defend[1], 0.3f);
		yield break;
	}

	/// <summary>
	/// Reverse of StartEffect: moves both panels back to anchor index 0 with the same timing.
	/// </summary>
	public IEnumerator EndEffect()
	{
		if (_PanelChallenge_Target == null || _PanelDefend_Target == null)
		{
			yield break;
		}
		yield return new WaitForSeconds(0.3f);
		EffectManager.MoveObjToTarget(_PanelChallenge_Target, _AnchorPos_Challenge[0], 0.3f);
		yield return new WaitForSeconds(0.1f);
		EffectManager.MoveObjToTarget(_PanelDefend_Target, _AnchorPos_Defend[0], 0.3f);
		yield break;
	}

	/// <summary>
	/// Moves one panel to the anchor whose index is the integer value of fightPositionType.
	/// Pos_Anchor_To shows the object first, and Pos_Original hides it. Any other type ends the
	/// coroutine before anything changes.
	/// </summary>
	public IEnumerator StartEffectBySelect(GameObject targetObj, FightPositionType fightPositionType = FightPositionType.Pos_Anchor_To)
	{
		if (this._PanelChallenge_Target == null)
		{
			yield break;
		}
		if (fightPositionType != FightPositionType.Pos_Anchor_To && fightPositionType != FightPositionType.Pos_Original)
		{
			yield break;
		}
		if (fightPositionType == FightPositionType.Pos_Anchor_To)
		{
			targetObj.SetActive(true);
		}
		else if (fightPositionType == FightPositionType.Pos_Original)
		{
			targetObj.SetActive(false);
		}
		yield return new WaitForSeconds(0.3f);
		// An object that is neither panel has already been shown or hidden above, but it is not
		// moved.
		if (targetObj == this._PanelChallenge_Target)
		{
			EffectManager.MoveObjToTarget(targetObj, this._AnchorPos_Challenge[(int)fightPositionType], 0.3f);
		}
		else
		{
			if (!(targetObj == this._PanelDefend_Target))
			{
				yield break;
			}
			EffectManager.MoveObjToTarget(targetObj, this._AnchorPos_Defend[(int)fightPositionType], 0.3f);
		}
		yield break;
	}

	/// <summary>
	/// Fades the "Animation/Card" child of cardObj in when fadeState is true, or plays the tween in
	/// reverse when it is false. It waits the tween's duration and hides the card only after a
	/// fade-out, so the fade stays visible.
	/// </summary>
	public IEnumerator CardFadeAnimation(GameObject cardObj, bool fadeState)
	{
		if (cardObj == null)
		{
			yield break;
		}
		GameObject animation = cardObj.transform.Find("Animation").gameObject;
		GameObject card = animation.transform.Find("Card").gameObject;
		card.SetActive(true);
		TweenAlpha tweenAlpha = card.GetComponent<TweenAlpha>();
		tweenAlpha.Play(fadeState);
		yield return new WaitForSeconds(tweenAlpha.duration);
		if (!fadeState)
		{
			card.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Same pattern as CardFadeAnimation, applied to a tomb sprite. If the sprite has no atlas yet,
	/// the atlas for strTombSpriteName is assigned before the tween plays.
	/// </summary>
	public IEnumerator TombFadeAnimation(GameObject tombObj, bool fadeState)
	{
		if (tombObj == null)
		{
			yield break;
		}
		tombObj.SetActive(true);
		UISprite dieSprite = tombObj.transform.GetComponent<UISprite>();
		if (dieSprite.atlas == null)
		{
			WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(strTombSpriteName), "Card", dieSprite, true);
		}
		TweenAlpha dieTweenAlpha = tombObj.transform.GetComponent<TweenAlpha>();
		dieTweenAlpha.Play(fadeState);
		yield return new WaitForSeconds(dieTweenAlpha.duration);
		if (!fadeState)
		{
			tombObj.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Plays the same clip on challenger slots 0 to 5, so _Animate_Challenge needs six entries.
	/// </summary>
	public void PlayIdleAll_Challenge(string strAnimation)
	{
		for (int index = 0; index < 6; index++)
		{
			this.PlayIdle_Challenge(index, strAnimation);
		}
	}

	public void PlayIdle_Challenge(int nIndex, string strAnimation)
	{
		this._Animate_Challenge[nIndex].Play(strAnimation);
	}

	/// <summary>
	/// Plays the same clip on defender slots 0 to 5, so _Animate_Defend needs six entries.
	/// </summary>
	public void PlayIdleAll_Defend(string strAnimation)
	{
		for (int index = 0; index < 6; index++)
		{
			this.PlayIdle_Defend(index, strAnimation);
		}
	}

	public void PlayIdle_Defend(int nIndex, string strAnimation)
	{
		this._Animate_Defend[nIndex].Play(strAnimation);
	}

	/// <summary>
	/// Returns the raw, unsigned amount before any bonus, critical or resistance step, chosen by
	/// the skill's formulaId. The float result is cast to int, which truncates toward zero. An
	/// unknown formula id logs an error and returns 0.
	/// </summary>
	public int CalculateHurt(FightShow_Data data, SkillRow skillData, FightCard attData, FightCard defData = null)
	{
		int hurt = 0;
		int skillLevel = this.GetSkillLevel(data, attData);
		switch (skillData.formulaId)
		{
		case 1:
			// Example: nAtt 100, param1 20, param2 10, skill level 2, param3 5, param4 100, param5
			// 0 gives (100 + 20) * (1 + 0.1 + 2 * 0.05) * 1.0 + 0 = 144.
			hurt = (int)((attData.nAtt + skillData.param1) * (1f + skillData.param2 / 100f + (float)skillLevel * (skillData.param3 / 100f)) * (skillData.param4 / 100f) + skillData.param5);
			break;
		// Formulas 2, 3 and 4 all scale nAtt by param1.
		case 2:
			hurt = (int)(skillData.param1 * attData.nAtt);
			break;
		case 3:
			hurt = (int)(skillData.param1 * attData.nAtt);
			break;
		case 4:
			hurt = (int)(skillData.param1 * attData.nAtt);
			break;
		default:
			UnityEngine.Debug.LogError("formula id not found " + skillData.formulaId);
			break;
		}
		return hurt;
	}

	/// <summary>
	/// Picks the attacker's skill level from the action type. Normal and special skills read the
	/// card's two level fields, and a unite skill is fixed at level 1. Any other action logs an
	/// error and falls back to 1.
	/// </summary>
	private int GetSkillLevel(FightShow_Data data, FightCard attData)
	{
		int result = 1;
		switch (data.act)
		{
		case FightAct.NormalSkill:
			result = attData.nSkill_LV_1;
			break;
		case FightAct.SpecialSkill:
			result = attData.nSkill_LV_2;
			break;
		case FightAct.UniteSkill:
			result = 1;
			break;
		default:
			UnityEngine.Debug.LogError("Error: 沒有這個動作類型可選的技能等級");
			break;
		}
		return result;
	}

	/// <summary>
	/// Must run before any rule is dispatched through _Rule or _RuleEnd. Every unmapped id gets a
	/// no-op handler, so an id in 0..255 never hits a null delegate. Ids 1 to 6 are paired by
	/// index: the _Rule handler sets nHurt, and the _RuleEnd handler at the same index displays it.
	/// </summary>
	public void FightManagerRuleDefine()
	{
		this._Rule = new FightRuleHandler[256];
		for (int i = 0; i < 256; i++)
		{
			this._Rule[i] = new FightRuleHandler(this.InitFightRule);
		}
		this._Rule[1] = new FightRuleHandler(this.AttributeAttackRule);
		this._Rule[2] = new FightRuleHandler(this.DoubleHitRule);
		this._Rule[3] = new FightRuleHandler(this.ReduceResistanceAttackRule);
		this._Rule[4] = new FightRuleHandler(this.VampirismRule);
		this._Rule[5] = new FightRuleHandler(this.HealingRule);
		this._Rule[6] = new FightRuleHandler(this.ResurrectionRule);
		this._RuleEnd = new FightRuleHandler[256];
		for (int j = 0; j < 256; j++)
		{
			this._RuleEnd[j] = new FightRuleHandler(this.InitFightRuleEnd);
		}
		this._RuleEnd[1] = new FightRuleHandler(this.AttributeAttackRuleEnd);
		this._RuleEnd[2] = new FightRuleHandler(this.DoubleHitRuleEnd);
		this._RuleEnd[3] = new FightRuleHandler(this.ReduceResistanceAttackRuleEnd);
		this._RuleEnd[4] = new FightRuleHandler(this.VampirismRuleEnd);
		this._RuleEnd[5] = new FightRuleHandler(this.HealingRuleEnd);
		this._RuleEnd[6] = new FightRuleHandler(this.ResurrectionRuleEnd);
	}

	/// <summary>
	/// Default for unmapped rule ids: changes nothing and returns false.
	/// </summary>
	public bool InitFightRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		return false;
	}

	/// <summary>
	/// For each targeted slot, the amount goes through these steps: base formula, subzone bonus,
	/// critical x1.5, then the target's resistance for the skill's attribute. The result is then
	/// negated so damage is stored as a negative nHurt and applied with AddHP. Example: 144, then
	/// +20% bonus = 172, then critical = 258, then resistance 25 = 193, stored as -193.
	/// </summary>
	public bool AttributeAttackRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				int attack = 0;
				int bonusAttack = 0;
				defData[i].nHurt = this.CalculateHurt(data, skillData, attData, null);
				attack = defData[i].nHurt;
				defData[i].nHurt = this.CalculateHurtWithAdditionalEffect(defData[i].nHurt, skillData.abilityId);
				bonusAttack = defData[i].nHurt;
				if (data.bCritical[i])
				{
					defData[i].nHurt = this.CalculateHurtWithCritical(defData[i].nHurt);
				}
				// nAttribute is indexed by abilityId - 1, so abilityId must be at least 1 and
				// within the card's attribute array.
				defData[i].nHurt = this.CalculateHurtWithResistance(defData[i].nHurt, defData[i].nAttribute[skillData.abilityId - 1]);
				defData[i].nHurt *= -1;
				// A hit that rounds to zero, or a value flipped by negative resistance math, still
				// deals at least 1 damage.
				if (defData[i].nHurt >= 0)
				{
					defData[i].nHurt = -1;
				}
				this.AddHP(defData[i]);
			}
		}
		return false;
	}

	/// <summary>
	/// Same pipeline as AttributeAttackRule, but the final amount is doubled and the minimum is 2.
	/// DoubleHitRuleEnd halves nHurt again before display, so this stored value must stay exactly
	/// twice the per-hit amount.
	/// </summary>
	public bool DoubleHitRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				int attack = 0;
				int bonusAttack = 0;
				defData[i].nHurt = this.CalculateHurt(data, skillData, attData, null);
				attack = defData[i].nHurt;
				defData[i].nHurt = this.CalculateHurtWithAdditionalEffect(defData[i].nHurt, skillData.abilityId);
				bonusAttack = defData[i].nHurt;
				if (data.bCritical[i])
				{
					defData[i].nHurt = this.CalculateHurtWithCritical(defData[i].nHurt);
				}
				defData[i].nHurt = this.CalculateHurtWithResistance(defData[i].nHurt, defData[i].nAttribute[skillData.abilityId - 1]);
				defData[i].nHurt *= 2;
				defData[i].nHurt *= -1;
				if (defData[i].nHurt >= 0)
				{
					defData[i].nHurt = -2;
				}
				this.AddHP(defData[i]);
			}
		}
		return false;
	}

	/// <summary>
	/// Deals attribute damage like AttributeAttackRule. It then lowers the target's resistance for
	/// the skill's attribute by baseSkillParam, stored as a negative nResistanceHurt and applied
	/// through AddResistance.
	/// </summary>
	public bool ReduceResistanceAttackRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				int attack = 0;
				int bonusAttack = 0;
				defData[i].nHurt = this.CalculateHurt(data, skillData, attData, null);
				attack = defData[i].nHurt;
				defData[i].nHurt = this.CalculateHurtWithAdditionalEffect(defData[i].nHurt, skillData.abilityId);
				bonusAttack = defData[i].nHurt;
				if (data.bCritical[i])
				{
					defData[i].nHurt = this.CalculateHurtWithCritical(defData[i].nHurt);
				}
				defData[i].nHurt = this.CalculateHurtWithResistance(defData[i].nHurt, defData[i].nAttribute[skillData.abilityId - 1]);
				defData[i].nHurt *= -1;
				if (defData[i].nHurt >= 0)
				{
					defData[i].nHurt = -1;
				}
				this.AddHP(defData[i]);
				defData[i].nResistanceHurt = skillData.baseSkillParam;
				defData[i].nResistanceHurt *= -1;
				this.AddResistance(skillData.abilityId, defData[i]);
			}
		}
		return false;
	}

	/// <summary>
	/// Deals attribute damage, then heals the attacker by half the damage dealt to each target,
	/// using integer division. For example, -193 gives the attacker +96.
	/// </summary>
	public bool VampirismRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				int attack = 0;
				int bonusAttack = 0;
				defData[i].nHurt = this.CalculateHurt(data, skillData, attData, null);
				attack = defData[i].nHurt;
				defData[i].nHurt = this.CalculateHurtWithAdditionalEffect(defData[i].nHurt, skillData.abilityId);
				bonusAttack = defData[i].nHurt;
				if (data.bCritical[i])
				{
					defData[i].nHurt = this.CalculateHurtWithCritical(defData[i].nHurt);
				}
				defData[i].nHurt = this.CalculateHurtWithResistance(defData[i].nHurt, defData[i].nAttribute[skillData.abilityId - 1]);
				defData[i].nHurt *= -1;
				if (defData[i].nHurt >= 0)
				{
					defData[i].nHurt = -1;
				}
				this.AddHP(defData[i]);
				// attData.nHurt is overwritten for each target, so AddHP applies every share, but
				// only the last target's share remains for VampirismRuleEnd to show.
				attData.nHurt = defData[i].nHurt * -1 / 2;
				this.AddHP(attData);
			}
		}
		return false;
	}

	/// <summary>
	/// Runs the same pipeline as damage, but keeps the result positive so AddHP raises HP.
	/// Resistance and the subzone bonus scale healing too, and the heal is at least 1.
	/// </summary>
	public bool HealingRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				int attack = 0;
				int bonusAttack = 0;
				defData[i].nHurt = this.CalculateHurt(data, skillData, attData, null);
				attack = defData[i].nHurt;
				defData[i].nHurt = this.CalculateHurtWithAdditionalEffect(defData[i].nHurt, skillData.abilityId);
				bonusAttack = defData[i].nHurt;
				if (data.bCritical[i])
				{
					defData[i].nHurt = this.CalculateHurtWithCritical(defData[i].nHurt);
				}
				defData[i].nHurt = this.CalculateHurtWithResistance(defData[i].nHurt, defData[i].nAttribute[skillData.abilityId - 1]);
				defData[i].nHurt *= 1;
				if (defData[i].nHurt <= 0)
				{
					defData[i].nHurt = 1;
				}
				this.AddHP(defData[i]);
			}
		}
		return false;
	}

	/// <summary>
	/// Computes a positive HP amount the same way as HealingRule, with a minimum of 1. The visual
	/// revival of the card is handled by ResurrectionRuleEnd.
	/// </summary>
	public bool ResurrectionRule(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				int attack = 0;
				int bonusAttack = 0;
				defData[i].nHurt = this.CalculateHurt(data, skillData, attData, null);
				attack = defData[i].nHurt;
				defData[i].nHurt = this.CalculateHurtWithAdditionalEffect(defData[i].nHurt, skillData.abilityId);
				bonusAttack = defData[i].nHurt;
				if (data.bCritical[i])
				{
					defData[i].nHurt = this.CalculateHurtWithCritical(defData[i].nHurt);
				}
				defData[i].nHurt = this.CalculateHurtWithResistance(defData[i].nHurt, defData[i].nAttribute[skillData.abilityId - 1]);
				defData[i].nHurt = defData[i].nHurt * 1;
				if (defData[i].nHurt <= 0)
				{
					defData[i].nHurt = 1;
				}
				this.AddHP(defData[i]);
			}
		}
		return false;
	}

	/// <summary>
	/// Applies the bonus for the current subzone, read from the design table as
	/// "attribute,percent". It only applies when the attribute equals skillAttribute and the
	/// percent lies in -100..100. Otherwise attack is returned unchanged. For example, "3,20" with
	/// skillAttribute 3 turns 144 into 144 * 120 / 100 = 172.
	/// </summary>
	private int CalculateHurtWithAdditionalEffect(int attack, int skillAttribute)
	{
		int result = 0;
		bool hasBonus = true;
		string[] bonusParams = null;
		int bonusAttribute = 0;
		int bonusPercent = 0;
		string subZoneBonusEffect = DesignTableMgr.Instance.GetSubZoneBonusEffect(GlobalData.instance.enterSubzoneType, (uint)GlobalData.instance.enterSubzoneID);
		if (string.IsNullOrEmpty(subZoneBonusEffect))
		{
			hasBonus = false;
		}
		if (hasBonus)
		{
			bonusParams = subZoneBonusEffect.Split(new char[]
			{
				','
			});
			// A non-numeric field makes Convert.ToInt32 throw, and a string without a comma leaves
			// bonusParams[1] out of range.
			bonusAttribute = Convert.ToInt32(bonusParams[0]);
			bonusPercent = Convert.ToInt32(bonusParams[1]);
			if (skillAttribute != bonusAttribute)
			{
				hasBonus = false;
			}
		}
		if (hasBonus)
		{
			bonusAttribute = Convert.ToInt32(bonusParams[0]);
			if (bonusPercent < -100 || bonusPercent > 100)
			{
				hasBonus = false;
			}
		}
		if (hasBonus)
		{
			result = attack * (100 + bonusPercent) / 100;
		}
		else
		{
			result = attack;
		}
		return result;
	}

	/// <summary>
	/// Multiplies by 1.5 and truncates. For example, 172 becomes 258, and 7 becomes 10.
	/// </summary>
	private int CalculateHurtWithCritical(int attack)
	{
		int result = 0;
		result = (int)((float)attack * 1.5f);
		return result;
	}

	/// <summary>
	/// Scales by (100 - resistance) percent with integer division. Resistance 100 gives 0, and -400
	/// gives five times the amount. Values outside -400..100 are ignored, leaving attack unchanged.
	/// Example: 258 with resistance 25 gives 258 * 75 / 100 = 193.
	/// </summary>
	private int CalculateHurtWithResistance(int attack, int resistance)
	{
		int result = 0;
		bool isValid = true;
		if (resistance < -400 || resistance > 100)
		{
			isValid = false;
		}
		if (isValid)
		{
			result = attack * (100 - resistance) / 100;
		}
		else
		{
			result = attack;
		}
		return result;
	}

	/// <summary>
	/// Default for unmapped ids in _RuleEnd: shows nothing and returns false.
	/// </summary>
	public bool InitFightRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		return false;
	}

	/// <summary>
	/// Starts an HpChangeEff coroutine on Main.Instance for each targeted slot, using the nHurt
	/// left by AttributeAttackRule. defHpSlider defaults to null but is indexed for every targeted
	/// slot, so callers must supply it.
	/// </summary>
	public bool AttributeAttackRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				bool critical = data.bCritical[i];
				Main.Instance.StartCoroutine(this.HpChangeEff(i, data.align, defData[i], objDefTag[i], defHpSlider[i], critical, 1, 0f));
			}
		}
		return false;
	}

	public bool DoubleHitRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				bool critical = data.bCritical[i];
				// Undoes the doubling done in DoubleHitRule. HpChangeEff then gets 2 and 0.5f
				// where the other rules pass 1 and 0f.
				defData[i].nHurt /= 2;
				Main.Instance.StartCoroutine(Main.Instance.fightMgr.HpChangeEff(i, data.align, defData[i], objDefTag[i], defHpSlider[i], critical, 2, 0.5f));
			}
		}
		return false;
	}

	public bool ReduceResistanceAttackRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				bool critical = data.bCritical[i];
				Main.Instance.StartCoroutine(this.HpChangeEff(i, data.align, defData[i], objDefTag[i], defHpSlider[i], critical, 1, 0f));
			}
		}
		return false;
	}

	public bool VampirismRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				bool critical = data.bCritical[i];
				Main.Instance.StartCoroutine(this.HpChangeEff(i, data.align, defData[i], objDefTag[i], defHpSlider[i], critical, 1, 0f));
			}
		}
		// Also shows the attacker's change at slot data.AttTag, never as critical. This needs
		// attHpSlider and objAttTag to cover that slot.
		Main.Instance.StartCoroutine(this.HpChangeEff((int)data.AttTag, data.align, attData, objAttTag[(int)data.AttTag], attHpSlider[(int)data.AttTag], false, 1, 0f));
		return false;
	}

	public bool HealingRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				bool critical = data.bCritical[i];
				// The number is anchored on objAttTag[i], while the card data and slider come from
				// the defender arrays.
				Main.Instance.StartCoroutine(this.HpChangeEff(i, data.align, defData[i], objAttTag[i], defHpSlider[i], critical, 1, 0f));
			}
		}
		return false;
	}

	/// <summary>
	/// For each targeted slot, fades out the tomb sprite and fades the card at objAttTag[i] back
	/// in. It also shows the card's shadow, sets attHpSlider[i] from the card's HP, and hides the
	/// challenger dead icon for that slot.
	/// </summary>
	public bool ResurrectionRuleEnd(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag, FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null)
	{
		for (int i = 0; i < 6; i++)
		{
			if (data.bDefTag[i])
			{
				// Challenger tombs are always faded. Defender tombs are faded only when _bFlagPVP
				// is set.
				if (data.align == FightAlign.Challenger)
				{
					Main.Instance.StartCoroutine(this.TombFadeAnimation(this._TombObj_Challenge[i], false));
				}
				else if (data.align == FightAlign.Defender && this._bFlagPVP)
				{
					Main.Instance.StartCoroutine(this.TombFadeAnimation(this._TombObj_Defend[i], false));
				}
				Main.Instance.StartCoroutine(this.CardFadeAnimation(objAttTag[i], true));
				GameObject shadow = objAttTag[i].transform.Find("shadow").gameObject;
				shadow.SetActive(true);
				// Example: 30 of 120 HP gives 0.25. The clamps keep the slider within 0..1. With
				// nHp 0, a positive current HP gives infinity, which clamps to 1.
				float hpRate = (float)defData[i].nCurrentHp / (float)defData[i].nHp;
				if (hpRate < 0f)
				{
					hpRate = 0f;
				}
				if (hpRate > 1f)
				{
					hpRate = 1f;
				}
				attHpSlider[i].value = hpRate;
				this._IconDead_Challenge[i].SetActive(false);
			}
		}
		return false;
	}

	/// <summary>
	/// Read-only access to the settlement helpers that FindAndSetupSettlementObj creates. These
	/// properties return whatever the fields hold before that method has run.
	/// </summary>
	public FightManager.VictorySettlement victorySettlement
	{
		get
		{
			return this._victorySettlement;
		}
	}

	public FightManager.DefeatSettlement defeatSettlement
	{
		get
		{
			return this._defeatSettlement;
		}
	}

	public FightManager.LevelUpPersonalInfo levelUpPersonalInfo
	{
		get
		{
			return this._levelUpPersonalInfo;
		}
	}

	public FightManager.FightFriendInfo fightFriendInfo
	{
		get
		{
			return this._fightFriendInfo;
		}
	}

	public FightManager.GetCardInfo getCardInfo
	{
		get
		{
			return this._getCardInfo;
		}
	}

	public FightManager.DefeatAskBoard defeatAskBoard
	{
		get
		{
			return this._defeatAskBoard;
		}
	}

	public FightManager.BattleEventSettlement battleEventSettlement
	{
		get
		{
			return this._battleEventSettlement;
		}
	}

	public FightManager.Rank rankInfo
	{
		get
		{
			return this._rankInfo;
		}
	}

	public FightSettlementParam fightSettlementParam
	{
		get
		{
			return this._fightSettlementParam;
		}
	}

	public SettlementDisplay settlementDisplay
	{
		get
		{
			return this._settlementDisplay;
		}
	}

	public ShopMoveObjectRule csBattleEventBgEff
	{
		get
		{
			return this._csBattleEventBgEff;
		}
	}

	public BattleEventMoveRule csBattleEventTextEff
	{
		get
		{
			return this._csBattleEventTextEff;
		}
	}

	public ShowObjectRule csBattleEventWarningTextEff
	{
		get
		{
			return this._csBattleEventWarningTextEff;
		}
	}

	/// <summary>
	/// Caches every settlement object under centerPanel by fixed child names and wraps the subtrees
	/// in helper objects. It then hides the title, background and level-up parts and fills in
	/// default texts. A missing child makes .gameObject throw, so the panel hierarchy must match
	/// these names.
	/// </summary>
	public void FindAndSetupSettlementObj(GameObject centerPanel)
	{
		this._fightSettlementParam = centerPanel.gameObject.GetComponent<FightSettlementParam>();
		this._settlementPanel = centerPanel.transform.FindChild("FightSettlement").gameObject;
		this._victory = this._settlementPanel.transform.FindChild("Victory").gameObject;
		this._defeat = this._settlementPanel.transform.FindChild("Defeat").gameObject;
		this._title = this._settlementPanel.transform.FindChild("Title").gameObject;
		this._background = this._settlementPanel.transform.FindChild("Background").gameObject;
		this._signboard = this._settlementPanel.transform.FindChild("Signboard").gameObject;
		this._levelup = this._settlementPanel.transform.FindChild("LevelUp").gameObject;
		this._battleEvent = this._settlementPanel.transform.FindChild("BattleEvent").gameObject;
		this._ranking = this._settlementPanel.transform.FindChild("Rank").gameObject;
		this._vectory_FightFriendInfo = this._victory.transform.FindChild("FightFriendInfo").gameObject;
		this._vectory_GetCardInfo = this._victory.transform.FindChild("GetCardInfo").gameObject;
		this._vectory_LevelUpPersonalInfo = this._victory.transform.FindChild("LevelUpPersonalInfo").gameObject;
		this._vectory_SettlementInfo = this._victory.transform.FindChild("SettlementInfo").gameObject;
		this._defeat_AskBoard = this._defeat.transform.FindChild("AskBoard").gameObject;
		this._defeat_SettlementInfo = this._defeat.transform.FindChild("SettlementInfo").gameObject;
		this._blackMaskRef = centerPanel.transform.FindChild("BlackMaskRef").gameObject;
		// The helper objects must exist before the Init calls below, because each one writes
		// through them.
		this._signboardFx = new SignboardFx(this._signboard);
		this._fightFriendInfo = new FightFriendInfo(this._vectory_FightFriendInfo);
		this._getCardInfo = new GetCardInfo(this._vectory_GetCardInfo, 8);
		this._levelUpPersonalInfo = new LevelUpPersonalInfo(this._vectory_LevelUpPersonalInfo);
		this._victorySettlement = new VictorySettlement(this._vectory_SettlementInfo);
		this._defeatSettlement = new DefeatSettlement(this._defeat_SettlementInfo);
		this._defeatAskBoard = new DefeatAskBoard(this._defeat_AskBoard);
		this._battleEventSettlement = new BattleEventSettlement(this._battleEvent, 4);
		this._rankInfo = new Rank(this._ranking);
		this._titleText = this._title.GetComponent<UILabel>();
		this._BattleEventBgEff = centerPanel.transform.FindChild("BattleEventBgEff").gameObject;
		this._csBattleEventBgEff = this._BattleEventBgEff.transform.GetComponent<ShopMoveObjectRule>();
		this._BattleEventTextEff = centerPanel.transform.FindChild("BattleEventTextEff").gameObject;
		this._csBattleEventTextEff = this._BattleEventTextEff.transform.GetComponent<BattleEventMoveRule>();
		this._BattleEventWarningTextEff = centerPanel.transform.FindChild("BattleEventWarningTextEff").gameObject;
		this._csBattleEventWarningTextEff = this._BattleEventWarningTextEff.transform.GetComponent<ShowObjectRule>();
		this._redMask = this._BattleEventWarningTextEff.transform.FindChild("Background").GetComponent<UISprite>();
		// The warning background is made 100 taller than the manual screen height.
		this._redMask.height = GameProcMgr.ManualHeight + 100;
		this.HideSettlementTitle();
		this.HideSettlementBg();
		this.HideLevelUp();
		this.InitVictorySettlement();
		this.InitGetCardInfo();
		this.InitFightFriendInfo();
		this.InitLevelUpPersonalInfo();
		this.InitDefeatSettlement();
		this.InitDefeatAskBoard();
		this.InitSignBoard();
		this.InitBattleEventSettlement();
		this.InitRankInfo();
	}

	/// <summary>
	/// Sets the victory labels to their fixed captions, resets every counter to "0" and hides every
	/// star icon. These defaults stay in place until real results are written.
	/// </summary>
	public void InitVictorySettlement()
	{
		this._victorySettlement.gold.text = DefConst.DefString.Get + DefConst.DefString.Gold;
		this._victorySettlement.deadCard.text = DefConst.DefString.DeadCardCount;
		this._victorySettlement.xp.text = DefConst.DefString.Get + "XP";
		this._victorySettlement.evaluation.text = DefConst.DefString.Evaluation;
		this._victorySettlement.levelNum.text = "0";
		this._victorySettlement.deadCardNum.text = "0";
		this._victorySettlement.goldNum.text = "0";
		this._victorySettlement.xpNum.text = "0";
		foreach (UISprite uisprite in this._victorySettlement.starIcon)
		{
			uisprite.enabled = false;
		}
	}
}
