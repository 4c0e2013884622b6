/*
 * Drives the centre panel of the card info screen. In the info mode it shows a card's picture, its
 * level, defence and attack numbers, and three equipment slots. In the upgrade, evolution and
 * skill modes it shows six material slots, whose card UIDs come from row 0 of the owning proc's
 * materialData grid. V_Create must run first, because it finds every child object by path and
 * caches it in the fields that the other methods read. The proc's _nowWnd picks the groups that
 * SetCenterObjVisible shows and the title bar that setTitleText requests, and clicks are handed
 * back to the proc to open selection windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using EldaTor;

/// <summary>
/// Keeps cached references into the loaded prefab. Most of the screen's state lives in the
/// ProcCardInfo and is reached through the forwarding properties below.
/// </summary>
public class CardInfoCenterWnd : WndBase
{
	/// <summary>
	/// The base _proc cast to ProcCardInfo. It must really be a ProcCardInfo, since the properties
	/// and nearly every method dereference it.
	/// </summary>
	private ProcCardInfo _parentProc;
	public delegate void FuncPtr();
	/// <summary>
	/// One pending callback shared by transformSceneIn and transformSceneOut. Starting a second
	/// transition before the first finishes overwrites it, so only the latest callback runs.
	/// </summary>
	private FuncPtr _callBackFunc;
	
	public UISprite sprite_Card;
	
	/// <summary>
	/// Effect objects toggled by rarity in setCardIconData.
	/// </summary>
	private GameObject particleLV2;
	private GameObject particleLV3;
	
	private GameObject leftData;
	private UILabel label_LV_Num;
	private UILabel label_AC_Num;
	private UILabel label_AK_Num;
	
	private GameObject rightBtn_Panel;
	private GameObject btn_Armor;
	private GameObject btn_Weapon;
	private GameObject btn_Accessory;
	
	private UISprite sprite_Weapon;
	private UISprite sprite_Armor;
	private UISprite sprite_Accessory;
	
	private GameObject weaponStarGrp;
	private GameObject armorStarGrp;
	private GameObject accessoryStarGrp;
	
	private UISprite weaponStarNum;
	private UISprite armorStarNum;
	private UISprite accessoryStarNum;
	
	// upgrade material
	private GameObject _upgradeMaterialGrp;
	private GameObject _upgradeCardLvUPFx;
	private GameObject _upgradeLeftMaterialPanel;
	private GameObject _upgradeRightMaterialPanel;
	
	/// <summary>
	/// These six-slot arrays run in parallel. Indexes 0-2 are on the left material panel and 3-5 on
	/// the right, and index i matches column i of row 0 in the proc's materialData.
	/// </summary>
	private GameObject[] _upgradeMaterialIcon;
	private GameObject[] _upgradeMaterialBtn;
	private GameObject[] _upgradeStarIcon;
	/// <summary>
	/// Each slot's KeyDataScript holds that slot's current material UID in key, which
	/// updateMaterialData writes.
	/// </summary>
	private KeyDataScript[] _upgradeKeyData;
	private UISprite[]  _upgradeMaterialSprite;
	private UILabel[]   _upgradeMaterialLevel;
	private GameObject[]_upgradeMaterialIconBg;
	private UISprite[] 	_upgradeMaterialRare;
	private GameObject _leftThreeBg;
	private GameObject _leftOneBg;
	/// <summary>
	/// Taken from the left three-slot background sprite so that SetEducationButton can draw a
	/// sprite from the same atlas in slot 0.
	/// </summary>
	private UIAtlas _CardInfoAtlas;
	
	private UITweener[] _upgradeCardLvUP_tweens;
	private TweenResetAllChildInGroup _upgradeCardLvUPFxLastTween;
	/// <summary>
	/// Index 0 is the weapon, 1 the armor and 2 the accessory. Each background shows only while its
	/// slot is empty.
	/// </summary>
	private GameObject[] _bottonBgIcon;	//0:武器 1:盔甲 2:配件
	private TweenParms tweenCardIcon;
	/// <summary>
	/// The start is the panel's local position read in V_Create, and the end is that point moved
	/// 1000 units along x. The slide animations run between these two points.
	/// </summary>
	private Vector3 _startCardIconPosition = Vector3.zero;
	private Vector3 _endCardIconPosition = Vector3.zero;
	private static Dictionary<string, int> im = null;
	#region ProcCardInfo attribute
    /// <summary>
    /// These properties read and write straight through to the proc, so this window keeps no copy
    /// of the shown card, the open type or the card list.
    /// </summary>
    PC showData
    {
        get { return _parentProc.showData; }
        set { _parentProc.showData = value; }
    }
    DefConst.CardInfoOpenType openType
    {
        get { return _parentProc.openType; }
        set { _parentProc.openType = value; }
    }
    List<PC> cardInfoList
    {
        get { return _parentProc.cardInfoList; }
        set { _parentProc.cardInfoList = value; }
    }
    List<UITweener> upgradeCard_tweens
    {
        get { return _parentProc.upgradeCard_tweens; }
    }
    #endregion
	
	/// <summary>
	/// Only sets prefab settings here. No child references exist until V_Create runs on the loaded
	/// panel.
	/// </summary>
	public CardInfoCenterWnd(ProcBase proc) : base(proc)
	{
		_prefabName				= "CardInfo_Center_Card";
		_anchor					= UIAnchor.Side.Center;
		_bUIRoot				= false;
		_pixelPerfect			= false;
		_parentProc				= _proc as ProcCardInfo;
	}
	
	/// <summary>
	/// Every lookup assumes its child path exists in the prefab. If a name changes, Find returns
	/// null and the next .gameObject or GetComponent call fails.
	/// </summary>
	protected override void V_Create()
	{
		//left
		sprite_Card			= _panelGameObj.transform.Find("Sprite_Card").GetComponent<UISprite>();
		particleLV2			= _panelGameObj.transform.Find("magic/gui_magiclit/02_particle_btm").gameObject;
		particleLV3			= _panelGameObj.transform.Find("magic/gui_magiclit/03_particle_str").gameObject;
		leftData			= _panelGameObj.transform.Find("BaseInfo_LeftData").gameObject;
		label_LV_Num		= leftData.transform.Find("Label_LV_Num/Text").GetComponent<UILabel>();
		label_AC_Num		= leftData.transform.Find("Label_AC_Num/Text").GetComponent<UILabel>();
		label_AK_Num		= leftData.transform.Find("Label_AK_Num/Text").GetComponent<UILabel>();
		
		//right
		rightBtn_Panel		= _panelGameObj.transform.Find("BaseInfo_RightBtn").gameObject;
		btn_Weapon			= rightBtn_Panel.transform.Find("Botton_Weapon").gameObject;
		btn_Armor			= rightBtn_Panel.transform.Find("Botton_Armor").gameObject;;
		btn_Accessory		= rightBtn_Panel.transform.Find("Botton_Accessory").gameObject;;
		sprite_Weapon		= btn_Weapon.transform.Find("Icon").GetComponent<UISprite>();
		sprite_Armor		= btn_Armor.transform.Find("Icon").GetComponent<UISprite>();
		sprite_Accessory	= btn_Accessory.transform.Find("Icon").GetComponent<UISprite>();
		
		weaponStarGrp		= btn_Weapon.transform.Find("StarGrp").gameObject;
		armorStarGrp		= btn_Armor.transform.Find("StarGrp").gameObject;
		accessoryStarGrp	= btn_Accessory.transform.Find("StarGrp").gameObject;
		
		weaponStarNum		= weaponStarGrp.transform.Find("StarNum").GetComponent<UISprite>();
		armorStarNum		= armorStarGrp.transform.Find("StarNum").GetComponent<UISprite>();
		accessoryStarNum	= accessoryStarGrp.transform.Find("StarNum").GetComponent<UISprite>();
		
		
		_bottonBgIcon		= new GameObject[3];
		_bottonBgIcon[0]	= rightBtn_Panel.transform.Find("Bottonbg/bg01").gameObject;
		_bottonBgIcon[1]	= rightBtn_Panel.transform.Find("Bottonbg/bg02").gameObject;
		_bottonBgIcon[2]	= rightBtn_Panel.transform.Find("Bottonbg/bg03").gameObject;
		
		// The true argument also collects tweens on inactive children, so tweens on parts that
		// start hidden are registered with the proc too.
		UITweener[] list = _panelGameObj.GetComponentsInChildren<UITweener>(true);
		_parentProc.AddUpgradeCardTweens(list);
		_parentProc.upgradeCardLastTween = _panelGameObj.GetComponent<TweenResetAllChildInGroup>();
		
		// upgrade
        _upgradeMaterialGrp         = _panelGameObj.transform.Find("Material_Grp").gameObject;
        _upgradeCardLvUPFx          = _upgradeMaterialGrp.transform.FindChild("CardLvUP_fx").gameObject;
        GameObject light1 			= _upgradeCardLvUPFx.transform.FindChild("Sprite_light1").gameObject; 
        _upgradeCardLvUPFxLastTween = _panelGameObj.GetComponent<TweenResetAllChildInGroup>();
        
        _upgradeLeftMaterialPanel   = _upgradeMaterialGrp.transform.Find("LeftMaterial_Panel").gameObject;
        _upgradeRightMaterialPanel  = _upgradeMaterialGrp.transform.Find("RightMaterial_Panel").gameObject;
        
		// Called without includeInactive, so it collects only tweens on objects that are active at
		// this moment.
		_upgradeCardLvUP_tweens     = _upgradeMaterialGrp.GetComponentsInChildren<UITweener>();
        
        _leftThreeBg= _upgradeLeftMaterialPanel.transform.FindChild("Sprite_ThreeBg").gameObject;
        _leftOneBg	= _upgradeLeftMaterialPanel.transform.FindChild("Sprite_OneBg").gameObject;
        _CardInfoAtlas  = _leftThreeBg.GetComponent<UISprite>().atlas;
        
        // All eight arrays have length 6 to match the two loops below, which fill indexes 0-2 and
        // 3-5.
        _upgradeMaterialIcon    	= new GameObject[6];
        _upgradeMaterialBtn     	= new GameObject[6];
        _upgradeStarIcon        	= new GameObject[6];
        _upgradeKeyData         	= new KeyDataScript[6];
        _upgradeMaterialSprite  	= new UISprite[6];
        _upgradeMaterialLevel   	= new UILabel[6];
        _upgradeMaterialIconBg  	= new GameObject[6];
        _upgradeMaterialRare		= new UISprite[6];
        
        // 建立左方素材物件
        for (int i=0; i<3; i++)
        {
            // Children are named MaterialIcon0..2 here and MaterialIcon3..5 on the right, so the
            // number in each name equals its array index.
            _upgradeMaterialIcon[i]     = _upgradeLeftMaterialPanel.transform.FindChild("MaterialIcon"+i).gameObject;
            _upgradeMaterialBtn[i]      = _upgradeMaterialIcon[i].transform.FindChild("Sprite_Icon").gameObject;
            _upgradeStarIcon[i]         = _upgradeMaterialBtn[i].transform.FindChild("StarIcon").gameObject;
            
            // The component is added only when it is missing, so running creation again does not
            // stack a second KeyDataScript on the button.
            if (_upgradeMaterialBtn[i].GetComponent<KeyDataScript>() == null)
            {
                _upgradeMaterialBtn[i].AddComponent<KeyDataScript>();
            }
            _upgradeKeyData[i]          = _upgradeMaterialBtn[i].GetComponent<KeyDataScript>();
            _upgradeMaterialSprite[i]   = _upgradeMaterialBtn[i].transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
            _upgradeMaterialLevel[i]    = _upgradeMaterialBtn[i].transform.FindChild("Label_CardLV").GetComponent<UILabel>();
            _upgradeMaterialIconBg[i]   = _upgradeMaterialIcon[i].transform.FindChild("Sprite_IconBg").gameObject;
            _upgradeMaterialRare[i]		= _upgradeMaterialBtn[i].transform.Find("StarNum").GetComponent<UISprite>();
        }
        // 建立右方素材物件
        for (int i=3; i<6; i++)
        {
            _upgradeMaterialIcon[i]     = _upgradeRightMaterialPanel.transform.FindChild("MaterialIcon"+i).gameObject;
            _upgradeMaterialBtn[i]      = _upgradeMaterialIcon[i].transform.FindChild("Sprite_Icon").gameObject;
            _upgradeStarIcon[i]         = _upgradeMaterialBtn[i].transform.FindChild("StarIcon").gameObject;
            
            if (_upgradeMaterialBtn[i].GetComponent<KeyDataScript>() == null)
            {
                _upgradeMaterialBtn[i].AddComponent<KeyDataScript>();
            }
            _upgradeKeyData[i]          = _upgradeMaterialBtn[i].GetComponent<KeyDataScript>();
            _upgradeMaterialSprite[i]   = _upgradeMaterialBtn[i].transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
            _upgradeMaterialLevel[i]    = _upgradeMaterialBtn[i].transform.FindChild("Label_CardLV").GetComponent<UILabel>();
            _upgradeMaterialIconBg[i]   = _upgradeMaterialIcon[i].transform.FindChild("Sprite_IconBg").gameObject;
            _upgradeMaterialRare[i]		= _upgradeMaterialBtn[i].transform.Find("StarNum").GetComponent<UISprite>();
        }
		// tweenCardIcon is created only here. The transform methods test it for null to know that
		// V_Create has run.
		if (_panelGameObj != null)
		{
			tweenCardIcon = new TweenParms();
			_startCardIconPosition 	= _panelGameObj.transform.localPosition;
			_endCardIconPosition	= new Vector3(_panelGameObj.transform.localPosition.x+1000,
												  _panelGameObj.transform.localPosition.y,
												  _panelGameObj.transform.localPosition.z); 
		}
	}

//---------------------------------------------------
//有前方base data資料
	public void setCardBaseData(int level, int ac, int ac_extra, int ak, int ak_extra, int equipmentHP, int equipmentAK)
	{
		// A level of 0 or below shows "1".
		if (level>0) 	label_LV_Num.text	= level.ToString();
		else			label_LV_Num.text	= "1";
		
		// Unlike level, zero passes this test (>= 0) and shows "0". Only a negative AC falls back
		// to "1".
		if (ac>=0) 		
		{	
			label_AC_Num.text	= ac.ToString();
		}
		else			
		{
			label_AC_Num.text	= "1";
		}
		
		// The bonus is added to the number already written, which is parsed back with
		// Convert.ToInt32. For example, ac 120 with equipmentHP 30 shows 150 in blue, and ac -5
		// with equipmentHP 30 shows 1+30 = 31.
		if (equipmentHP > 0)
		{
			int tAC_num = System.Convert.ToInt32(label_AC_Num.text);
			label_AC_Num.text = (tAC_num + equipmentHP).ToString();
			label_AC_Num.color = Color.blue;
		}
		else
		{
			// Without a bonus, the colour is reset to this fixed default so that blue from an
			// earlier call does not remain.
			label_AC_Num.color = new Color(64/255f, 37/255f, 1/255f);
		}
		
		if (ak>=0) 		label_AK_Num.text	= ak.ToString();
		else			label_AK_Num.text	= "1";
		
		// Same rule as AC. For example, ak 80 with equipmentAK 20 shows 100 in blue, and ak 80
		// with equipmentAK 0 shows 80 in the default colour.
		if (equipmentAK > 0)
		{
			int tAK_num = System.Convert.ToInt32(label_AK_Num.text);
			label_AK_Num.text = (tAK_num + equipmentAK).ToString();
			label_AK_Num.color = Color.blue;
		}
		else
		{
			label_AK_Num.color = new Color(64/255f, 37/255f, 1/255f);
		}
	}
	
	public void setCardIconData(string bigIcon, int nowRare)
	{
		
		// An empty bigIcon leaves the current card picture as it was, but the rarity effects below
		// still update.
		if (!bigIcon.Equals (string.Empty)) {
			string atlasName = string.Empty;

			atlasName = gDefines.GetAtlasName(bigIcon);

			AssignUISpriteAtlas (atlasName, "Card", sprite_Card);
		}
		// Rarity 0-2 shows neither effect, 3-4 shows only the LV2 effect, and 5 or more shows
		// both.
		particleLV2.SetActive(nowRare >=3);
		particleLV3.SetActive(nowRare >=5);
	}
	
	public void SetCenterObjVisible()
	{
		// The four material modes differ only in the right panel, the background and left slots
		// 1-2. CARDUPGRADE and CARDSKILLUPGRADE show all six slots on the three-slot background.
		// CARDEVOLUCTION and CARDSKILLLEARN hide the right panel (slots 3-5) and slots 1-2, which
		// leaves only slot 0 on the one-slot background.
		switch(_parentProc._nowWnd)
		{
		case DefConst.CardInfoOpenWndType.CARDINFO:
			rightBtn_Panel.SetActive(true);
			leftData.SetActive(true);
			_upgradeMaterialGrp.SetActive(false);
			break;
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			rightBtn_Panel.SetActive(false);
			leftData.SetActive(false);
			_upgradeMaterialGrp.SetActive(true);
			_upgradeRightMaterialPanel.SetActive(true);
			_leftThreeBg.SetActive(true);
			_leftOneBg.SetActive(false);
			// These are the same children cached in V_Create as _upgradeMaterialIcon[1] and [2],
			// looked up again by name.
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon1").gameObject.SetActive(true);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon2").gameObject.SetActive(true);
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			rightBtn_Panel.SetActive(false);
			leftData.SetActive(false);
			_upgradeMaterialGrp.SetActive(true);
			_upgradeRightMaterialPanel.SetActive(false);
			_leftThreeBg.SetActive(false);
			_leftOneBg.SetActive(true);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon1").gameObject.SetActive(false);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon2").gameObject.SetActive(false);
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			rightBtn_Panel.SetActive(false);
			leftData.SetActive(false);
			_upgradeMaterialGrp.SetActive(true);
			_upgradeRightMaterialPanel.SetActive(false);
			_leftThreeBg.SetActive(false);
			_leftOneBg.SetActive(true);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon1").gameObject.SetActive(false);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon2").gameObject.SetActive(false);
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			rightBtn_Panel.SetActive(false);
			leftData.SetActive(false);
			_upgradeMaterialGrp.SetActive(true);
			_upgradeRightMaterialPanel.SetActive(true);
			_leftThreeBg.SetActive(true);
			_leftOneBg.SetActive(false);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon1").gameObject.SetActive(true);
			_upgradeLeftMaterialPanel.transform.Find("MaterialIcon2").gameObject.SetActive(true);
			break;
		// An unknown mode only logs, so the visibility from the previous call stays as it was.
		default:
			Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
		
	}
	
	public void setEquipData(string weapon, int weaponRarity, string armor, int armorRarity, string accessory, int accessoryRarity)
	{
		// An empty name shows the slot's background and the default sprite and hides the rarity
		// stars.
		if (weapon.Equals(string.Empty))
		{
			_bottonBgIcon[0].SetActive(true);
			sprite_Weapon.spriteName = "rightskill02";
			weaponStarGrp.SetActive(false);
		}
		else
		{
			_bottonBgIcon[0].SetActive(false);
			// spriteName is cleared before the assignment so that the check below can tell whether
			// the assignment set a sprite. If it is still empty, the slot retries with the fixed
			// fallback name.
			sprite_Weapon.spriteName = string.Empty;
			AssignUISpriteAtlas(gDefines.GetAtlasName(weapon),"Icon",sprite_Weapon);
			if (sprite_Weapon.spriteName == string.Empty)
			{
				AssignUISpriteAtlas(gDefines.GetAtlasName("cp001a"),"Icon",sprite_Weapon);
			}
			weaponStarGrp.SetActive(true);
			// The rarity digit is picked by name. For example, weaponRarity 4 gives
			// "small_red_num4".
			weaponStarNum.spriteName = "small_red_num"+weaponRarity;
		}
		
		// The armor slot follows the same steps as the weapon slot, with background index 1 and
		// its own default sprite.
		if (armor.Equals(string.Empty))
		{
			_bottonBgIcon[1].SetActive(true);
			sprite_Armor.spriteName = "rightskill01";
			armorStarGrp.SetActive(false);
		}
		else
		{
			_bottonBgIcon[1].SetActive(false);
			sprite_Armor.spriteName = string.Empty;
			AssignUISpriteAtlas(gDefines.GetAtlasName(armor),"Icon",sprite_Armor);
			if (sprite_Armor.spriteName == string.Empty)
			{
				AssignUISpriteAtlas(gDefines.GetAtlasName("cp001a"),"Icon",sprite_Armor);
			}
			armorStarGrp.SetActive(true);
			armorStarNum.spriteName = "small_red_num"+armorRarity;
		}
		
		// The accessory slot follows the same steps, with background index 2.
		if (accessory.Equals(string.Empty))
		{
			_bottonBgIcon[2].SetActive(true);
			sprite_Accessory.spriteName = "rightskill03";
			accessoryStarGrp.SetActive(false);
		}
		else
		{
			_bottonBgIcon[2].SetActive(false);
			sprite_Accessory.spriteName = string.Empty;
			AssignUISpriteAtlas(gDefines.GetAtlasName(accessory),"Icon",sprite_Accessory);
			if (sprite_Accessory.spriteName == string.Empty)
			{
				AssignUISpriteAtlas(gDefines.GetAtlasName("cp001a"),"Icon",sprite_Accessory);
			}
			accessoryStarGrp.SetActive(true);
			accessoryStarNum.spriteName = "small_red_num"+accessoryRarity;
		}
	}
	
	#region upgrade material
	
    public void updateMaterialData()
    { //更新成功後的materialData覆寫進UI上的值
        // Copies row 0 of materialData into each slot's key and redraws that slot. Call this after
        // any change to materialData so the screen matches it.
        for (int i=0; i<6; i++) {
            _upgradeKeyData[i].key = _parentProc.materialData[0, i];
            setMaterialInfo(i, _upgradeKeyData[i].key);
        }
    }
    /// <summary>
    /// Gives all six slots the empty look but leaves their keys and materialData unchanged, so a
    /// later updateMaterialData redraws the real contents.
    /// </summary>
    public void hideMaterialData() {
        for (int i=0; i<6; i++)
        {
            _upgradeStarIcon[i].SetActive(false);
            _upgradeMaterialIconBg[i].SetActive(true);
            _upgradeMaterialSprite[i].spriteName = string.Empty;
            _upgradeMaterialLevel[i].text = string.Empty;
            _upgradeMaterialRare[i].spriteName = "0";
        }
    }
    /// <summary>
    /// A UID above 0 shows that card's small icon, the LV text plus its level (level 12 gives LV
    /// followed by "12") and its rarity digit. Any other UID gives the same empty look as
    /// hideMaterialData.
    /// </summary>
    private void setMaterialInfo(int i, int UID)
    {   //i:0~5 ,, KeyDataScript 綁 key 值
        PC pc = PlayerData.instance.pcMgr.GetPC(Convert.ToUInt32(UID));
        if (UID>0)
        {
            _upgradeStarIcon[i].SetActive(true);
            _upgradeMaterialIconBg[i].SetActive(false);
            Main.SetIconUISprite(pc.smallIconID, _upgradeMaterialSprite[i]);
            _upgradeMaterialSprite[i].spriteName = pc.smallIconID;
            _upgradeMaterialLevel[i].text = DefConst.DefString.LV + pc.level;
            _upgradeMaterialRare[i].spriteName = "small_red_num" + pc.nowRare;
        }
        else
        {
            _upgradeStarIcon[i].SetActive(false);
            _upgradeMaterialIconBg[i].SetActive(true);
            _upgradeMaterialSprite[i].spriteName = string.Empty;
            _upgradeMaterialLevel[i].text = string.Empty;
            _upgradeMaterialRare[i].spriteName = "0";
        }
    }
    public void resetMaterialData()
    {   //還原素材數據操作前原狀態
        // Zeroing all six entries before the redraw makes every key 0 and shows every slot as
        // empty.
        _parentProc.materialData[0, 0]  = 0;
        _parentProc.materialData[0, 1]  = 0;
        _parentProc.materialData[0, 2]  = 0;
        _parentProc.materialData[0, 3]  = 0;
        _parentProc.materialData[0, 4]  = 0;
        _parentProc.materialData[0, 5]  = 0;
        this.updateMaterialData(); 
    }
    /// <summary>
    /// Returns the live array itself, so callers share the same slot objects rather than a copy.
    /// </summary>
    public GameObject[] GetUpgradeMaterialIcon()
    {   //取得素材物件
        return _upgradeMaterialIcon;
    }
    
    public void SetEducationButton( string name )
    {
        // Only "offering" is handled, and any other name does nothing. Slot 0 gets the plus sprite
        // from the cached atlas at 1.5 scale. Its icon is registered with the education manager,
        // which runs CB_Offering when the player touches it.
        switch ( name )
        {
            case "offering":
                _upgradeMaterialSprite[0].atlas = _CardInfoAtlas;
                _upgradeMaterialSprite[0].spriteName = "card_plus_bg";
                _upgradeMaterialSprite[0].transform.localScale = new Vector3( 1.5f, 1.5f );
                PlayerData.instance.educationMgr.NeedToTouch(
                                _upgradeMaterialIcon[0], CB_Offering );
                break;
        }
    }
    
    public void CB_Offering()
    {
        // Opens material selection and then puts slot 0 back to scale 1.0 after the 1.5 scale set
        // by SetEducationButton.
        _parentProc.Open_SelectMaterial();
        _upgradeMaterialSprite[0].transform.localScale = new Vector3( 1.0f, 1.0f );
    }
    
    // nguiWnd event
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // While input is locked the event is ignored before any sound plays.
        if(MainBaseBehaviour.procMgr.IsLockInput())
            return false;
            
        // The click sound plays for every click that has a source object, including clicks that
        // match no slot or button.
        if ( e.eventType == NguiEventType.onClick && e.fromGameObj)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
        	// Every material slot leads to the same checks and selection window. The slot's index
        	// does not change the result.
        	for (int i=0; i<6; i++)
            {
                if (_upgradeMaterialIcon[i] != null && e.fromGameObj.Equals(_upgradeMaterialIcon[i]))
                {
                    if (_parentProc._nowWnd == DefConst.CardInfoOpenWndType.CARDEVOLUCTION)
                    { // 品級已達上限,吃不了了~
                        // Evolution is refused once the card's rarity reaches PlayerData's
                        // rarityMax. A message box with an empty title and one confirm button is
                        // shown instead.
                        if (showData.nowRare >= PlayerData.instance.rarityMax)
                        {
                            string[] buttonTexts = new string[1];
                            buttonTexts[0] = DefConst.DefString.Confirm;

                            string msg = DefConst.DefString.CardRarityFull;

                            MainBaseBehaviour.procMgr.ShowMsgBox("", msg, buttonTexts);
                        }
                        else
                        {
                            _parentProc.Open_SelectMaterial();
                        }
                    }
                    else if (_parentProc._nowWnd == DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE)
                    { //技能等級已滿,吃不了了~
                        // Skill upgrade is refused when showData.skillLevel02 is at or above
                        // PlayerData's rarityMax, again with a single-button message box.
                        if (showData.skillLevel02 >= PlayerData.instance.rarityMax)
                        {
                            string[] buttonTexts = new string[1];
                            buttonTexts[0] = DefConst.DefString.Confirm;

                            string msg = DefConst.DefString.CardSkillLevelFull;

                            MainBaseBehaviour.procMgr.ShowMsgBox("", msg, buttonTexts);
                        }
                        else // 吃的進來
                        {
                            _parentProc.Open_SelectMaterial();
                        }
                    }                   
                    else
                    {
                        _parentProc.Open_SelectMaterial();
                    }
                    
                    // Only material-slot clicks return true. Equipment button clicks below still
                    // return false after they open a selection.
                    return true;
                }
            }
            // An equipment slot opens the backpack's choice of pieces for that slot.
            if (e.fromGameObj.Equals(btn_Weapon))
                _parentProc.Open_SelectEquipment(DefConst.EquipmentPositionType.Weapon, showData.weaponEquipment);
            else if (e.fromGameObj.Equals(btn_Armor))
                _parentProc.Open_SelectEquipment(DefConst.EquipmentPositionType.Armor, showData.armorEquipment);
            else if (e.fromGameObj.Equals(btn_Accessory))
                _parentProc.Open_SelectEquipment(DefConst.EquipmentPositionType.Accessory, showData.accessoryEquipment);
        }
        return false;
    }
    
    #endregion
    
//--------------------------------------------------
	
	public void setTitleText(bool visiable = false, bool islock = false)
	{
		// In CARDINFO mode, visiable false gives a bar with only a return button wired to
		// onClickBackWithDisable. Visiable true adds a right button: UNLOCK when islock is true,
		// LOCK otherwise, both wired to onClickLock. Every other mode shows a return-only bar with
		// its own title.
		switch (_parentProc._nowWnd)
		{
		case DefConst.CardInfoOpenWndType.CARDINFO:
			if (visiable) 
			{
				if (islock == true) 	
				{
					MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.CardInfo,
											   DefConst.TitleBtnType.RETURN,
											   DefConst.TitleBtnType.UNLOCK,
											   _parentProc.onClickBack,
											   _parentProc.onClickLock);
				}
				else									
				{
					MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.CardInfo,
											   DefConst.TitleBtnType.RETURN,
											   DefConst.TitleBtnType.LOCK,
											   _parentProc.onClickBack,
											   _parentProc.onClickLock);
				}
			}
			else
			{
				MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.CardInfo,
											   DefConst.TitleBtnType.RETURN,
											   DefConst.TitleBtnType.NONE,
											   _parentProc.onClickBackWithDisable,
											   null);
			}
			break;
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.CardLevelUp,
										   DefConst.TitleBtnType.RETURN,
										   DefConst.TitleBtnType.NONE,
										   _parentProc.onClickBack,
										   null);
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.CardEvolution,
										   DefConst.TitleBtnType.RETURN,
										   DefConst.TitleBtnType.NONE,
										   _parentProc.onClickBack,
										   null);
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.SkillLearn,
										   DefConst.TitleBtnType.RETURN,
										   DefConst.TitleBtnType.NONE,
										   _parentProc.onClickBack,
										   null);
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:	
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.SkillLevelUp,
										   DefConst.TitleBtnType.RETURN,
										   DefConst.TitleBtnType.NONE,
										   _parentProc.onClickBack,
										   null);
			break;
		default:
			// An unknown mode logs its value and requests no title bar.
			Debug.LogError("ProcCardInfo WndType Error" + _parentProc._nowWnd);
			break;
		}
	}
	
	public void sendLockRequest(List<uint> lockCardList, List<uint> unlockCardList)
	{
		// Both lists go to the request unchanged.
		NetRequest.instance.requestLockCard(lockCardList, unlockCardList);
	}
	
	#region UI transform
	/// <summary>
	/// Places the panel at the end position without animating, ready for transformSceneIn. Before
	/// V_Create it does nothing.
	/// </summary>
	public void initTransformSceneIn()
	{
		if (_panelGameObj != null && tweenCardIcon != null)
		{
			_panelGameObj.transform.localPosition 	= _endCardIconPosition;
		}
	}
	/// <summary>
	/// Snaps the panel to the start position and tweens it to the end position over 0.5 seconds.
	/// The callback is stored first and runs when the tween completes.
	/// </summary>
	public void transformSceneOut(FuncPtr cbFunc = null)
	{
		MainBaseBehaviour.procMgr.MainTitleTransformOut();
		_callBackFunc = cbFunc;
		if (_panelGameObj != null && tweenCardIcon != null)
		{
			_panelGameObj.transform.localPosition 	= _startCardIconPosition;
			// The same TweenParms instance is reused by both directions, with the target position
			// and completion handler supplied on each call.
			tweenCardIcon.Prop("localPosition", _endCardIconPosition).OnComplete(finishTransformSceneOut);
			HOTween.To(_panelGameObj.transform, 0.5f, tweenCardIcon);
		}
		else
		{
			Debug.LogError("WndCardInfo -> TransformSceneOut Error");
		}
	}
	
	/// <summary>
	/// The mirror of transformSceneOut: the panel snaps to the end position and tweens back to the
	/// start position over 0.5 seconds.
	/// </summary>
	public void transformSceneIn(FuncPtr cbFunc = null)
	{
		MainBaseBehaviour.procMgr.MainTitleTransformIn();
		_callBackFunc = cbFunc;
		if (_panelGameObj != null && tweenCardIcon != null)
		{
			_panelGameObj.transform.localPosition 	= _endCardIconPosition;
			tweenCardIcon.Prop("localPosition", _startCardIconPosition).OnComplete(finishTransformSceneIn);
			HOTween.To(_panelGameObj.transform, 0.5f, tweenCardIcon);
		}
		else
		{
			Debug.LogError("WndCardInfo -> TransformSceneIn Error");
		}
	}
	
	private void finishTransformSceneIn()
	{
		// The field is cleared before the call so that a callback which starts another transition
		// can store its new callback without having it wiped afterwards.
		if (_callBackFunc != null)
		{
			FuncPtr func = _callBackFunc;
			_callBackFunc = null;
			
			func();
		}
	}
	
	private void finishTransformSceneOut()
	{
		// Same handoff as finishTransformSceneIn. The callback runs at most once per transition.
		if (_callBackFunc != null)
		{
			FuncPtr func = _callBackFunc;
			_callBackFunc = null;
			
			func();
		}
	}
	#endregion
}
