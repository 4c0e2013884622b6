/*
 * Part of FightManager: a skill-effect test path plus the result-screen types. The test path
 * builds a fixed twelve-slot card line-up from an embedded JSON string, queues one attack for a
 * chosen skill and starts the fight coroutine. The UI wrapper classes resolve named child widgets
 * under a root object once, in their constructors. The data classes are filled in one call each:
 * SettlementJsonData parses the settlement JSON and also pushes the ranking bonus into
 * PlayerData's HitParadeMgr, while PlayerDataRecord and FightFriendDataRecord just hold values
 * passed in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using LitJson;

public partial class FightManager {
	
	/// <summary>
	/// Registers a fixed line-up of twelve slots through AddCardData. Slots 0-5 are added as
	/// Challenger and slots 6-11 as Defender, each side with a position flag counting from 0.
	/// Within a slot, key "0" is read as the card id, "1" as rare, "2" as level, "3" as hp, "4" as
	/// six skill values, and "5" as trust and links.
	/// </summary>
	public void SkillTestFightPackage()
	{
	    string jStr = "{'cards':{'0':{'0':1,'1':1,'2':100,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'1':{'0':2,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'2':{'0':3,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'3':{'0':4,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'4':{'0':5,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'5':{},'6':{'0':1,'1':1,'2':100,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'7':{'0':2,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'8':{'0':3,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'9':{'0':4,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'10':{'0':5,'1':1,'2':400,'3':100,'4':{'0':0,'1':0,'2':0,'3':0,'4':0,'5':0},'5':{'0':1,'1':1}},'11':{}}}";
		
		JsonData jData = JsonMapper.ToObject(jStr);
		
		if(!jData.Contains("cards"))
		{
			Debug.LogError("CARD DATA NOT FOUND!");
		}
		
		JsonData dataCards = jData["cards"];
		
		JsonData jd;
		
		uint cardId = 0;
		int rare = 0;
		int level = 0;
		int hp = 0;
		
		int[] skill = new int[6];
		
		int trust = 0;
		int links = 0;
		
		int flag = 0;
		
		gDefines.FightAlign align = gDefines.FightAlign.Challenger;
		
		for(int i = 0 ; i < dataCards.Count ; i++)
		{
			// Reset every per-slot value first, so a slot with missing keys (such as the empty "5"
			// and "11" objects) is added with zeros rather than the previous slot's numbers.
			cardId = 0;
						
			rare    = 0;
			level   = 0;
			hp      = 0;
			
			for(int j = 0 ; j < 6 ; j++)
			{
				skill[j] = 0;
			}
			
			trust = 0;
			links = 0;
			
			// The second half starts here: the flag restarts at 0 and the side switches, so slot 8
			// becomes Defender with flag 2.
			if(i == 6)
			{
				flag = 0;
				
				align = gDefines.FightAlign.Defender;
			}
			
			if(dataCards.Contains(i.ToString()))
			{
				jd = dataCards[i.ToString()];
				
				// An empty slot object skips this block but still reaches AddCardData with card id
				// 0 and zeroed stats, and still advances the flag.
				if(jd.Contains("0"))
				{
                    // The value is read as an int and then converted to uint.
                    cardId = (uint)(int)jd["0"];
					
					// Because cardId is unsigned, only zero passes this test. The continue also
					// skips the flag++ at the end of the loop body.
					if(cardId <= 0)
					{
						continue;
					}
					
					rare    = (int)jd["1"];
					level   = (int)jd["2"];
					hp      = (int)jd["3"];
					
					// Skills are read only when the "4" object has key "0"; otherwise all six stay
					// at the zero set above.
					if(jd["4"].Contains("0"))
					{
						for(int n = 0 ; n < 6 ; n++)
						{
							skill[n] = (int)jd["4"][n.ToString()];
						}
					}  // if(jd["4"].Contains("0"))
					
					trust = (int)jd["5"]["0"];
					links = (int)jd["5"]["1"];
					
				} // if(jd.Contains("0"))
				
                AddCardData(flag, align, cardId, rare, level, level, hp, skill, trust, links, 1 );
				
			} // if(dataCards.Contains(i))
			
			flag++;

		} // for(i)
	}
	
    /// <summary>
    /// Binds the victory result panel's widgets by child name under parentObj.
    /// </summary>
    public class VictorySettlement
    {
        public GameObject parentObj;
        public UILabel deadCard;
        public UILabel deadCardNum;
        public UILabel evaluation;
        public UISprite[] starIcon;
        public UISprite[] starIconBg;
        public UILabel gold;
        public UILabel goldNum;             //Gold amount
        public UILabel xp;
        public UILabel xpNum;               //XP amount
        public UISprite lv;
        public UILabel levelNum;            //Level number
        public UISprite XpForwardSlider;
        public UISprite shine1;
        public UISprite shine2;

        public VictorySettlement(GameObject _parentObj)
        {
            parentObj = _parentObj;

            // The dead-card fields are bound to the children named "Round" and "RoundNum".
            deadCard = parentObj.transform.FindChild("Round").GetComponent<UILabel>();
            deadCardNum = parentObj.transform.FindChild("RoundNum").GetComponent<UILabel>();

            evaluation = parentObj.transform.FindChild("Evaluation").GetComponent<UILabel>();

            // Three stars, each with a background. Index i maps to the children "Star"+i and
            // "StarBg"+i, so both arrays stay aligned.
            starIcon = new UISprite[3];
            starIconBg = new UISprite[3];
            for (int i = 0; i < starIcon.Length; i++)
            {
                starIcon[i] = parentObj.transform.FindChild("Star" + i).GetComponent<UISprite>();
                starIconBg[i] = parentObj.transform.FindChild("StarBg" + i).GetComponent<UISprite>();
            }

            // If any named child is missing, FindChild returns null and GetComponent then throws,
            // so the panel hierarchy must contain every name used here.
            gold = parentObj.transform.FindChild("Gold").GetComponent<UILabel>();
            goldNum = parentObj.transform.FindChild("GoldNum").GetComponent<UILabel>();
            xp = parentObj.transform.FindChild("XP").GetComponent<UILabel>();
            xpNum = parentObj.transform.FindChild("XPNum").GetComponent<UILabel>();
            lv = parentObj.transform.FindChild("LV").GetComponent<UISprite>();
            levelNum = parentObj.transform.FindChild("LVNum").GetComponent<UILabel>();
            
            //shining
            shine1 = parentObj.transform.FindChild("Shine1").GetComponent<UISprite>();
            shine2 = parentObj.transform.FindChild("Shine2").GetComponent<UISprite>();
        }

    } //VictorySettlement


    /// <summary>
    /// Binds the defeat result panel's widgets. It shares most child names with VictorySettlement
    /// and adds "Cat" and "ExtraInfo"; it has no star or shine widgets.
    /// </summary>
    public class DefeatSettlement
    {
        public GameObject parentObj;

        public UISprite cat;
        public UILabel deadCard;
        public UILabel deadCardNum;

        public UILabel gold;
        public UILabel goldNum;
        public UILabel xp;
        public UILabel xpNum;
        public UISprite lv;
        public UILabel levelNum;
        public UILabel extraInfo;

        public DefeatSettlement(GameObject _parentObj)
        {
            parentObj = _parentObj;

            cat = parentObj.transform.FindChild("Cat").GetComponent<UISprite>();
            deadCard = parentObj.transform.FindChild("Round").GetComponent<UILabel>();
            deadCardNum = parentObj.transform.FindChild("RoundNum").GetComponent<UILabel>();

            gold = parentObj.transform.FindChild("Gold").GetComponent<UILabel>();
            goldNum = parentObj.transform.FindChild("GoldNum").GetComponent<UILabel>();
            xp = parentObj.transform.FindChild("XP").GetComponent<UILabel>();
            xpNum = parentObj.transform.FindChild("XPNum").GetComponent<UILabel>();
            lv = parentObj.transform.FindChild("LV").GetComponent<UISprite>();
            levelNum = parentObj.transform.FindChild("LVNum").GetComponent<UILabel>();
            extraInfo = parentObj.transform.FindChild("ExtraInfo").GetComponent<UILabel>();
        }
    }

    //敗北詢問視窗
    public class DefeatAskBoard
    {
        /// <summary>
        /// Widgets of the defeat ask dialog.
        /// </summary>
        public GameObject parentObj;
        public GameObject btn1;
        public GameObject btn2;
        public GameObject btn3;
        public UILabel btnText1;
        public UILabel btnText2;
        public UILabel btnText3;
        public UISprite btnIcon1;
        public UISprite btnIcon2;
        public UILabel content1;
        public UILabel content2;
        public UISprite icon;
        public UILabel title;

        public DefeatAskBoard(GameObject _parentObj)
        {
            parentObj = _parentObj;
            // Children Button0-Button2 map to btn1-btn3, shifting the index by one. Label paths
            // are resolved relative to parentObj, through the button name.
            btn1 = parentObj.transform.FindChild("Button0").gameObject;
            btn2 = parentObj.transform.FindChild("Button1").gameObject;
            btn3 = parentObj.transform.FindChild("Button2").gameObject;
            btnText1 = parentObj.transform.FindChild("Button0/Label").GetComponent<UILabel>();
            btnText2 = parentObj.transform.FindChild("Button1/Label").GetComponent<UILabel>();
            btnText3 = parentObj.transform.FindChild("Button2/Label").GetComponent<UILabel>();
            // Only the first two buttons get an icon binding.
            btnIcon1 = parentObj.transform.FindChild("Button0/Icon").GetComponent<UISprite>();
            btnIcon2 = parentObj.transform.FindChild("Button1/Icon").GetComponent<UISprite>();
            content1 = parentObj.transform.FindChild("Content1").GetComponent<UILabel>();
            content2 = parentObj.transform.FindChild("Content2").GetComponent<UILabel>();
            icon = parentObj.transform.FindChild("Icon").GetComponent<UISprite>();
            title = parentObj.transform.FindChild("Title").GetComponent<UILabel>();
        }
    } //DefeatAskBoard

    //玩家升級內容
    public class LevelUpPersonalInfo
    {
        public GameObject parentObj;

        /// <summary>
        /// Four rows (Level, CardLimit, FriendLimit, EquipLimit) each hold a Title, NowValue,
        /// NextValue and Arrow child. They are resolved by path, so each row's children must keep
        /// these exact names.
        /// </summary>
        public UILabel levelTitle;
        public UILabel levelNowValue;
        public UILabel levelNextValue;
        public UISprite levelArrow;
        public UILabel cardLimitTitle;
        public UILabel cardLimitNowValue;
        public UILabel cardLimitNextValue;
        public UISprite cardLimitArrow;
        public UILabel friendLimitTitle;
        public UILabel friendLimitNowValue;
        public UILabel friendLimitNextValue;
        public UISprite friendLimitArrow;
        public UILabel equipLimitTitle;
        public UILabel equipLimitNowValue;
        public UILabel equipLimitNextValue;
        public UISprite equipArrow;

        public LevelUpPersonalInfo(GameObject _parentObj)
        {
            parentObj = _parentObj;
            levelTitle = parentObj.transform.FindChild("Level/Title").GetComponent<UILabel>();
            levelNowValue = parentObj.transform.FindChild("Level/NowValue").GetComponent<UILabel>();
            levelNextValue = parentObj.transform.FindChild("Level/NextValue").GetComponent<UILabel>();
            levelArrow = parentObj.transform.FindChild("Level/Arrow").GetComponent<UISprite>();
            cardLimitTitle = parentObj.transform.FindChild("CardLimit/Title").GetComponent<UILabel>();
            cardLimitNowValue = parentObj.transform.FindChild("CardLimit/NowValue").GetComponent<UILabel>();
            cardLimitNextValue = parentObj.transform.FindChild("CardLimit/NextValue").GetComponent<UILabel>();
            cardLimitArrow = parentObj.transform.FindChild("CardLimit/Arrow").GetComponent<UISprite>();
            friendLimitTitle = parentObj.transform.FindChild("FriendLimit/Title").GetComponent<UILabel>();
            friendLimitNowValue = parentObj.transform.FindChild("FriendLimit/NowValue").GetComponent<UILabel>();
            friendLimitNextValue = parentObj.transform.FindChild("FriendLimit/NextValue").GetComponent<UILabel>();
            friendLimitArrow = parentObj.transform.FindChild("FriendLimit/Arrow").GetComponent<UISprite>();
            equipLimitTitle = parentObj.transform.FindChild("EquipLimit/Title").GetComponent<UILabel>();
            equipLimitNowValue = parentObj.transform.FindChild("EquipLimit/NowValue").GetComponent<UILabel>();
            equipLimitNextValue = parentObj.transform.FindChild("EquipLimit/NextValue").GetComponent<UILabel>();
            equipArrow = parentObj.transform.FindChild("EquipLimit/Arrow").GetComponent<UISprite>();
        }
    } //LevelUpPersonalInfo


    /// <summary>
    /// Binds the friend-after-battle panel: a card icon block, the friend's name and level, a bean
    /// amount, a closeness now/next row, and decide/cancel buttons.
    /// </summary>
    public class FightFriendInfo
    {
        public GameObject parentObj;

        public UISprite cardIcon;
        public UISprite cardRare;
        public UILabel cardLevel;

        public UILabel friendName;
        public UILabel friendLevel;

        public UISprite beanIcon;
        public UILabel beanNum;

        public UILabel clossnessTitle;
        public UILabel clossnessNowValue;
        public UILabel clossnessNextValue;
        public UISprite clossnessArrow;

        public UILabel friendTypeTitle;
        public UILabel ask;

        public GameObject decideBtn;
        public GameObject cancelBtn;
        public UILabel decideBtnTitle;
        public UILabel cancelBtnTitle;

        public FightFriendInfo(GameObject _parentObj)
        {
            parentObj = _parentObj;
            cardIcon = parentObj.transform.FindChild("CardIcon/Icon").GetComponent<UISprite>();
            cardRare = parentObj.transform.FindChild("CardIcon/StarNum").GetComponent<UISprite>();
            cardLevel = parentObj.transform.FindChild("CardIcon/Level").GetComponent<UILabel>();
            friendName = parentObj.transform.FindChild("FriendInfo/FriendName").GetComponent<UILabel>();
            friendLevel = parentObj.transform.FindChild("FriendInfo/FriendLevel").GetComponent<UILabel>();
            beanIcon = parentObj.transform.FindChild("BeanInfo/Bean").GetComponent<UISprite>();
            beanNum = parentObj.transform.FindChild("BeanInfo/BeanNum").GetComponent<UILabel>();            
            clossnessTitle = parentObj.transform.FindChild("Closeness/Title").GetComponent<UILabel>();
            clossnessNowValue = parentObj.transform.FindChild("Closeness/NowValue").GetComponent<UILabel>();
            clossnessNextValue = parentObj.transform.FindChild("Closeness/NextValue").GetComponent<UILabel>();
            clossnessArrow = parentObj.transform.FindChild("Closeness/Arrow").GetComponent<UISprite>();
            friendTypeTitle = parentObj.transform.FindChild("FriendTypeTitle").GetComponent<UILabel>();
            ask = parentObj.transform.FindChild("Ask").GetComponent<UILabel>();
            decideBtn = parentObj.transform.FindChild("BtnDecide").gameObject;
            cancelBtn = parentObj.transform.FindChild("BtnCancel").gameObject;
            // The button titles are looked up under the button objects found just above, so those
            // two assignments must run first.
            decideBtnTitle = decideBtn.transform.FindChild("Text").GetComponent<UILabel>();
            cancelBtnTitle = cancelBtn.transform.FindChild("Text").GetComponent<UILabel>();
        }
    } // FightFriendInfo

    //打卡後的卡片資訊
    public class GetCardInfo
    {
        /// <summary>
        /// Number of card icon slots; it sets both the array length and how many "CardIcon"+i
        /// children are looked up.
        /// </summary>
        public GameObject parentObj;
        public int iconAmount;

        public class CardIconInfo
        {
            public GameObject parentObj;
            public UISprite icon;
            public UISprite iconBg;
            public UISprite rareStar;
            public UISprite rareNum;
            public UISprite levelBg;
            public UILabel level;

			/// <summary>
			/// Sprite depths are captured when the icon is constructed, keeping a copy of the
			/// starting draw order.
			/// </summary>
			public int originalIconDepth;    //Icon原始在panel的層級
			public int originalIconBgDepth;  //Icon底圖原始在panel的層級

            public CardIconInfo(GameObject _parentObj)
            {
                parentObj = _parentObj;
                icon = parentObj.transform.FindChild("Icon").GetComponent<UISprite>();
                iconBg = parentObj.transform.FindChild("IconBg").GetComponent<UISprite>();
                rareStar = parentObj.transform.FindChild("Star").GetComponent<UISprite>();
                rareNum = parentObj.transform.FindChild("StarNum").GetComponent<UISprite>();
                level = parentObj.transform.FindChild("Level").GetComponent<UILabel>();

				originalIconDepth = this.icon.depth;
				originalIconBgDepth = this.iconBg.depth;
            }
        }

        public CardIconInfo[] cardIconInfo;

        /// <summary>
        /// With the default amount of 8, the children CardIcon0 to CardIcon7 must exist directly
        /// under parentObj.
        /// </summary>
        public GetCardInfo(GameObject _parentObj, int _iconAmount = 8)
        {
            parentObj = _parentObj;
            iconAmount = _iconAmount;
            cardIconInfo = new CardIconInfo[iconAmount];

            for (int i = 0; i < iconAmount; i++)
            {
                GameObject cardInfoObj = parentObj.transform.FindChild("CardIcon" + i.ToString()).gameObject;
                cardIconInfo[i] = new CardIconInfo(cardInfoObj);
            }
        }
    } // GetCardInfo

    //FX 在Pronpty Panel裡, 戰鬥勝利，敗北面板出現時的特效
    public class SignboardFx
    {
        /// <summary>
        /// Holds the defeat and victory effect objects that are children of parentObj.
        /// </summary>
        public GameObject parentObj;
        public GameObject defeat;
        public GameObject victory;

        public SignboardFx(GameObject _parentObj)
        {
            parentObj = _parentObj;
            defeat = parentObj.transform.FindChild("Defeat").gameObject;
            victory = parentObj.transform.FindChild("Victory").gameObject;

        } 
    } // SignboardFx

    //戰鬥事件掉落結算
    public class BattleEventSettlement
    {
        /// <summary>
        /// Number of item slots looked up under the GetItemInfo child.
        /// </summary>
        public GameObject parentObj;
        public int iconAmount;

        public GameObject getItemInfo;
        public class ItemInfo
        {
            public GameObject parentObj;
            public UISprite icon;
            public UISprite iconBg;
            public UISprite rareStar;
            public UISprite rareNum;
            public UISprite levelBg;
            public UILabel level;

			/// <summary>
			/// Starting sprite depths, copied at construction time.
			/// </summary>
			public int originalIconDepth;    //Icon原始在panel的層級
			public int originalIconBgDepth;  //Icon底圖原始在panel的層級

            public ItemInfo(GameObject _parentObj)
            {
                parentObj = _parentObj;
                icon = parentObj.transform.FindChild("Icon").GetComponent<UISprite>();
                iconBg = parentObj.transform.FindChild("IconBg").GetComponent<UISprite>();
                rareStar = parentObj.transform.FindChild("Star").GetComponent<UISprite>();
                rareNum = parentObj.transform.FindChild("StarNum").GetComponent<UISprite>();
                // Unlike CardIconInfo, this wrapper also binds a "LevelBg" child.
                levelBg = parentObj.transform.FindChild("LevelBg").GetComponent<UISprite>();
                level = parentObj.transform.FindChild("Level").GetComponent<UILabel>();

				originalIconDepth = this.icon.depth;
				originalIconBgDepth = this.iconBg.depth;
            }
        }

        public ItemInfo[] itemInfoIcon;
        public UILabel eventContent;
        public UISprite eventPrizeBox;

        /// <summary>
        /// Item icons sit under the GetItemInfo child, not directly under parentObj, so that child
        /// is found before the loop. With the default of 4, ItemIcon0 to ItemIcon3 are required.
        /// </summary>
        public BattleEventSettlement(GameObject _parentObj, int _iconAmount = 4)
        {
            parentObj = _parentObj;
            iconAmount = _iconAmount;
            itemInfoIcon = new ItemInfo[iconAmount];
            getItemInfo = parentObj.transform.FindChild("GetItemInfo").gameObject;

            for (int i = 0; i < iconAmount; i++)
            {
                GameObject itemInfoObj = getItemInfo.transform.FindChild("ItemIcon" + i.ToString()).gameObject;
                itemInfoIcon[i] = new ItemInfo(itemInfoObj);
            }

            eventContent = parentObj.transform.FindChild("EventContent").GetComponent<UILabel>();
            eventPrizeBox = parentObj.transform.FindChild("EventPrizeBox").GetComponent<UISprite>();

        } 
    } // BattleEventSettlement


    /// <summary>
    /// Binds the ranking panel: two content labels, a bonus block and three info rows. Unlike the
    /// other wrappers, it looks children up with Transform.Find.
    /// </summary>
    public class Rank
    {
        public GameObject parentObj;

        public UILabel content1;
        public UILabel content2;

        public class BonusItem
        {
            public GameObject parentObj;

            public UISprite bonusSprite;
            public UILabel bonusPercent;
            public UISprite bonusText;

            public BonusItem(GameObject _parentObj)
            {
                parentObj = _parentObj;

                bonusSprite = parentObj.transform.Find("RankBonus").GetComponent<UISprite>();
                bonusPercent = parentObj.transform.Find("BonusPercent").GetComponent<UILabel>();
                bonusText = parentObj.transform.Find("BonusText").GetComponent<UISprite>();
            }
        }
        public BonusItem bonusItem;

        public class InfoItem
        {
            public GameObject parentObj;

            public UILabel content;
            public UILabel title;

            public InfoItem(GameObject _parentObj)
            {
                parentObj = _parentObj;

                content = parentObj.transform.Find("Content").GetComponent<UILabel>();
                title = parentObj.transform.Find("Title").GetComponent<UILabel>();

            }
        }
        /// <summary>
        /// The array is created by the field initializer, which runs before the constructor body,
        /// so the constructor can fill indexes 0-2 directly.
        /// </summary>
        public InfoItem[] infoItem = new InfoItem[3];

        public Rank(GameObject _parentObj)
        {
            parentObj = _parentObj;

            content1 = parentObj.transform.Find("Content1").GetComponent<UILabel>();
            content2 = parentObj.transform.Find("Content2").GetComponent<UILabel>();

            bonusItem = new BonusItem(parentObj.transform.Find("BonusInfo").gameObject);

            // Children Info1 to Info3 map to array indexes 0 to 2.
            infoItem[0] = new InfoItem(parentObj.transform.Find("Info1").gameObject);
            infoItem[1] = new InfoItem(parentObj.transform.Find("Info2").gameObject);
            infoItem[2] = new InfoItem(parentObj.transform.Find("Info3").gameObject);


        }
    } // Rank

    /// <summary>
    /// Plays one skill effect for testing. It hides TestPanel, sets up the test line-up when
    /// bEffectTestPanel is false, clears the show data, queues one attack using skill id nEffect,
    /// and starts FightProcess on Main's coroutine runner.
    /// </summary>
    public void PlayEffect(int nEffect)
    {   
        if (TestPanel != null)
        {
            TestPanel.SetActive(false);
        } //if
		

        // SkillTestFightPackage registers the cards through AddCardData before CreateFightObject
        // runs.
        if (!bEffectTestPanel)
        {
            SkillTestFightPackage();
            CreateFightObject();
        }

        ClearFightShowData();

		// This flag and the steps above stay in effect even when the skill lookup below fails and
		// the method returns early.
		_bPlayTestEff = true;

        // The skill id is looked up in the design table; a null row means an unknown id, and then
        // no attack is queued and no coroutine starts.
        SkillRow selectedSkillRow = DesignTableMgr.Instance.GetSkillData ((uint)nEffect);

        if (selectedSkillRow == null)
        {
            return;
        }
		// The default target is used for selectors 1 and 5-8. Only selectors 2, 3 and 4 replace
		// it, with the fixed indexes below.
		int targetIndex = DEFENDER_TARGET_1;
		
		// 依照每種攻擊類型給定固定的Target腳色.
		if (selectedSkillRow.selector == 1)
		{
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}		
		else  if (selectedSkillRow.selector == 2) 
		{
			targetIndex = 63;
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}		
		else  if (selectedSkillRow.selector == 3) 
		{
			targetIndex = 56;
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}		
		else  if (selectedSkillRow.selector == 4)
		{
			targetIndex = 7;
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}		
		else  if (selectedSkillRow.selector == 5) 
		{
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}		
		else  if (selectedSkillRow.selector == 6) 
		{
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		} 
		else  if (selectedSkillRow.selector == 7) 
		{
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}
		else  if (selectedSkillRow.selector == 8)
		{
			AddFightData( 1, 1, 1, targetIndex, 0, nEffect, 1, 0);
		}
		// Starts even when the selector falls outside 1-8; in that case no AddFightData call was
		// made above.
		Main.Instance.StartCoroutine (FightProcess());	
	}

	/// <summary>
	/// Holds a battle event id, its design-table row and prize lists. The lists start empty, so
	/// they are never null.
	/// </summary>
	public class BattleEventSettlementData{
		
		public int eventId;
		public BattleEventRow battleEventRow;
		public List<PC> cardPrizeDataList = new List<PC> ();
		public List<Item> itemPrizeDataList = new List<Item>();
		
		public BattleEventSettlementData() { 
			
        }
			public void SetBattleEventSettlementData(int eventId , BattleEventRow battleEventRow){
				this.eventId = eventId;
				this.battleEventRow = battleEventRow;
			}
	}
	
	/// <summary>
	/// Holds the parsed settlement result. Every field is overwritten by SetSettlementJsonData
	/// except itemPrizeDataList, and battleEventType and battleEventReward, which change only when
	/// an event reward is present.
	/// </summary>
	public class SettlementJsonData{
	
		public int goldPrize ;
		public int gemPrize ;
		public int expPrize ;
		public int beanPrize ;
		public int energyPrize ;
		public int evaluation;
		public int deadCardCount;
		public int subZoneType;
		public int subZoneId;
		public int costEnergy;
		public int battleType;
		public int eventRankTotalScore;
		public int isEventRankClosed;
		public int isCreateEventRankBonus;
		public int eventRankBonusPercent;
		public int eventRankBonusCountdown;
		public int eventRankBonusTotalTime;
		public List<PC> cardPrizeDataList = new List<PC>();
		public List<Item> itemPrizeDataList = new List<Item>();
		public List<PC> eventRankCardData = new List<PC>();
		public BattleEventReward battleEventReward = new BattleEventReward();
		public int battleEventId;
		public int battleEventType;
		
		public SettlementJsonData () { 
			
        }
		
		/// <summary>
		/// Reads totalRewards, the evaluation, dead count, zone, energy, battle type and event-rank
		/// values, then rebuilds the ranking card list and the optional event reward. Each (int)
		/// cast on LitJson data throws InvalidCastException if the value is not stored as an int.
		/// </summary>
		public void SetSettlementJsonData( JsonData jsonData){
			
			JsonData totalRewards = jsonData["totalRewards"];
			
			// Card entries are read by the string keys "0" through Count-1, so the server object
			// must use consecutive index keys.
			JsonData cardData = totalRewards["card"];
			
			// Clearing first keeps repeated calls from piling up cards from earlier settlements.
			cardPrizeDataList.Clear();
			
			for (int i = 0 ; i < cardData.Count ; i++){
				
				JsonData data = cardData[i.ToString()];
				
	            // The list keeps whatever CreatePCFromJsonData returns, which replaces the
	            // instance made on this line.
	            PC card = new PC();;
			
			    card = card.CreatePCFromJsonData (data);
			
			    cardPrizeDataList.Add (card);
			}
				
				//獎勵資料
				goldPrize = (int)totalRewards["gold"] ;
				beanPrize = (int)totalRewards["bean"] ;
				gemPrize = (int)totalRewards["gem"] ;  
				energyPrize = (int)totalRewards["energy"] ;
				expPrize = (int)totalRewards["exp"] ;
			
				//評價
				evaluation = (int) jsonData["evaluation"];
			
				//擊飛人數
				deadCardCount = (int) jsonData["deadCardCount"];
			
				eventRankTotalScore = (int)jsonData["eventRankTotalScore"];
			
				//SubzoneType
				subZoneType = (int) jsonData["subZoneType"];
				subZoneId = (int) jsonData["subZoneId"];
			
				// 消耗體力, 戰鬥類型
				costEnergy = (int) jsonData["costEnergy"];
				battleType = (int) jsonData["battleType"];
			
				// 事件戰排行獎勵
				// HitParadeMgr.SetRankingBonus() -> PlayerData.HitParadeMgr
				eventRankTotalScore = (int) jsonData["eventRankTotalScore"];
				isEventRankClosed = (int)jsonData["isEventRankClosed"];
				isCreateEventRankBonus = (int)jsonData["isCreateEventRankBonus"];
				eventRankBonusPercent = (int)jsonData["eventRankBonusPercent"];
				eventRankBonusCountdown = (int)jsonData["eventRankBonusCountdown"];
				// The field is filled from the key "eventRankBonusTotalCountdown", whose name
				// differs from the field's.
				eventRankBonusTotalTime = (int)jsonData["eventRankBonusTotalCountdown"];
				// Side effect: the ranking bonus is pushed to the player data on every parse. The
				// arguments go in the order countdown, percent, total time.
				PlayerData.instance.HitParadeMgr.SetRankingBonus( eventRankBonusCountdown , eventRankBonusPercent , eventRankBonusTotalTime);
			
				// 事件戰排行獎勵 - 卡牌資料
				JsonData rankCardData = jsonData["eventRankCardData"];
				eventRankCardData.Clear ();
				for (int k = 0 ; k < rankCardData.Count ; k++)
				{
					// Ranking card values arrive as strings and are converted with Convert. Key
					// "0" is the card id, "1" the rare and "2" the level. A non-string value makes
					// the LitJson string cast throw.
					JsonData dataCr = rankCardData[k.ToString()];
				
					PC card = new PC();
					card.CardID = Convert.ToUInt32 ( (string)dataCr["0"]);
					card.nowRare = Convert.ToInt32 ( (string)dataCr["1"]);
					card.level= Convert.ToInt32 ( (string)dataCr["2"]);
					eventRankCardData.Add (card);
				}
				// 戰鬥事件掉落物
				battleEventId = (int)jsonData["battleEventId"];
				
				// The reward is parsed only for a positive event id whose JSON also has a reward
				// block. Otherwise battleEventType and battleEventReward keep their earlier
				// values.
				if(battleEventId > 0 && jsonData.Contains("battleEventReward") ){
					BattleEventRow _battleEventRow = DesignTableMgr.Instance.GetBattleEventData ((uint)battleEventId);
					battleEventType = _battleEventRow.eventType;
					battleEventReward.SetBattleEventReward( jsonData["battleEventReward"] );	
				}	
		}
		
		/// <summary>
		/// Holds one reward item id, its amount and the raw itemData subtree.
		/// </summary>
		public class BattleEventReward{
			
			public int rewardItemId;
			public int rewardItemAmount ;
			public JsonData itemData;
			
			public BattleEventReward () { 
			
        	}

			/// <summary>
			/// Fields are set only when "itemId" is present. In that case "itemAmount" and
			/// "itemData" must also exist, and itemData keeps a reference to that JSON subtree.
			/// </summary>
			public void SetBattleEventReward (JsonData jsonData){
				if(jsonData.Contains("itemId")){
					rewardItemId = (int)jsonData["itemId"];
					rewardItemAmount = (int)jsonData["itemAmount"];
					itemData = jsonData["itemData"];
				}
			}
		}
	}
	
	/// <summary>
	/// Holds a snapshot of player currency, exp, level and capacity limits, all set in one call to
	/// SetPlayerDataRecord.
	/// </summary>
	public class PlayerDataRecord{
		
		public int gold;
		public int gem;
		public int bean;
		public int energy;
		public int exp;
		public int level;
		public int cardLimit;
		public int friendLimit;
		public int equipmentLimit;
		
		public PlayerDataRecord () { 
			
        }
		
		public void SetPlayerDataRecord ( int gold , int gem , int bean , int energy , int exp , int level , int cardLimit , int friendLimit , int equipmentLimit){
			this.gold = gold;
			this.gem = gem;
			this.bean = bean;
			this.energy = energy;
			this.exp = exp;
			this.level = level;
			this.cardLimit = cardLimit;
			this.friendLimit = friendLimit;
			this.equipmentLimit = equipmentLimit;
		}
	}
	
	/// <summary>
	/// Holds the helper friend shown after a fight. Closeness defaults to 0 when SetFriendRecord is
	/// called without it.
	/// </summary>
	public class FightFriendDataRecord{
		
		public bool isFriend;
		public uint level;
		public string nickName; 
		public PC cardData; 
		public int beanAmount;
		public uint nowCloseness;
		public uint nextCloseness;
		
		public FightFriendDataRecord () { 
			
        }
		
		public void SetFriendRecord(bool isFriend ,uint level , string nickName  , PC cardData , int beanAmount , uint nowCloseness = 0 , uint nextCloseness = 0){
			this.isFriend = isFriend;
			this.level = level;
			this.nickName = nickName;
			this.cardData = cardData;
			this.beanAmount = beanAmount;
			this.nowCloseness = nowCloseness;
			this.nextCloseness = nextCloseness;
		}
	}

} // public partial class FightManager
