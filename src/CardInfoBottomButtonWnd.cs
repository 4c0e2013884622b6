/*
 * Drives the bottom button bar of the card info screen. V_Create finds two button groups in the
 * prefab, labels the main buttons and records background depths; every UI field is set there, so
 * it must run before the other methods. Clicks on the four main buttons pass a card check and then
 * either call ProcCardInfo or show a message box, while the decide and cancel buttons call the
 * parent directly. The parent proc switches groups with SetBottomBtnObjVisible and updates the
 * upgrade bar through setBtnEnable and setCoinNum. The card shown is read and written through the
 * parent, so this window keeps no card state of its own.
 */
using System;
using EldaTor;
using UnityEngine;

public class CardInfoBottomButtonWnd : WndBase
{
	private ProcCardInfo _parentProc;

	private GameObject bottomMain;

	private GameObject btn01_LU;

	private GameObject btn02_EV;

	private GameObject btn03_SL;

	private GameObject btn04_SLU;

	private GameObject bottomUpgrade;

	private UISprite _CardInfoBottomBg;

	private int enableBgDepth;

	private int disableBgDepth;

	private bool enable;

	private GameObject _decideBtn;

	private UISprite _decideBtnBg;

	private GameObject _cancelBtn;

	private UILabel _coinNum;

	private UISprite _coinSprite;

	/// <summary>
	/// Passes straight through to the parent proc's showData, so both objects always see the same
	/// card.
	/// </summary>
	private PC showData
	{
		get
		{
			return this._parentProc.showData;
		}
		set
		{
			this._parentProc.showData = value;
		}
	}

	public CardInfoBottomButtonWnd(ProcBase proc) : base(proc)
	{
		this._prefabName = "CardInfo_Bottom";
		this._anchor = UIAnchor.Side.Bottom;
		this._bUIRoot = false;
		this._pixelPerfect = false;
		// The proc is cast once here, and every later call to the parent goes through this field.
		this._parentProc = (this._proc as ProcCardInfo);
	}

	protected override void V_Create()
	{
		this.bottomMain = this._panelGameObj.transform.Find("BottomMain").gameObject;
		this.btn01_LU = this.bottomMain.transform.Find("BtnGrp/Botton01_LU").gameObject;
		this.bottomMain.transform.FindChild("BtnGrp/Botton01_LU/Text").GetComponent<UILabel>().text = DefConst.DefString.CardLevelUp;
		this.btn02_EV = this.bottomMain.transform.Find("BtnGrp/Botton02_EV").gameObject;
		this.bottomMain.transform.FindChild("BtnGrp/Botton02_EV/Text").GetComponent<UILabel>().text = DefConst.DefString.CardEvolution;
		this.btn03_SL = this.bottomMain.transform.Find("BtnGrp/Botton03_SL").gameObject;
		this.bottomMain.transform.FindChild("BtnGrp/Botton03_SL/Text").GetComponent<UILabel>().text = DefConst.DefString.SkillLearn;
		this.btn04_SLU = this.bottomMain.transform.Find("BtnGrp/Botton04_SLU").gameObject;
		this.bottomMain.transform.FindChild("BtnGrp/Botton04_SLU/Text").GetComponent<UILabel>().text = DefConst.DefString.SkillLevelUp;
		this.bottomUpgrade = this._panelGameObj.transform.Find("BottomUpgrade").gameObject;
		this._CardInfoBottomBg = this.bottomMain.transform.FindChild("CardInfo_Background").GetComponent<UISprite>();
		this.enableBgDepth = this._CardInfoBottomBg.depth;
		// The disabled depth sits 3 above the enabled one; with a base depth of 10,
		// setEnable(false) moves the background to 13, so NGUI draws it later and over widgets in
		// the same panel with depths 11 or 12.
		this.disableBgDepth = this._CardInfoBottomBg.depth + 3;
		this.enable = true;
		this._decideBtn = this.bottomUpgrade.transform.Find("Btn_OK").gameObject;
		this._decideBtnBg = this._decideBtn.GetComponent<UISprite>();
		this._cancelBtn = this.bottomUpgrade.transform.Find("Btn_Cancel").gameObject;
		this._coinNum = this.bottomUpgrade.transform.Find("DataInfo/Text_CoinNum").GetComponent<UILabel>();
		this._coinSprite = this.bottomUpgrade.transform.Find("DataInfo/Sprite_Coin").GetComponent<UISprite>();
		// The coin icon's atlas is assigned in code here rather than taken from the prefab.
		EldaTor.WndBase.AssignUISpriteAtlas("iat101", "Icon", this._coinSprite, true);
	}

