using System;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using Holoville.HOTween;

/// <summary>
/// Bottom data panel of the card details: the skills and experience bar of the card, and for the
/// upgrade pages the preview of what the chosen materials give, with the gold it costs. The page
/// shown follows ProcCardInfo._nowWnd; the panel slides in and out horizontally.
/// </summary>
public class CardInfoBottomWnd : WndBase
{
	private ProcCardInfo _parentProc;

	/// <summary>
	/// The card as it would be after the upgrade or evolution with the chosen materials.
	/// </summary>
	public PC newPC;

	// exp bar
	public UISprite _upgradeSliderCurrentExp;
	public UISprite _upgradeSliderAddExp;
	private GameObject expData;
	private UILabel label_Exp;

	// card info page
	private GameObject baseInfo;
	private UILabel label_NSkill_Name, label_NSkill_LV, label_NSkill_EX, label_NSkill_ExtraLV, label_NSkill_Title;
	private UISprite sprite_NSkill_AT;
	private UILabel label_SSkill_Name, label_SSkill_LV, label_SSkill_EX, label_SSkill_ExtraLV, label_SSkill_Title;
	private UISprite sprite_SSkill_AT;

	// upgrade page
	private GameObject upgradeInfo;
	private UILabel label_Upgrade_LV, label_Upgrade_AddExp;

	// evolution page
	private GameObject evolutionInfo;
	private UILabel label_Before_LV, label_Before_AC, label_Before_AK;
	private UISprite sprite_Before_Star;
	private UILabel label_After_LV, label_After_AC, label_After_AK;
	private UISprite sprite_After_Star;

	// skill learn page
	private GameObject skillLearnInfo;
	private UILabel label_Learn_Name, label_Learn_EX;
	private UISprite sprite_Learn_AT;

	// skill upgrade page
	private GameObject skillUpgradeInfo;
	private UILabel label_SkillUp_Name, label_SkillUp_LV, label_SkillUp_Rate;

	private Vector3 _startInfoDataPosition = Vector3.zero;
	private Vector3 _endInfoDataPosition = Vector3.zero;
	private TweenParms tweenInfoData = null;

	private PC showData
	{
		get { return _parentProc.showData; }
	}

	public CardInfoBottomWnd(ProcBase proc) : base(proc)
	{
		_prefabName = "CardInfo_Bottom_Data";
		_anchor = UIAnchor.Side.Bottom;
		_bUIRoot = false;
		_pixelPerfect = false;
		_parentProc = _proc as ProcCardInfo;
	}

