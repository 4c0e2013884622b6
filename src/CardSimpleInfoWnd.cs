/*
 * Shows a small card or equipment info popup with up to three stacked buttons inside the message
 * box layer. V_Create moves the prefab there, clones the base button twice, caches the labels and
 * InfoBoard widgets, and points each button's forwarded events at the receive-event panel. It also
 * snapshots the InfoBoard layout. ShowMsgBox fills card stats, while ShowEquipmentInfo fills up to
 * two effect rows, moving icons and widening the background; both turn on the black mask, lay out
 * the buttons and lock input. CloseMsgBox reverses this and restores the snapshot, and nowState
 * keeps show and close paired.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using EldaTor;

public class CardSimpleInfoWnd : WndBase
{
	/// <summary>
	/// Pixel gap between stacked buttons and between an effect value label and its icon.
	/// </summary>
	const int _spacing = 10;
	/// <summary>
	/// Background width used for equipment; CloseMsgBox puts back the width saved at creation.
	/// </summary>
	const int _equipmentBackgroundWidth = 472;
	private ProcMessageBox		_parentProc;
	GameObject				_messageBoxAnchor;
	List<GameObject>		btnList;
	List<UILabel>			btnLabelList;
	UISprite				_btnBg;
	public GameObject			btnBaseObj;
	public GameObject			InfoBoard;
	InfoBoardObj				uiItem;
	int btnSpacing = _spacing;

	/// <summary>
	/// Layout snapshot taken by copyOriginalSimpleInfo in V_Create and written back by CloseMsgBox,
	/// undoing what ShowEquipmentInfo changes.
	/// </summary>
	Vector3 oriCardLifeIconPos = Vector3.zero;
	Vector3 oriCardAttackIconPos = Vector3.zero;
	String oriCardLifeIconName = string.Empty;
	String oriCardAttackIconName = string.Empty;
	int oriCardBgWidth = 0;
	/// <summary>
	/// True while a popup is shown; ShowMsgBox ignores calls while it is set and CloseMsgBox
	/// ignores calls while it is clear.
	/// </summary>
	bool nowState = false;

	/// <summary>
	/// Caches InfoBoard widgets by child path after activating the board; a missing path makes
	/// GetComponent run on null and throw at creation.
	/// </summary>
	class InfoBoardObj
	{
		public UILabel		cardName;
		public UILabel		cardAttack;
		public UILabel		cardLife;
		public UILabel		cardLevel;
		public UISprite		cardIcon;
		public UISprite		cardRare;
		public UISprite		cardLifeIcon;
		public UISprite		cardAttackIcon;
		public UISprite		cardBackground;

		public InfoBoardObj(GameObject gameObj)
		{
            gameObj.SetActive(true);

			cardName = gameObj.transform.Find("CardName").GetComponent<UILabel>();
			cardAttack = gameObj.transform.Find("AttackNum").GetComponent<UILabel>();
			cardLife = gameObj.transform.Find("LifeNum").GetComponent<UILabel>();
			cardLevel = gameObj.transform.Find("Icon/Card_Level/Card_Text_Level").GetComponent<UILabel>();
			cardIcon = gameObj.transform.Find("Icon/Card_Icon/Icon").GetComponent<UISprite>();
			cardRare = gameObj.transform.Find("Icon/Card_Star/Card_Text_Star").GetComponent<UISprite>();

			cardLifeIcon = gameObj.transform.Find("LifeIcon").GetComponent<UISprite>();
			cardAttackIcon = gameObj.transform.Find("AttackIcon").GetComponent<UISprite>();
			cardBackground = gameObj.transform.Find("Background").GetComponent<UISprite>();
		}
	};

	public CardSimpleInfoWnd( ProcBase proc) : base(proc)
	{
		_prefabName = "PopUp_CardSimpleInfo";
		_anchor = UIAnchor.Side.Center;
		_bUIRoot = false;
		_pixelPerfect = false;
		_parentProc = _proc as ProcMessageBox;
		nowState = false;
	}

	/// <summary>
	/// Index into the list built in V_Create (base button, then the two clones), so these accessors
	/// are valid only after creation.
	/// </summary>
	public GameObject btn1
	{
		get { return btnList[0]; }
	}

	public GameObject btn2
	{
		get { return btnList[1]; }
	}

	public GameObject btn3
	{
		get { return btnList[2]; }
	}

	public UILabel btnLabel1
	{
		get { return btnLabelList[0]; }
	}

	public UILabel btnLabel2
	{
		get { return btnLabelList[1]; }
	}

	public UILabel btnLabel3
	{
		get { return btnLabelList[2]; }
	}

	protected override void V_Create()
	{
		btnBaseObj = _panelGameObj.transform.Find("Button").gameObject;
		InfoBoard = _panelGameObj.transform.Find("InfoBoard").gameObject;
		_messageBoxAnchor = _parentProc.GetMsgBoxWnd()._popUpObj.transform.parent.gameObject;
		_panelGameObj.transform.parent = _messageBoxAnchor.transform;
		_panelGameObj.transform.localPosition = Vector3.zero;
		_panelGameObj.SetActive(false);

		btnList = new List<GameObject>();

		// Two clones make three buttons, named with the suffixes 2 and 3; list order fixes
		// btn1..btn3 and the label at the same index.
		GameObject sibling1 = cloneBtn(btnBaseObj);
		GameObject sibling2 = cloneBtn(btnBaseObj);

		sibling1.name = btnBaseObj.name + "2";
		sibling2.name = btnBaseObj.name + "3";

		btnList.Add(btnBaseObj);
		btnList.Add(sibling1);
		btnList.Add(sibling2);
		
		btnLabelList = new List<UILabel>();
		for (int i = 0; i < btnList.Count; ++i)
		{
			UILabel label	= btnList[i].transform.FindChild( "Label").GetComponent<UILabel>();
			btnLabelList.Add( label);
		}

		// This one background height is used to stack all three buttons.
		_btnBg		= btn1.transform.FindChild("Background").GetComponent<UISprite>();

		// Needs btnList filled; copyOriginalSimpleInfo needs uiItem, so the snapshot must come
		// last.
		setEventReceivePanel();
		uiItem = new InfoBoardObj(InfoBoard);

		copyOriginalSimpleInfo();	// 원본 card info 저장
	}

	GameObject cloneBtn(GameObject baseBtn)
	{
		// The clone goes under the same parent; its final position is set by setzBtnPosition when
		// a popup is shown.
		GameObject newObj = Instantiate(baseBtn) as GameObject;
		
		newObj.transform.parent		= baseBtn.transform.parent;
		newObj.transform.localScale		= baseBtn.transform.parent.localScale;
		newObj.transform.localPosition	= baseBtn.transform.parent.localPosition;
		newObj.transform.localRotation	= baseBtn.transform.parent.localRotation;

		return newObj;
	}

	protected override void V_Destroy()
	{
	}

	protected override bool V_OnNguiWndEvent( aNguiEvent e)
	{
		// Both branches return false, so this window consumes no event whether or not input is
		// locked.
		if (MainBaseBehaviour.procMgr.IsLockInput())
			return false;

		return false;
	}

	private void setEventReceivePanel()
	{
		// Each button forwards its events to the receive-event panel supplied by the parent proc.
		btn1.GetComponent<UjAddon_ForwardEvents>().panelGameobj	= _parentProc.GetReceiveEventPanelWnd().popUpPanel;
		btn2.GetComponent<UjAddon_ForwardEvents>().panelGameobj	= _parentProc.GetReceiveEventPanelWnd().popUpPanel;
		btn3.GetComponent<UjAddon_ForwardEvents>().panelGameobj	= _parentProc.GetReceiveEventPanelWnd().popUpPanel;
	}
	// card link용 심플한 card 정보
	public void ShowMsgBox(string iconName, string cardName, string cardLevel, string cardRare, string attackNum, string hpNum, string[] arrayBtn)
	{
		// A second call while open is ignored, so the contents from the first call stay.
		if (nowState)
			return;
		nowState	= true;
		_parentProc.SetBlackMask( true, 0f, null);

		AssignUISpriteAtlas(iconName, "Icon", uiItem.cardIcon);
		uiItem.cardName.text = cardName;
		uiItem.cardAttack.text = attackNum;
		uiItem.cardLife.text = hpNum;
		uiItem.cardRare.spriteName = cardRare;
		uiItem.cardLevel.text = DefConst.DefString.LV + cardLevel;

		// Visible buttons follow arrayBtn: with two entries btn1 and btn2 show and btn3 hides; a
		// null entry keeps that button's previous label, and entries past the third are ignored.
		for (int i = 0; i < btnList.Count; ++i)
		{
			if (arrayBtn.Length > i)
			{
				if (arrayBtn[i] != null)
					btnLabelList[i].text = arrayBtn[i];

				btnList[i].SetActive(true);
			}
			else
			{
				btnList[i].SetActive( false);
			}
		}

		setzBtnPosition( arrayBtn.Length);

		_panelGameObj.SetActive(true);
		// This lock is released by UnLockInput in CloseMsgBox.
		MainBaseBehaviour.procMgr.LockInput("defaultKey");
	}

	public void CloseMsgBox()
	{
		if (!nowState)
			return;
		nowState	= false;
		_panelGameObj.SetActive(false);
		_parentProc.SetBlackMask( false, 0f, null);

		// Undoes ShowEquipmentInfo's icon moves, sprite swaps, background width and hidden attack
		// row so the next card popup starts from the prefab layout.
		uiItem.cardLifeIcon.transform.localPosition = oriCardLifeIconPos;
		uiItem.cardAttackIcon.transform.localPosition = oriCardAttackIconPos;
		uiItem.cardLifeIcon.spriteName = oriCardLifeIconName;
		uiItem.cardAttackIcon.spriteName = oriCardAttackIconName;
		uiItem.cardBackground.width = oriCardBgWidth;
		uiItem.cardAttackIcon.gameObject.SetActive(true);
		uiItem.cardAttack.gameObject.SetActive(true);
		
		MainBaseBehaviour.procMgr.UnLockInput(null);
	}

	// equipment card info
	public void ShowEquipmentInfo(Equipment equipmentData, string[] arrayBtn)
	{
		// Unlike ShowMsgBox this path does not check nowState, but it sets it so CloseMsgBox can
		// turn off the panel, mask and input lock.
		nowState	= true;
		_parentProc.SetBlackMask( true, 0f, null);
		
		AssignUISpriteAtlas(equipmentData.icon, "Icon", uiItem.cardIcon);	
		// Falls back to the default icon when the equipment icon left no sprite name.
		if (uiItem.cardIcon.spriteName == null)
			AssignUISpriteAtlas(gDefines.GetAtlasName("cp001a"), "Icon", uiItem.cardIcon);	// default

		uiItem.cardName.text = equipmentData.name;
		uiItem.cardRare.spriteName = equipmentData.rarity.ToString();
		uiItem.cardLevel.text = DefConst.DefString.LV + equipmentData.level;
		uiItem.cardBackground.width = _equipmentBackgroundWidth;
		
		// 장비 효과 첫번째 칸에 타입과 파람을 표시
		int equipmentType = 0;
		string iconName = string.Empty;
		equipmentType = equipmentData.getEffectType(1);
		// A type equal to _spacing takes the skill path: param1 is a skill id whose icon and name
		// are shown with param2 as the bonus. Other types use the icon for that type and param1 as
		// the bonus, e.g. "[00ffff] +5", using NGUI color tags.
		if (equipmentType == _spacing)	// 특수 장비 이펙트는 특수처리
		{
			SkillRow		skillRow = DesignTableMgr.Instance.GetSkillData( (uint)equipmentData.getEffectParam1(1));
			
			iconName = skillRow.icon;
			
			SkillStr		skillStrRow = DesignTableMgr.Instance.GetSkillStrData( (uint)skillRow.id);
			uiItem.cardLife.text = "[ffffff]" + skillStrRow.skillName + " [00ffff]+" + equipmentData.getEffectParam2(1).ToString();
		}
		else
		{
			iconName = DefConst.GetEquipmentIcon(equipmentType);
			uiItem.cardLife.text = "[00ffff] +" + equipmentData.getEffectParam1(1).ToString();
		}
		uiItem.cardLifeIcon.spriteName = iconName;
		// Icon x = label x − (label width / 2 + _spacing) − icon width / 2; e.g. a label at x 0,
		// 100 wide, with a 40-wide icon gives 0 − 60 − 20 = −80, placing the icon left of the
		// value; y and z follow the label.
		uiItem.cardLifeIcon.transform.localPosition = new Vector3( uiItem.cardLife.transform.localPosition.x - (uiItem.cardLife.localSize.x / 2f + _spacing) - (uiItem.cardLifeIcon.localSize.x / 2f), uiItem.cardLife.transform.localPosition.y, uiItem.cardLife.transform.localPosition.z);
		
		// 장비 효과 두번째 칸에 타입과 파람을 표시
		equipmentType = equipmentData.getEffectType(2);
		// A second effect type of 0 or less means a one-row item, so the attack row is hidden
		// until the next two-row item or CloseMsgBox shows it again.
		if (equipmentType > 0)
		{
			uiItem.cardAttackIcon.gameObject.SetActive(true);
			uiItem.cardAttack.gameObject.SetActive(true);
			if (equipmentType == _spacing)	// 특수 장비 이펙트는 특수처리
			{
				SkillRow		skillRow = DesignTableMgr.Instance.GetSkillData( (uint)equipmentData.getEffectParam1(2));
				
				iconName = skillRow.icon;
				
				SkillStr		skillStrRow = DesignTableMgr.Instance.GetSkillStrData( (uint)equipmentData.getEffectParam1(2));
				uiItem.cardAttack.text = "[ffffff]" + skillStrRow.skillName + " [00ffff]+" + equipmentData.getEffectParam2(2).ToString();
			}
			else
			{
				iconName = DefConst.GetEquipmentIcon(equipmentType);
				uiItem.cardAttack.text = "[00ffff] +" + equipmentData.getEffectParam1(2).ToString();
			}
			uiItem.cardAttackIcon.spriteName = iconName;
			uiItem.cardAttackIcon.transform.localPosition = new Vector3( uiItem.cardAttack.transform.localPosition.x - (uiItem.cardAttack.localSize.x / 2f + _spacing) - (uiItem.cardAttackIcon.localSize.x / 2f), uiItem.cardAttack.transform.localPosition.y, uiItem.cardAttack.transform.localPosition.z);
		}
		else	// 한칸만 사용하는 아이템용
		{
			uiItem.cardAttackIcon.gameObject.SetActive(false);
			uiItem.cardAttack.gameObject.SetActive(false);
		}
		
		for (int i = 0; i < btnList.Count; ++i)
		{
			if (arrayBtn.Length > i)
			{
				if (arrayBtn[i] != null)
					btnLabelList[i].text = arrayBtn[i];
				
				btnList[i].SetActive(true);
			}
			else
			{
				btnList[i].SetActive( false);
			}
		}

		setzBtnPosition( arrayBtn.Length);
		
		_panelGameObj.SetActive(true);
		MainBaseBehaviour.procMgr.LockInput("defaultKey");
	}

	void setzBtnPosition( int numBtn)
	{
		// btn1 keeps its current position and the others stack below it by background height plus
		// spacing: with a height of 60, btn2 sits 70 and btn3 140 below btn1. A count of 0 or more
		// than 3 leaves positions unchanged.
		switch(numBtn)
		{
			case 1:
				btn1.transform.localPosition = new Vector3( btn1.transform.localPosition.x, btn1.transform.localPosition.y, btn1.transform.localPosition.z);
				break;
			case 2:
				btn1.transform.localPosition = new Vector3( btn1.transform.localPosition.x, btn1.transform.localPosition.y, btn1.transform.localPosition.z);
				btn2.transform.localPosition = new Vector3( btn1.transform.localPosition.x, btn1.transform.localPosition.y - _btnBg.height - btnSpacing, btn1.transform.localPosition.z);
				break;
			case 3:
				btn1.transform.localPosition = new Vector3( btn1.transform.localPosition.x, btn1.transform.localPosition.y, btn1.transform.localPosition.z);
				btn2.transform.localPosition = new Vector3( btn1.transform.localPosition.x, btn1.transform.localPosition.y - _btnBg.height - btnSpacing, btn1.transform.localPosition.z);
				btn3.transform.localPosition = new Vector3( btn1.transform.localPosition.x, btn1.transform.localPosition.y - _btnBg.height * 2 - btnSpacing * 2, btn1.transform.localPosition.z);
				break;
			default:
				break;
		}
	}

	void copyOriginalSimpleInfo()
	{
		// Runs once in V_Create, before any Show call changes the layout, so it captures the
		// prefab's values.
		oriCardLifeIconPos = new Vector3( uiItem.cardLifeIcon.transform.localPosition.x, uiItem.cardLifeIcon.transform.localPosition.y, uiItem.cardLifeIcon.transform.localPosition.z);
		oriCardAttackIconPos = new Vector3( uiItem.cardAttackIcon.transform.localPosition.x, uiItem.cardAttackIcon.transform.localPosition.y, uiItem.cardAttackIcon.transform.localPosition.z);
		oriCardLifeIconName = uiItem.cardLifeIcon.spriteName;
		oriCardAttackIconName = uiItem.cardAttackIcon.spriteName;
		oriCardBgWidth = uiItem.cardBackground.width;
	}
}
