/*
 * Holds the state of one battle screen for two sides, challengers and defenders, each with
 * FIGHTCARDMAX card slots, and binds that state to the scene's UI objects. The constructor
 * allocates every per-slot array and then calls InitFightData, which zeroes card stats, drops
 * cached scene references, clears queued actions and wave rewards, and reloads the default card
 * and icon atlases. Callers fill slots with AddCardData, queue actions with AddFightData and
 * rewards with AddFightWaveRewardsData, and pick a layout with SetFormationID before calling
 * InitFightWnd. InitFightWnd finds panels, cards, icons, sliders and effects by child name and
 * registers FightMgrUpdate with Main. Unless the test panel lookup returns early, it ends with
 * CreateFightObject, which sets up the background, both sides' cards and the HP sliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public partial class FightManager
{
	//戰鬥牌(墓碑)的圖檔
	private const string strTombSpriteName = "c901a";

    // usage: 在戰鬥畫面上顯示最高回合數，30
    private const string strTopPanelMaxRoundNum = "30";

	//@ define animation const string
	private const string ANIMATION_HITSHAKE = "HitShake";
	private const string ANIMATION_IDLE = "Idle";
	private const string ANIMATION_SKILL = "Skill";

	//@ define int value
	private const int DEFENDER_TARGET_1 = 32;
	/// <summary>
	/// Together with DEFENDER_TARGET_1 above, these are single bits from 32 down to 1, so any mix
	/// of the six fits in 0..63 and each one can be tested on its own with a bitwise AND.
	/// </summary>
	private const int DEFENDER_TARGET_2 = 16;
	private const int DEFENDER_TARGET_3 = 8;
	private const int DEFENDER_TARGET_4 = 4;
	private const int DEFENDER_TARGET_5 = 2;
	private const int DEFENDER_TARGET_6 = 1;

	/////////////////////////
	// define delegate
	private gDefines.FightRuleHandler[] _Rule;
	private gDefines.FightRuleHandler[] _RuleEnd;
	private gDefines.FightEffectHandler[] _EffectRule;

	/////////////////////////
	// Def Local Array
	private ArrayList _FightShowDatas;
	/// <summary>
	/// Holds boxed gDefines.FightWaveRewards records appended by AddFightWaveRewardsData in call
	/// order; InitFightData empties it.
	/// </summary>
	private ArrayList _FightWaveRewardData;
	/// <summary>
	/// Holds one panel per formation layout, not one per card: InitFightWnd fills it from
	/// BottomFightPanel_0 onward and takes the entry at _nFormationID as _PanelChallenge_Target.
	/// </summary>
	private GameObject[] _Panel_Challenge;
	private GameObject[] _Panel_Defend;
	private GameObject[] _Tag_Challenge;
	private GameObject[] _Tag_Defend;
	private GameObject[] _Obj_Challenge;
	private GameObject[] _Obj_Defend;
	private GameObject[] _Icon_Challenge;
	private GameObject[] _Icon_Defend;
	private GameObject[] _IconDead_Challenge;
	private GameObject[] _IconDead_Defend;
	private GameObject[] _IconHurt_Challenge;
	private GameObject[] _IconHurt_Defend;
	private GameObject[] _IconAttack_Challenge;
	private GameObject[] _IconEmpty_Defend;
	private GameObject[] _IconEmpty_Challenge;
	private GameObject[] _IconAttack_Defend;
	private GameObject[] _TombObj_Challenge;
	private GameObject[] _TombObj_Defend;
	private UISlider[] _HpSlider_Challenge;
	private UISlider[] _HpSlider_Defend;
	private GameObject[] _AnchorPos_Challenge;
	private GameObject[] _AnchorPos_Defend;
	private GameObject[] _InfighterTag_Challenge;
	private GameObject[] _InfighterTag_Defend;
	private UnityEngine.Animation[] _Animate_Challenge;
	private UnityEngine.Animation[] _Animate_Defend;
	private uint _SubZoneID;
	private uint _SubZoneType;
	private string _StrBackground = string.Empty;
	private int _nFormationID;
	private bool bReturn;
	private bool bFightProcessing;
	private bool bStopEffect;
	private bool bActiveTestPanel;
	private GameObject _CenterTag;
	private GameObject _OutSideTag;
	private int[] _nCombinationGroups;
	private Material[] _uniteMaterial;
	private UISprite[] _uniteSprite;
	private GameObject _PanelCenter;
	private UISprite _unitNameSprite;
	private string _unitIconName = string.Empty;
	private Dictionary<int, string[]> _UniteGroups = new Dictionary<int, string[]>();
	private ArrayList _unitMatCollect = new ArrayList();
	private UIAtlas defaultCardAtlas = null;
	private UIAtlas defaultIconAtlas = null;
	bool bEffectTestPanel = false;
	private GameObject TestPanel;
	private GameObject StopEffBtn;
	private GameObject PlayEffInput;
	private GameObject PlayEffBtn;

	/// <summary>
	/// Slot data for each side, allocated once in the constructor; InitFightData zeroes the stats
	/// in place instead of replacing the objects, so the same FightCard instances are reused from
	/// fight to fight.
	/// </summary>
	private gDefines.FightCard[] _Challengers;
	private gDefines.FightCard[] _Defenders;
	private CardRow[] _Challeng_Card_Data;
	private CardRow[] _Defend_Card_Data;
	private GameObject _PanelChallenge_Target;
	private GameObject _PanelDefend_Target;
	private float _fAlphaPerFrame;
	private float _fTime;
	private int _nWinnerID;
	private int _nWaveID;
	private int _nWaveTotal;
	private bool _bPlayTestEff;
	private bool _bFightEducationMode;
	private bool _bFightWaitFlag;
	private bool _bSettingBgAndMusic;
	private bool _bPlayFightStart;
	private bool _bStopFight;
	private GameObject _UniteEff;
	private MoveObjectRule _csUniteMove;
	private ChildsColor[] _csChildsColor;
	private bool[] _csChildsSound;
	private MoveObjectRule _csStartMove;
	private GameObject _BattleWaveEff;
	private ShopMoveObjectRule _csBattleWaveMove;
	private bool isNeedStartEff;
	private bool _bFlagPVP;
	private int _battle_TotalWave;
	private int _now_BattleWave;
	private UISprite sprite_NowWave_TenDigit;
	private UISprite sprite_NowWave_SingleDigit;
	private UISprite sprite_TotalWave_TenDigit;
	private UISprite sprite_TotalWave_SingleDigit;
	private int iTopPanelAtribNum;
	private int iTopPanelRoundNum;
	private int iTopPanelCardNum;
	private int iTopPanelGoldNum;
	private int _iActionCount;
	private GameObject _titlePabel;
	private UISprite _atribIcon;
	private UILabel _atribLabel;
	private UILabel _roundLabel;
	private UILabel _cardLabel;
	private UILabel _goldLabel;
	private UISprite _fightSpeedSprite;
	private UILabel _fightSpeedLabel;
	public bool eduDramaFlag;
	private FightWaveRow dataWave;
	private int nowWave;
	private int totalWave;
	private int[] battleWave;
	private int[] playerTeam;
	private int[] enemyTeam;
	private GameObject _settlementPanel;
	private GameObject _victory;
	private GameObject _defeat;
	private GameObject _title;
	private GameObject _background;
	private GameObject _settlementBg;
	private GameObject _signboard;
	private GameObject _levelup;
	private GameObject _battleEvent;
	private GameObject _ranking;
	private GameObject _vectory_FightFriendInfo;
	private GameObject _vectory_GetCardInfo;
	private GameObject _vectory_LevelUpPersonalInfo;
	private GameObject _vectory_SettlementInfo;
	private GameObject _defeat_AskBoard;
	private GameObject _defeat_SettlementInfo;
	private GameObject _blackMaskRef;
	private SignboardFx _signboardFx;
	private UILabel _titleText;
	private GameObject _BattleEventBgEff;
	private GameObject _BattleEventTextEff;
	private GameObject _BattleEventWarningTextEff;
	private UISprite _redMask;
	private TweenAlpha[] _defeatLineTweenAlpha;
	private TweenPosition[] _defeatLineTweenPosition;
	private TweenPosition[] _ghostFireTweenPosition;
	private VictorySettlement _victorySettlement;
	private DefeatSettlement _defeatSettlement;
	private LevelUpPersonalInfo _levelUpPersonalInfo;
	private FightFriendInfo _fightFriendInfo;
	private GetCardInfo _getCardInfo;
	private DefeatAskBoard _defeatAskBoard;
	private BattleEventSettlement _battleEventSettlement;
	private Rank _rankInfo;
	private FightSettlementParam _fightSettlementParam;
	private SettlementDisplay _settlementDisplay;
	private ShopMoveObjectRule _csBattleEventBgEff;
	private BattleEventMoveRule _csBattleEventTextEff;
	private ShowObjectRule _csBattleEventWarningTextEff;
	private SettlementJsonData _settlementData;
	private PlayerDataRecord _playerDataBeforePrize;
	private PlayerDataRecord _playerDataAfterPrize;
	private FightFriendDataRecord _fightFriendData;
	private BattleEventSettlementData _battleEventSettlementData;
	private bool isNeedBattleWaveEff = true;
	/// <summary>
	/// Also copied into Time.timeScale by InitFightWnd; InitFightData does not reset it, so a
	/// chosen speed carries over into the next fight.
	/// </summary>
	private int _fightSpeed = 1;
	
	/// <summary>
	/// Order matters here: the rule tables are built first, then every per-slot array is allocated
	/// and both sides get fresh FightCard objects, and only then does InitFightData run, because it
	/// writes into each of those arrays by index.
	/// </summary>
	public FightManager()
	{
		// 定義規則型態
		FightManagerRuleDefine();
		FightManagerEffectRuleDef();

        _FightShowDatas = new ArrayList();
        _FightWaveRewardData = new ArrayList();
        _Challengers = new gDefines.FightCard[gDefines.FIGHTCARDMAX];
        _Defenders = new gDefines.FightCard[gDefines.FIGHTCARDMAX];
		_Tag_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_Tag_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_Obj_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_Obj_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_Icon_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_Icon_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_IconDead_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_IconDead_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_IconHurt_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_IconHurt_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_IconAttack_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_IconAttack_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_IconEmpty_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_IconEmpty_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_TombObj_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_TombObj_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_HpSlider_Challenge = new UISlider[gDefines.FIGHTCARDMAX];
		_HpSlider_Defend = new UISlider[gDefines.FIGHTCARDMAX];
		_Panel_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_Panel_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_AnchorPos_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_AnchorPos_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_Challeng_Card_Data = new CardRow[gDefines.FIGHTCARDMAX];
		_Defend_Card_Data = new CardRow[gDefines.FIGHTCARDMAX];
		_InfighterTag_Challenge = new GameObject[gDefines.FIGHTCARDMAX];
		_InfighterTag_Defend = new GameObject[gDefines.FIGHTCARDMAX];
		_Animate_Challenge = new UnityEngine.Animation[gDefines.FIGHTCARDMAX];
		_Animate_Defend = new UnityEngine.Animation[gDefines.FIGHTCARDMAX];
		_csChildsColor = new ChildsColor[gDefines.FIGHTCARDMAX];
		_csChildsSound = new bool[gDefines.FIGHTCARDMAX];
		_uniteMaterial = new Material[gDefines.FIGHTCARDMAX];
		_uniteSprite = new UISprite[gDefines.FIGHTCARDMAX];
		for (int i=0; i< gDefines.FIGHTCARDMAX; i++) {
			_Challengers[i] = new gDefines.FightCard ();
			_Defenders[i] = new gDefines.FightCard ();
		}

		// Init Data
		InitFightData();
	}

	/// <summary>
	/// Read-only, so callers cannot change the wait state through this property.
	/// </summary>
	public bool FightWaitFlag
	{
		get { return _bFightWaitFlag; }
	}

	/// <summary>
	/// Setting it stores the value; InitFightWnd copies it into Time.timeScale and the speed label.
	/// </summary>
	public int fightSpeed
	{
		get { return _fightSpeed; }
		set { _fightSpeed = value; }
	}

	/// <summary>
	/// Resets per-fight state so one instance can serve many fights. It turns the flags off, clears
	/// queued data, zeroes card stats and attributes, and drops cached scene objects, which
	/// InitFightWnd looks up again. It also sets the top-panel counters back to 0, resets
	/// settlement data and reloads the default atlases.
	/// </summary>
	public void InitFightData() 
	{
		bReturn = false;
		bFightProcessing = false;
		bStopEffect = false;
		_bSettingBgAndMusic = false;
		_bPlayFightStart = false;
		_bStopFight = false;

		// Guarded so that a null list is left alone instead of throwing; Clear is also skipped
		// when the list is already empty.
		if ( null != _FightShowDatas && 0 < _FightShowDatas.Count ) {
			_FightShowDatas.Clear();
		}

		if( null != _FightWaveRewardData && 0 < _FightWaveRewardData.Count ) {
			_FightWaveRewardData.Clear();
		}

		for ( int i=0; i<gDefines.FIGHTCARDMAX; ++i ) {
			_Challengers[i].nAtt = 0;
			_Defenders[i].nAtt = 0;
			_Challengers[i].nCardID = 0;
			_Defenders[i].nCardID = 0;
			_Challengers[i].nHp = 0;
			_Defenders[i].nHp = 0;
			_Challengers[i].nLevel = 0;
			_Defenders[i].nLevel = 0;
			_Challengers[i].nSkill_LV_1 = 0;
			_Defenders[i].nSkill_LV_1 = 0;
			_Challengers[i].nSkill_LV_2 = 0;
			_Defenders[i].nSkill_LV_2 = 0;

			// The challenger's attribute array length bounds the writes on both sides, so both
			// sides' nAttribute arrays are assumed to be at least that long.
			for ( int j=0; j<_Challengers[i].nAttribute.Length; ++j ) {
				_Challengers[i].nAttribute[j] = 0;
				_Defenders[i].nAttribute[j] = 0;
			}
			_Challeng_Card_Data[i] = null;
			_Defend_Card_Data[i] = null;
			_Tag_Challenge[i] = null;
			_Tag_Defend[i] = null;
			_Obj_Challenge[i] = null;
			_Obj_Defend[i] = null;
			_Icon_Challenge[i] = null;
			_Icon_Defend[i] = null;
			_IconDead_Challenge[i] = null;
			_IconDead_Defend[i] = null;
			_IconHurt_Challenge[i] = null;
			_IconHurt_Defend[i] = null;
			_IconAttack_Challenge[i] = null;
			_IconAttack_Defend[i] = null;
			_IconEmpty_Challenge[i] = null;
			_IconEmpty_Defend[i] = null;
			_TombObj_Challenge[i] = null;
			_TombObj_Defend[i] = null;
			_HpSlider_Challenge[i] = null;
			_HpSlider_Defend[i] = null;
			bEffectTestPanel = false;
		}

		for ( int i=0; i<gDefines.FIGHTCARDMAX; ++i ) {
			_Panel_Challenge[i] = null;
			_Panel_Defend[i] = null;
		}

		for ( int i=0; i<gDefines.FIGHTCARDMAX; ++i ) {
			_AnchorPos_Challenge[i] = null;
			_AnchorPos_Defend[i] = null;
			_InfighterTag_Challenge[i] = null;
			_InfighterTag_Defend[i] = null;
			_Animate_Challenge[i] = null;
			_Animate_Defend[i] = null;
		}

		_SubZoneID = 0;
		_SubZoneType = 0;
		_StrBackground = string.Empty;
		_nFormationID = 0;
		_PanelChallenge_Target = null;
		_PanelDefend_Target = null;

		iTopPanelAtribNum = 0;
		iTopPanelRoundNum = 0;
		iTopPanelCardNum = 0;
		iTopPanelGoldNum = 0;

		InitSettlementData ();

		_battle_TotalWave = 0;
		_now_BattleWave = 0;

		defaultCardAtlas = null;
		defaultIconAtlas = null;
		// Each default atlas stays null when FindAtlasDynamic returns no object, and later code
		// sees that null.
		GameObject go = WndBase.FindAtlasDynamic( "c001a", "Card" );
		if( null != go ) { defaultCardAtlas = go.GetComponent<UIAtlas> (); }
		go = WndBase.FindAtlasDynamic( "cp001a", "Icon" );
		if( null != go ) { defaultIconAtlas = go.GetComponent<UIAtlas> (); }
	}

	/// <summary>
	/// Call this before InitFightWnd, which indexes both formation panel arrays with this value, so
	/// it has to lie in 0..FIGHTCARDMAX-1.
	/// </summary>
	public void SetFormationID( int nFormationID )
	{
		_nFormationID = nFormationID;
	}
	
	/// <summary>
	/// Fills one slot on the chosen side. An out-of-range index, or an align other than Challenger
	/// or Defender, leaves every slot unchanged. nHp receives nMaxHp while nCurrentHp receives nHp,
	/// so a card added with max 100 and hp 40 ends with nHp 100 and nCurrentHp 40.
	/// </summary>
	public void AddCardData( int nIndex,
							gDefines.FightAlign type,
							uint nID, int nLv, int nMaxHp, int nHp, int nAtt,
                            int[] nAttrib,
                            int nSkill_LV_1, int nSkill_LV_2,
                            int nRarity)
	{
		if ( nIndex < 0 || nIndex >= gDefines.FIGHTCARDMAX )
			return;
		
		gDefines.FightCard[] pCard = null;
		switch ( type ) {
		case gDefines.FightAlign.Challenger:
			pCard = _Challengers;
			break;
		case gDefines.FightAlign.Defender:
			pCard = _Defenders;
			break;
		default:
			Debug.Log("No FightAlign");
			return;
		}

		pCard[nIndex].nCardID = nID;
		pCard[nIndex].nLevel = nLv;
		pCard[nIndex].nHp = nMaxHp;
		pCard[nIndex].nAtt = nAtt;
		pCard[nIndex].nSkill_LV_1 = nSkill_LV_1;
		pCard[nIndex].nSkill_LV_2 = nSkill_LV_2;
		pCard[nIndex].nRarity = nRarity;

		// Only the first six attributes are copied; the loop stops as soon as index 6 is
		// reached, and nCurrentHp is still written after it.
		for ( int i=0; i<nAttrib.Length; ++i ) {
			if ( i >= 6 )
				break;

			pCard[nIndex].nAttribute[i] = nAttrib[i];
		}

		pCard[nIndex].nCurrentHp = nHp;

	}

	/// <summary>
	/// Turns one action record into a FightShow_Data and queues it in _FightShowDatas, which keeps
	/// call order. nDefTag and nCritical are handed to ParseBitData to fill the record's bDefTag
	/// and bCritical arrays.
	/// </summary>
	public void AddFightData( int nFightAct, int nAlign, int nAttTag, int nDefTag, int nCritical, int nValue, int nRound, int nDialogID = 0)
	{
		// The attacker tag is 1-based and may be offset by FIGHTCARDMAX, and a single subtraction
		// folds it back. With FIGHTCARDMAX 6, tag 9 becomes 3 and then FightTag 2; tag 3 skips the
		// fold and also gives FightTag 2.
		int addTag = nAttTag;

		//修改更換陣列數字為填號，不影響數據與原本功能

		if( addTag > gDefines.FIGHTCARDMAX )
			addTag -= gDefines.FIGHTCARDMAX;

		gDefines.FightShow_Data data = new gDefines.FightShow_Data ();
		data.act = (gDefines.FightAct)nFightAct;
		data.align = (gDefines.FightAlign)nAlign;
		// Subtract 1 to turn the 1-based tag into the 0-based FightTag value.
		data.AttTag = (gDefines.FightTag)(addTag-1);
		ParseBitData (data.bDefTag, nDefTag);
		ParseBitData (data.bCritical, nCritical);
		data.nValue = nValue;
		data.nRound = nRound;
		data.nDialogID = nDialogID;
		_FightShowDatas.Add( (object)data );
	}

    /// <summary>
    /// Appends one reward record (defender tag, gold, card) to the list that InitFightData clears.
    /// </summary>
    public void AddFightWaveRewardsData( uint nDefTag, int nGold, int nCard)
    {
        gDefines.FightWaveRewards data = new gDefines.FightWaveRewards();
        data.defTag = nDefTag;
        data.gold = nGold;
        data.card = nCard;

        _FightWaveRewardData.Add((object)data);
    }

	/// <summary>
	/// Binds this manager to the scene. Challenger card panels, anchors and infight tags come from
	/// PanelBottomRight, and the defender ones from PanelTopLeft. Challenger icons and HP sliders
	/// come from PanelBottomLeft, and the defender ones from PanelTopRight. Call it after
	/// SetFormationID.
	/// </summary>
	public void InitFightWnd( GameObject PanelBottomRight, GameObject PanelBottomLeft, GameObject PanelTopLeft, GameObject PanelTopRight, GameObject PanelCenter ) 
	{
        GameObject go        = null;
        GameObject goCardObj = null;

        // The subzone ID and type are copied from GlobalData on every call, so the window uses the
        // zone currently being entered.
        if( GlobalData.instance.enterSubzoneID != _SubZoneID ) { _SubZoneID = (uint)GlobalData.instance.enterSubzoneID; }
        
		if( GlobalData.instance.enterSubzoneType != _SubZoneType ) { _SubZoneType = (uint)GlobalData.instance.enterSubzoneType; }

		// 戰鬥牌子節點
		for( int i=0; i<gDefines.FIGHTCARDMAX; ++i ) 
		{
            // Panel names are 0-based, and there is one panel per formation.
            Transform t_Temp_BottomFightPanel = PanelBottomRight.transform.FindChild("BottomFightPanel_" + i);
            
            if (t_Temp_BottomFightPanel != null)
            {
                _Panel_Challenge[i] = t_Temp_BottomFightPanel.gameObject;
            }

			Transform t_Temp_TopFightPanel = PanelTopLeft.transform.FindChild("TopFightPanel_" + i);
			
            if (t_Temp_TopFightPanel != null)
            {
                _Panel_Defend[i] = t_Temp_TopFightPanel.gameObject;
            }

		}

        // Only the panel for the current formation serves as the target for each side; the other
        // formation panels are kept but not searched.
        _PanelChallenge_Target = _Panel_Challenge[_nFormationID];
        _PanelDefend_Target = _Panel_Defend[_nFormationID];

        for (int i = 0; i < gDefines.FIGHTCARDMAX; i++)
        {
            // Card tags are named from tag_1, hence i + 1. The Card and Tomb objects sit under the
            // tag's Animation child, not directly under the tag, and that child's Animation
            // component is cached per slot.
            if (_PanelChallenge_Target && _PanelDefend_Target)
            {
                go = _PanelChallenge_Target.transform.FindChild("tag_" + (i + 1)).gameObject;

                if (go)
                {
					_Tag_Challenge[i] = go;
                }

				go = go.transform.FindChild("Animation").gameObject;
				if (go)
				{
					_Animate_Challenge[i] = go.GetComponent<UnityEngine.Animation>();
				}

                goCardObj = go.transform.FindChild("Card").gameObject;

				if ( goCardObj )
				{
					_Obj_Challenge[i] = goCardObj;
				}
				

				goCardObj = go.transform.FindChild("Tomb").gameObject;
				
				if ( goCardObj )
				{
					_TombObj_Challenge[i] = goCardObj;
				}

                go = _PanelDefend_Target.transform.FindChild("tag_" + (i + 1)).gameObject;
                                
                if (go)
                {
					_Tag_Defend[i] = go;
                }

				go = go.transform.FindChild("Animation").gameObject;
				if (go)
				{
					_Animate_Defend[i] = go.GetComponent<UnityEngine.Animation>();
				}

                goCardObj = go.transform.FindChild("Card").gameObject;
				
				if ( goCardObj )
				{
					_Obj_Defend[i] = goCardObj;
				}
				
				goCardObj = go.transform.FindChild("Tomb").gameObject;
				
				if ( goCardObj )
				{
					_TombObj_Defend[i] = goCardObj;
				}				
            }
        }
        
		// 定位各格子
		for( int i=0; i<gDefines.FIGHTCARDMAX; ++i )
		{
			Transform t_Temp_BottomAnchor = PanelBottomRight.transform.FindChild("Anchor_" + i);
            
            if (t_Temp_BottomAnchor != null)
            {
                _AnchorPos_Challenge[i] = t_Temp_BottomAnchor.gameObject;
            }

			Transform t_Temp_TopAnchor = PanelTopLeft.transform.FindChild("Anchor_" + i);
            
            if (t_Temp_TopAnchor != null)
            {
                _AnchorPos_Defend[i] = t_Temp_TopAnchor.gameObject;
            }
		}
		
		// 牌子上的 Icon
		for( int i=0; i<gDefines.FIGHTCARDMAX; ++i )
		{
			// The challenger's CatIcon group is under PanelBottomLeft and the defender's under
			// PanelTopRight, whatever the variable names say. Each cat_i holds five state objects:
			// Icon, dead, hurt, action and emptyIcon.
			Transform t_Temp_CatIcon_Top = PanelBottomLeft.transform.FindChild("CatIcon");
            
            if (t_Temp_CatIcon_Top != null)
            {
                Transform Temp = t_Temp_CatIcon_Top.FindChild("cat_" + i);

                _Icon_Challenge[i] = Temp.FindChild("Icon").gameObject;
                _IconDead_Challenge[i] = Temp.FindChild("dead").gameObject;
                _IconHurt_Challenge[i] = Temp.FindChild("hurt").gameObject;
                _IconAttack_Challenge[i] = Temp.FindChild("action").gameObject;
                _IconEmpty_Challenge[i] = Temp.FindChild("emptyIcon").gameObject;
            }
			
			Transform t_Temp_CatIcon_Bottom = PanelTopRight.transform.FindChild("CatIcon");
            
            if (t_Temp_CatIcon_Bottom != null)
            {
                Transform xTemp = t_Temp_CatIcon_Bottom.FindChild("cat_" + i);

                _Icon_Defend[i] = xTemp.FindChild("Icon").gameObject;
                _IconDead_Defend[i] = xTemp.FindChild("dead").gameObject;
                _IconHurt_Defend[i] = xTemp.FindChild("hurt").gameObject;
                _IconAttack_Defend[i] = xTemp.FindChild("action").gameObject;
                _IconEmpty_Defend[i] = xTemp.FindChild("emptyIcon").gameObject;
            }
		}
		
		// 牌子上的 Slider 
		for( int i=0; i<gDefines.FIGHTCARDMAX; ++i )
		{
			// Each side's HpSlider group holds one Slider_i per slot, and its UISlider component
			// is cached by index.
			Transform t_Temp_HpSlider_Top = PanelBottomLeft.transform.FindChild("HpSlider");
            
            if (t_Temp_HpSlider_Top != null)
            {
                Transform pTemp = t_Temp_HpSlider_Top.transform.FindChild("Slider_" + i);
                _HpSlider_Challenge[i] = pTemp.GetComponent<UISlider>();
            }
			
			Transform t_Temp_HpSlider_Bottom = PanelTopRight.transform.FindChild("HpSlider");
            
            if (t_Temp_HpSlider_Bottom != null)
            {
                Transform pxTemp = t_Temp_HpSlider_Bottom.transform.FindChild("Slider_" + i);
                _HpSlider_Defend[i] = pxTemp.GetComponent<UISlider>();
            }
		}
		
		// 集合攻擊標籤
		GameObject panelTempRight = PanelBottomRight.transform.FindChild("InfightTag").gameObject;
		GameObject panelTempLeft = PanelTopLeft.transform.FindChild("InfightTag").gameObject;
		
		// InfightTag_i markers are optional: a missing child leaves that slot null instead of
		// throwing.
		for( int i =0; i < gDefines.FIGHTCARDMAX; ++i )
		{
			Transform objRight = panelTempRight.transform.FindChild("InfightTag_" + i);
			
			if ( objRight != null )
			{
				_InfighterTag_Challenge[i] = objRight.gameObject;
			}
			
			Transform objLeft = panelTempLeft.transform.FindChild("InfightTag_" + i);
			
			if ( objLeft != null )
			{
				_InfighterTag_Defend[i] = objLeft.gameObject;
			}
		}

		// The unite effect has six named parts, left_1..left_3 and right_1..right_3, matched to
		// slots by index. The loop below reads uniteTags[i] for each of the FIGHTCARDMAX slots.
		if( null != PanelCenter ) {
			_PanelCenter = PanelCenter;
			_UniteEff = _PanelCenter.transform.FindChild( "FightUniteEff" ).gameObject;
			GameObject goTag = null;
			UISprite sprite = null;
			if( null != _UniteEff ) {
				string[] uniteTags = new string[] { "left_1", "left_2", "left_3", "right_1", "right_2", "right_3" };
				Texture tex = null;
				string strUnitImgName = string.Empty;
				for( int i=0; i < gDefines.FIGHTCARDMAX; ++i ) {
					goTag = _UniteEff.transform.FindChild( uniteTags[i] ).gameObject;
					if( null != goTag ) {
						_csChildsColor[i] = goTag.GetComponent<ChildsColor>();
						goTag = goTag.transform.FindChild( "tag" ).gameObject;
						goTag = goTag.transform.FindChild( "Sprite" ).gameObject;
						sprite = goTag.transform.GetComponent<UISprite>();
						_uniteMaterial[i] = sprite.atlas.spriteMaterial;
						_uniteSprite[i] = sprite;
						// HD builds load the mask from fight_alpha/HD under the part's own name,
						// and SD builds load it from fight_alpha/SD with an _a suffix, for example
						// left_1_a. The result is set as _AlphaMask2 on the material of that
						// sprite's atlas.
						if ( UjApplicationSetting.ABDefinitionISHD )
						{
							tex = WndBase.FindImgDynamic(  uniteTags[i], "fight_alpha/HD" );
						}
						else
						{
							tex = WndBase.FindImgDynamic(  uniteTags[i] + "_a", "fight_alpha/SD" );
						}
						_uniteMaterial[i].SetTexture( "_AlphaMask2", (Texture2D)tex );
					}
				}
				_CenterTag = _UniteEff.transform.FindChild( "Tag_Center" ).gameObject;
				_OutSideTag = _UniteEff.transform.FindChild( "Tag_Outside" ).gameObject;
				_csUniteMove = _UniteEff.transform.GetComponent<MoveObjectRule>();
			}
			
			_BattleWaveEff = _PanelCenter.transform.FindChild( "BattleWaveEff" ).gameObject;
			if( null != _BattleWaveEff ) {
				_csBattleWaveMove = _BattleWaveEff.transform.GetComponent<ShopMoveObjectRule>();
			}

			//unit name
			goTag = _PanelCenter.transform.FindChild( "_fx/Fight_UniteName" ).gameObject;
			if( null != goTag ) {
				goTag = goTag.transform.FindChild( "NameImage" ).gameObject;
				_unitNameSprite = goTag.transform.GetComponent<UISprite>();
			}
		}
		
		// Registered only once under the key FightManager, so a second InitFightWnd call does not
		// add a second FightMgrUpdate callback.
		if( false == Main.Instance.FuContain( "FightManager" ) )
		{
			Main.Instance.FuRegCb( "FightManager", FightMgrUpdate );

		}

		// If any test control is missing, InitFightWnd returns here, which also skips the wave
		// digits, title panel, settlement setup and CreateFightObject below. When every control is
		// found, the play input and play button are hidden and the stop button stays as it was.
		if( null != PanelTopRight )
		{
			TestPanel = PanelTopRight.transform.FindChild( "TestCtrlPanel" ).gameObject;
			if( null == TestPanel )
				return;
			
			StopEffBtn = TestPanel.transform.FindChild( "BtnStop_FtArea" ).gameObject;
			PlayEffInput = TestPanel.transform.FindChild( "BtnPlay_InputText" ).gameObject;
			PlayEffBtn = TestPanel.transform.FindChild( "BtnPlay_FtArea" ).gameObject;
			if( null == StopEffBtn )
				return;
			
			if( null == PlayEffInput )
				return;
			
			if( null == PlayEffBtn )
				return;
			
			PlayEffInput.SetActive( false );
			PlayEffBtn.SetActive( false );
		}

        // Each number uses two digit sprites, tens and units, for the current wave and for the
        // total wave, all taken from the wave effect's MovePrefab.
        sprite_NowWave_TenDigit = _csBattleWaveMove.MovePrefab.transform.Find("NowWave/TenDigit").GetComponent<UISprite>();
        sprite_NowWave_SingleDigit = _csBattleWaveMove.MovePrefab.transform.Find("NowWave/SingleDigit").GetComponent<UISprite>();
        sprite_TotalWave_TenDigit = _csBattleWaveMove.MovePrefab.transform.Find("TotalWave/TenDigit").GetComponent<UISprite>();
        sprite_TotalWave_SingleDigit = _csBattleWaveMove.MovePrefab.transform.Find("TotalWave/SingleDigit").GetComponent<UISprite>();

		_titlePabel = PanelTopRight.transform.FindChild("TitlePanel").gameObject;		
		_atribIcon = _titlePabel.transform.FindChild("AtribIcon").GetComponent<UISprite>();
		_atribLabel = _titlePabel.transform.FindChild("AtribLabel/Text").GetComponent<UILabel>();
		_roundLabel = _titlePabel.transform.FindChild("RoundLabel/Text").GetComponent<UILabel>(); 
		_cardLabel = _titlePabel.transform.FindChild("ItemLabel/Text").GetComponent<UILabel>();
		_goldLabel = _titlePabel.transform.FindChild("GoldLabel/Text").GetComponent<UILabel>();
		_fightSpeedSprite = _titlePabel.transform.FindChild("SpeedUpButton/background").GetComponent<UISprite>();
		_fightSpeedLabel = _titlePabel.transform.FindChild("SpeedUpButton/Text").GetComponent<UILabel>();
		_atribLabel.text = string.Empty;
		// The round label shows the Round string, the counter, a slash and the fixed maximum, so
		// right after InitFightData it reads counter 0 of 30.
		_roundLabel.text = DefConst.DefString.Round + " " + iTopPanelRoundNum.ToString() + "/" + strTopPanelMaxRoundNum;
		_cardLabel.text = iTopPanelCardNum.ToString();
		_goldLabel.text = iTopPanelGoldNum.ToString();
		SetFightSpeedLabel (_fightSpeed);
		// Time.timeScale scales Unity's game time globally, so a fightSpeed of 2 makes every
		// time-scaled animation and timer in the scene run twice as fast, not just the fight.
		Time.timeScale = _fightSpeed;
		SetTopBonusEffectInfo();

		// Settlement objects are looked up only when a center panel was passed in.
		if (null != PanelCenter) {
			FindAndSetupSettlementObj(PanelCenter);
		}

		CreateFightObject();
	}

	/// <summary>
	/// Runs the four setup steps in a fixed order: background and music, then challenger cards,
	/// then defender cards, and last the HP sliders, once both sides exist.
	/// </summary>
	public void CreateFightObject() 
	{
		// 設置地圖與音樂
		SetBackgroundAndMusic();
		
		// 設置牌子上的卡牌
		CreateChallengerAndLoadData();
		
		// 設置對手上的卡牌
		CreateDefenderAndLoadData();

		// 建立上下氣槽
		SetHpSlider();
	}
}