	protected override void V_Create()
	{
		// Tweens of this panel take part in the upgrade effect too, including those on hidden
		// children.
		UITweener[] list = _panelGameObj.GetComponentsInChildren<UITweener>(true);
		_parentProc.AddUpgradeCardTweens(list);

		expData = _panelGameObj.transform.Find("ExpData").gameObject;
		_upgradeSliderCurrentExp = expData.transform.Find("Slider_CurrentExp").GetComponent<UISprite>();
		_upgradeSliderAddExp = expData.transform.Find("Slider_AddExp").GetComponent<UISprite>();
		label_Exp = expData.transform.Find("Label_Exp/Text").GetComponent<UILabel>();

		baseInfo = _panelGameObj.transform.Find("BaseInfo").gameObject;
		GameObject skillData = baseInfo.transform.Find("SkillData").gameObject;
		label_NSkill_Name = skillData.transform.Find("Label_NSkill_Name/Text").GetComponent<UILabel>();
		label_NSkill_LV = skillData.transform.Find("Label_NSkill_LV/Text").GetComponent<UILabel>();
		label_NSkill_EX = skillData.transform.Find("Label_NSkill_EX/Text").GetComponent<UILabel>();
		label_NSkill_ExtraLV = skillData.transform.Find("Label_NSkill_ExtraLV/Text").GetComponent<UILabel>();
		sprite_NSkill_AT = skillData.transform.Find("Sprite_NSkill_Attribute").GetComponent<UISprite>();
		label_SSkill_Name = skillData.transform.Find("Label_SSkill_Name/Text").GetComponent<UILabel>();
		label_SSkill_LV = skillData.transform.Find("Label_SSkill_LV/Text").GetComponent<UILabel>();
		label_SSkill_EX = skillData.transform.Find("Label_SSkill_EX/Text").GetComponent<UILabel>();
		label_SSkill_ExtraLV = skillData.transform.Find("Label_SSkill_ExtraLV/Text").GetComponent<UILabel>();
		sprite_SSkill_AT = skillData.transform.Find("Sprite_SSkill_Attribute").GetComponent<UISprite>();
		label_NSkill_Title = skillData.transform.Find("Label_NSkill_Title/Text").GetComponent<UILabel>();
		label_NSkill_Title.text = DefConst.DefString.NormalSkill;
		label_SSkill_Title = skillData.transform.Find("Label_SSkill_Title/Text").GetComponent<UILabel>();
		label_SSkill_Title.text = DefConst.DefString.SuperSkill;

		upgradeInfo = _panelGameObj.transform.Find("UpgradeInfo").gameObject;
		label_Upgrade_LV = upgradeInfo.transform.Find("Label_LV/Text").GetComponent<UILabel>();
		label_Upgrade_AddExp = upgradeInfo.transform.Find("Label_AddExp/Text").GetComponent<UILabel>();

		evolutionInfo = _panelGameObj.transform.Find("EvolutionInfo").gameObject;
		label_Before_LV = evolutionInfo.transform.Find("Before/Label_LV_Num/Text").GetComponent<UILabel>();
		label_Before_AC = evolutionInfo.transform.Find("Before/Label_AC_Num/Text").GetComponent<UILabel>();
		label_Before_AK = evolutionInfo.transform.Find("Before/Label_AK_Num/Text").GetComponent<UILabel>();
		sprite_Before_Star = evolutionInfo.transform.Find("Before/StarNum").GetComponent<UISprite>();
		label_After_LV = evolutionInfo.transform.Find("After/Label_LV_Num/Text").GetComponent<UILabel>();
		label_After_AC = evolutionInfo.transform.Find("After/Label_AC_Num/Text").GetComponent<UILabel>();
		label_After_AK = evolutionInfo.transform.Find("After/Label_AK_Num/Text").GetComponent<UILabel>();
		sprite_After_Star = evolutionInfo.transform.Find("After/StarNum").GetComponent<UISprite>();

		skillLearnInfo = _panelGameObj.transform.Find("SkillLearnInfo").gameObject;
		label_Learn_Name = skillLearnInfo.transform.Find("Label_SkillName/Text").GetComponent<UILabel>();
		label_Learn_EX = skillLearnInfo.transform.Find("Label_SkillInfo/Text").GetComponent<UILabel>();
		sprite_Learn_AT = skillLearnInfo.transform.Find("Sprite_Attribute").GetComponent<UISprite>();

		skillUpgradeInfo = _panelGameObj.transform.Find("SkillUpgradeInfo").gameObject;
		label_SkillUp_Name = skillUpgradeInfo.transform.Find("Label_SkillName/Text").GetComponent<UILabel>();
		label_SkillUp_LV = skillUpgradeInfo.transform.Find("Label_LV/Text").GetComponent<UILabel>();
		label_SkillUp_Rate = skillUpgradeInfo.transform.Find("Label_SuccessRate/Text").GetComponent<UILabel>();

		tweenInfoData = new TweenParms();
		_startInfoDataPosition = _panelGameObj.transform.localPosition;
		// The hidden position is 1000 units to the right of the prefab's position.
		_endInfoDataPosition = new Vector3(_startInfoDataPosition.x + 1000f, _startInfoDataPosition.y, _startInfoDataPosition.z);
	}

	protected override void V_Destroy()
	{
	}