	protected override void V_Destroy()
	{
	}

	protected override void V_postVisible(bool bVisible)
	{
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		// While the proc manager locks input, every event is dropped before the click sound plays.
		if (EldaTor.MainBaseBehaviour.procMgr.IsLockInput())
		{
			return false;
		}
		// The sound plays for any click that has a source object, even one that matches none of
		// the buttons below.
		if (e.eventType == NguiEventType.onClick && e.fromGameObj)
		{
			AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
			bool upgradeEnable = false;
			if (e.fromGameObj == this.btn01_LU)
			{
				upgradeEnable = this.checkCardUpgradeEnable();
				if (upgradeEnable)
				{
					this._parentProc.onClickUpgrade();
				}
				else
				{
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardNotUpgrade, new string[] { DefConst.DefString.Confirm }, null, null, 0);
				}
			}
			else if (e.fromGameObj == this.btn02_EV)
			{
				upgradeEnable = this.checkCardUpgradeEnable();
				if (upgradeEnable)
				{
					// Evolving is refused once the card's rarity has reached the player's
					// rarityMax, even when the card check passes.
					if (this.showData.nowRare >= PlayerData.instance.rarityMax)
					{
						EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardRarityFull, new string[] { DefConst.DefString.Confirm }, null, null, 0);
					}
					else
					{
						this._parentProc.onClickEvolve();
					}
				}
				else if (!upgradeEnable)
				{
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardNotEvoluction, new string[] { DefConst.DefString.Confirm }, null, null, 0);
				}
			}
			else if (e.fromGameObj == this.btn03_SL)
			{
				upgradeEnable = this.checkCardUpgradeEnable();
				if (upgradeEnable)
				{
					this._parentProc.onClickSkillLearn();
				}
				else
				{
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardNotSkillLearn, new string[] { DefConst.DefString.Confirm }, null, null, 0);
				}
			}
			else if (e.fromGameObj == this.btn04_SLU)
			{
				upgradeEnable = this.checkCardUpgradeEnable();
				if (upgradeEnable)
				{
					// A skill02 of 0 is taken as no special skill. The player is offered a yes/no
					// box, and AfterClickSkillUpgrade sends a yes to skill learning instead.
					if (this.showData.skill02 == 0)
					{
						EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardNoSpecialSkill, new string[] { DefConst.DefString.Yes, DefConst.DefString.Not }, new ProcMessageBox.CB_messageBoxBtn(this.AfterClickSkillUpgrade), null, 0);
					}
					else if (this.showData.skillLevel02 >= PlayerData.instance.rarityMax)
					{
						EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardSkillLevelFull, new string[] { DefConst.DefString.Confirm }, null, null, 0);
					}
					else
					{
						this._parentProc.onClickSkillUpgrade();
					}
				}
				else
				{
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardNotSkillEvoluction, new string[] { DefConst.DefString.Confirm }, null, null, 0);
				}
			}
			else if (e.fromGameObj == this._decideBtn)
			{
				this._parentProc.onClickDecide();
			}
			else if (e.fromGameObj == this._cancelBtn)
			{
				this._parentProc.onClickCancel();
			}
		}
		// The result is false in every case, whether or not a button handled the click.
		return false;
	}

	private void AfterClickSkillUpgrade(DefConst.MsgBoxBtnID index)
	{
		// Buttons were passed as Yes then Not, so BTN1 opens skill learning and BTN2 just closes
		// the box; any other id is only logged.
		switch (index)
		{
		case DefConst.MsgBoxBtnID.BTN1:
			this._parentProc.onClickSkillLearn();
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			Debug.LogError("Click MsgBox Btn Error , No this Btn Index");
			break;
		}
	}

	/// <summary>
	/// Returns true only when the card has a nonzero UID and its design-table entry has a nonzero
	/// formulaId. With a UID of 0 the table is never consulted, and the result is false.
	/// </summary>
	private bool checkCardUpgradeEnable()
	{
		if (this.showData.UID != 0u)
		{
			int formulaId = DesignTableMgr.Instance.GetCardData(this.showData.CardID).formulaId;
			if (formulaId == 0)
			{
				return false;
			}
			return true;
		}
		else
		{
			bool result = false;
			return result;
		}
	}

	/// <summary>
	/// Only the background depth changes here; the buttons' colliders and visibility stay as they
	/// are.
	/// </summary>
	public void setEnable(bool bEnable)
	{
		this.enable = bEnable;
		if (this.enable)
		{
			this._CardInfoBottomBg.depth = this.enableBgDepth;
		}
		else
		{
			this._CardInfoBottomBg.depth = this.disableBgDepth;
		}
	}

	public void setCoinNum(int cost)
	{
		// Turns the label red when the player cannot afford the cost. With gold 100 and a cost of
		// 150, 100 - 150 = -50, so the label is red. A cost equal to the gold gives 0 and keeps
		// the normal pale colour.
		if (PlayerData.instance.gold - cost < 0)
		{
			this._coinNum.color = Color.red;
		}
		else
		{
			this._coinNum.color = new Color(0.9843137f, 1f, 0.8392157f, 1f);
		}
		this._coinNum.text = cost.ToString();
	}

	public void setBtnEnable()
	{
		switch (this._parentProc._nowWnd)
		{
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			// In the upgrade modes, any of the six slots in row 0 with a positive value enables
			// the decide button and returns at once. The gray disabled state is reached only when
			// all six are 0 or below.
			for (int i = 0; i < 6; i++)
			{
				if (this._parentProc.materialData[0, i] > 0)
				{
					this._decideBtnBg.color = Color.white;
					this._decideBtn.collider.enabled = true;
					return;
				}
			}
			this._decideBtnBg.color = Color.gray;
			this._decideBtn.collider.enabled = false;
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			// Evolving and skill learning look only at the first slot, so material in slots 1 to 5
			// is ignored here.
			if (this._parentProc.materialData[0, 0] > 0)
			{
				this._decideBtnBg.color = Color.white;
				this._decideBtn.collider.enabled = true;
			}
			else
			{
				this._decideBtnBg.color = Color.gray;
				this._decideBtn.collider.enabled = false;
			}
			break;
		default:
			UnityEngine.Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
	}

	public void SetBottomBtnObjVisible()
	{
		switch (this._parentProc._nowWnd)
		{
		// Each mode shows one group and hides the other. An unknown mode only logs and leaves both
		// groups as they were.
		case DefConst.CardInfoOpenWndType.CARDINFO:
			// In plain card info the upgrade bar is hidden and the main bar is shown again.
			this.bottomMain.SetActive(true);
			this.bottomUpgrade.SetActive(false);
			break;
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			this.bottomMain.SetActive(false);
			this.bottomUpgrade.SetActive(true);
			break;
		default:
			UnityEngine.Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
	}

	public void SetEducationButton(string name)
	{
		// Registers one button as the tutorial's required touch along with the callback to run.
		// Names not listed here register nothing.
		switch (name)
		{
		case "btn01_LU":
			PlayerData.instance.educationMgr.NeedToTouch(this.btn01_LU, new EducationManager.FuncPtr(this.CB_clickUpgrade));
			break;
		case "btn02_EV":
			PlayerData.instance.educationMgr.NeedToTouch(this.btn02_EV, new EducationManager.FuncPtr(this.CB_clickEvolve));
			break;
		case "ok_Upgrade":
			PlayerData.instance.educationMgr.NeedToTouch(this._decideBtn, new EducationManager.FuncPtr(this._parentProc.Edu_PerformUpgrade));
			break;
		case "ok_Evolve":
			PlayerData.instance.educationMgr.NeedToTouch(this._decideBtn, new EducationManager.FuncPtr(this._parentProc.Edu_PerformEvolve));
			break;
		}
	}

	/// <summary>
	/// Tutorial callbacks that do what a normal click on the matching main button would do, but
	/// without the card check or the message boxes.
	/// </summary>
	public void CB_clickUpgrade()
	{
		this._parentProc.onClickUpgrade();
	}

	public void CB_clickEvolve()
	{
		this._parentProc.onClickEvolve();
	}
}