	protected override void V_postVisible(bool bVisible)
	{
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		// Events go on to the proc, which skips the exp bar animation on a press of the full
		// screen receiver.
		return false;
	}

	/// <summary>
	/// Shows the group of the current page. The exp bar is shown on every page except evolution.
	/// </summary>
	public void SetBottomObjVisible()
	{
		DefConst.CardInfoOpenWndType nowWnd = _parentProc._nowWnd;
		baseInfo.SetActive(nowWnd == DefConst.CardInfoOpenWndType.CARDINFO);
		upgradeInfo.SetActive(nowWnd == DefConst.CardInfoOpenWndType.CARDUPGRADE);
		evolutionInfo.SetActive(nowWnd == DefConst.CardInfoOpenWndType.CARDEVOLUCTION);
		skillLearnInfo.SetActive(nowWnd == DefConst.CardInfoOpenWndType.CARDSKILLLEARN);
		skillUpgradeInfo.SetActive(nowWnd == DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE);
		expData.SetActive(nowWnd != DefConst.CardInfoOpenWndType.CARDEVOLUCTION);
	}

	public void setNSkillData(string nName, string nAT, string nInfo, int nLevel, int nExtraLv)
	{
		setSkillLabels(label_NSkill_Name, label_NSkill_LV, label_NSkill_EX, label_NSkill_ExtraLV, sprite_NSkill_AT,
		               nName, nAT, nInfo, nLevel, nExtraLv);
	}

	/// <summary>
	/// extraValue is the skill level the worn equipment adds; it is shown with the extra level.
	/// </summary>
	public void setSSkillData(string sName, string sAT, string sInfo, int sLevel, int sExtraLv, int extraValue)
	{
		setSkillLabels(label_SSkill_Name, label_SSkill_LV, label_SSkill_EX, label_SSkill_ExtraLV, sprite_SSkill_AT,
		               sName, sAT, sInfo, sLevel, sExtraLv + extraValue);
	}

	private void setSkillLabels(UILabel nameLabel, UILabel lvLabel, UILabel exLabel, UILabel extraLabel, UISprite atSprite,
	                            string name, string at, string info, int level, int extraLv)
	{
		if (!string.IsNullOrEmpty(at))
		{
			atSprite.enabled = true;
			atSprite.spriteName = at;
		}
		else
		{
			atSprite.enabled = false;
		}

		exLabel.text = string.IsNullOrEmpty(info) ? DefConst.DefString.CanLearnSkill : info;
		nameLabel.text = string.IsNullOrEmpty(name) ? string.Empty : name;
		lvLabel.text = (level > 0 && !string.IsNullOrEmpty(name)) ? DefConst.DefString.LV + level.ToString() : string.Empty;
		extraLabel.text = (extraLv > 0 && !string.IsNullOrEmpty(name)) ? "+" + extraLv.ToString() : string.Empty;
	}

	/// <summary>
	/// Experience within the current level, e.g. need 100 at this level and 200 at the next with 150
	/// gives "50/100"; at the level cap both thresholds are equal and the bar is full.
	/// </summary>
	public void setXpData(int levelUpCost, int exp, int levelNextUpCost)
	{
		label_Exp.text = DefConst.DefString.XP + " " + (exp - levelUpCost).ToString() + "/" + (levelNextUpCost - levelUpCost).ToString();
		setSlider(levelUpCost, exp, levelNextUpCost, 0);
	}

	/// <summary>
	/// The current bar shows exp within the level; the add bar behind it shows exp plus addExp,
	/// capped at full.
	/// </summary>
	public void setSlider(int levelUpCost, int exp, int levelNextUpCost, int addExp)
	{
		if (levelNextUpCost <= levelUpCost)
		{
			_upgradeSliderCurrentExp.fillAmount = 1.0f;
			_upgradeSliderAddExp.fillAmount = 0.0f;
			return;
		}

		float range = (float)(levelNextUpCost - levelUpCost);
		_upgradeSliderCurrentExp.fillAmount = Mathf.Clamp((exp - levelUpCost) / range, 0.0f, 1.0f);
		_upgradeSliderAddExp.fillAmount = Mathf.Clamp((exp + addExp - levelUpCost) / range, 0.0f, 1.0f);
	}

	/// <summary>
	/// Builds newPC from the chosen materials and shows the preview and its cost: for an upgrade
	/// the exp and level the materials give, for an evolution the card one rarity higher.
	/// </summary>
	public void preCalculateUpdate()
	{
		int[,] materialData = _parentProc.materialData;
		int cost = 0;

		newPC = new PC();
		newPC.clone(showData);

		if (_parentProc._nowWnd == DefConst.CardInfoOpenWndType.CARDEVOLUCTION)
		{
			if (materialData[0, 0] > 0)
			{
				cost = Convert.ToInt32(Math.Pow(showData.nowRare, 2)) * showData.GetCardLevelLimit() * 50;
			}
			newPC.UpdateAttrbuiteByLevelAndRare(showData.level, showData.nowRare + 1);
			setCardEvoluctionData(showData, newPC);
		}
		else
		{
			// Per material, the same exp and gold rule the material list uses.
			int addExp = 0;
			for (int i = 0; i < 6; i++)
			{
				if (materialData[0, i] <= 0)
					continue;

				PC card = PlayerData.instance.pcMgr.GetPC((uint)materialData[0, i]);
				cost += showData.nowRare * 300 + showData.level * 100;
				addExp += card.level * 100 * card.nowRare + Convert.ToInt32(Math.Pow(card.nowRare, 3) * 10) + DesignTableMgr.Instance.GetCardData(card.CardID).baseExp;
			}

			// The level rises while the next threshold is reached; at the level cap the exp stops at
			// what the cap needs.
			int levelLimit = showData.GetCardLevelLimit();
			newPC.exp = showData.exp + addExp;
			int newLevel = showData.level;
			while (newLevel < levelLimit && newPC.exp >= showData.getExpNeed(newLevel + 1))
			{
				newLevel++;
			}
			if (newLevel >= levelLimit)
			{
				newPC.exp = Math.Min(newPC.exp, showData.getExpNeed(levelLimit));
			}
			if (newLevel != showData.level)
			{
				newPC.UpdateAttrbuiteByLevelAndRare(newLevel, showData.nowRare);
			}

			int levelUpCost = showData.getExpNeed(showData.level);
			int levelNextUpCost = (showData.level == levelLimit) ? levelUpCost : showData.getExpNeed(showData.level + 1);
			setSlider(levelUpCost, showData.exp, levelNextUpCost, newPC.exp - showData.exp);
			label_Exp.text = DefConst.DefString.XP + " " + (showData.exp - levelUpCost).ToString() + "/" + (levelNextUpCost - levelUpCost).ToString();

			label_Upgrade_LV.text = DefConst.DefString.LV + showData.level.ToString() + " > " + DefConst.DefString.LV + newLevel.ToString();
			label_Upgrade_AddExp.text = DefConst.DefString.XP + " +" + (newPC.exp - showData.exp).ToString();
		}

		_parentProc.ShowCostMoney(cost);
		_parentProc.GetWndClass<CardInfoBottomButtonWnd>(DefConst.ScreenName.CardInfoBottonScreenName).setBtnEnable();
	}

	/// <summary>
	/// Shows the card before and after the evolution side by side.
	/// </summary>
	public void setCardEvoluctionData(PC beforePC, PC afterPC)
	{
		label_Before_LV.text = beforePC.level.ToString();
		label_Before_AC.text = beforePC.hp.ToString();
		label_Before_AK.text = beforePC.attack.ToString();
		sprite_Before_Star.spriteName = "small_red_num" + beforePC.nowRare.ToString();

		label_After_LV.text = afterPC.level.ToString();
		label_After_AC.text = afterPC.hp.ToString();
		label_After_AK.text = afterPC.attack.ToString();
		sprite_After_Star.spriteName = "small_red_num" + afterPC.nowRare.ToString();
	}

	/// <summary>
	/// After the upgrade the preview becomes the card's state: the bars show newPC with nothing
	/// added.
	/// </summary>
	public void setDataAfterUpgrade()
	{
		if (newPC == null)
			return;

		int levelUpCost = newPC.getExpNeed(newPC.level);
		int levelNextUpCost = (newPC.level == newPC.GetCardLevelLimit()) ? levelUpCost : newPC.getExpNeed(newPC.level + 1);
		setXpData(levelUpCost, newPC.exp, levelNextUpCost);
	}

	/// <summary>
	/// Shows the skill the chosen material teaches and its cost; without a material the page asks
	/// for one.
	/// </summary>
	public void setSkillLearnData()
	{
		int cost = 0;
		int materialUID = _parentProc.materialData[0, 0];
		PC material = (materialUID > 0) ? PlayerData.instance.pcMgr.GetPC((uint)materialUID) : null;

		if (material != null)
		{
			cost = Convert.ToInt32(Math.Pow(material.skillLevel02, 3)) * 1000;
			label_Learn_Name.text = material.skillName02 + " " + DefConst.DefString.LV + material.skillLevel02.ToString();
			label_Learn_EX.text = material.skillDescription02;
			sprite_Learn_AT.enabled = !string.IsNullOrEmpty(material.skillIcon02);
			sprite_Learn_AT.spriteName = material.skillIcon02;
		}
		else
		{
			label_Learn_Name.text = DefConst.DefString.SelectSkill;
			label_Learn_EX.text = DefConst.DefString.CanLearnSkill;
			sprite_Learn_AT.enabled = false;
		}

		_parentProc.ShowCostMoney(cost);
		_parentProc.GetWndClass<CardInfoBottomButtonWnd>(DefConst.ScreenName.CardInfoBottonScreenName).setBtnEnable();
	}

	/// <summary>
	/// Shows the second skill's level now and after, the success rate the chosen materials give
	/// together and the gold they cost.
	/// </summary>
	public void setSkillUpgradeData()
	{
		int cost = 0;
		float successRate = 0;
		for (int i = 0; i < 6; i++)
		{
			if (_parentProc.materialData[0, i] <= 0)
				continue;

			PC card = PlayerData.instance.pcMgr.GetPC((uint)_parentProc.materialData[0, i]);
			cost += Convert.ToInt32(Math.Pow(showData.skillLevel02, 2)) * 1000;
			successRate += DefConst.GetSuccessRate(showData.skillLevel02, card.skillLevel02);
		}

		label_SkillUp_Name.text = showData.skillName02;
		label_SkillUp_LV.text = DefConst.DefString.LV + showData.skillLevel02.ToString() + " > " + DefConst.DefString.LV + (showData.skillLevel02 + 1).ToString();
		label_SkillUp_Rate.text = DefConst.DefString.SuccessRate + " " + Mathf.Min(successRate, DefConst.MAX_SKILL_UPGRADE_SUCCESS_RATE_NUM).ToString("0.00") + "%";

		_parentProc.ShowCostMoney(cost);
		_parentProc.GetWndClass<CardInfoBottomButtonWnd>(DefConst.ScreenName.CardInfoBottonScreenName).setBtnEnable();
	}

	public void transformSceneOut()
	{
		_panelGameObj.transform.localPosition = _startInfoDataPosition;
		tweenInfoData.Prop("localPosition", _endInfoDataPosition);
		HOTween.To(_panelGameObj.transform, 0.5f, tweenInfoData);
	}

	public void transformSceneIn()
	{
		_panelGameObj.transform.localPosition = _endInfoDataPosition;
		tweenInfoData.Prop("localPosition", _startInfoDataPosition);
		HOTween.To(_panelGameObj.transform, 0.5f, tweenInfoData);
	}
}
