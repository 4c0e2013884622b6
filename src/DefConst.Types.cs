public static partial class DefConst
{
    /// <summary>
    /// 卡片清單章截選擇類型
    /// </summary>
    //定義每一張卡片上的已選取、未選取的樣式
    public enum CheckListSelectType
    {
        /// <summary>
        /// MORE is 2 by implicit increment. Inserting a member before it would shift the value.
        /// </summary>
        CHECK_LIST_SELECT_TYPE_ONLY = 1, //單一選取
        CHECK_LIST_SELECT_TYPE_MORE, //複數選取
    }


    /// <summary>
    /// 卡片列表的開啟方式
    /// </summary>
    public enum CheckListOpenType
    {
        /// <summary>
        /// Members after the first are numbered implicitly, 1..10. Add only at the end or saved and
        /// sent values will shift.
        /// </summary>
        CHECK_LIST_OPEN_TYPE_SELECT_LOCK = 1, //鎖定卡片
        CHECK_LIST_OPEN_TYPE_SELECT_SELL, //販賣卡片
        CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL, // 卡片升級素材選擇
        CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER, // 選擇小隊成員
        CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL, // 選擇升限技升級素材
        CHECK_LIST_OPEN_TYPE_VIEW_CARD, //  檢視卡片
        CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER, // 選擇支援成員
        CHECK_LIST_OPEN_TYPE_EVOLUCTION, //卡片轉生
        CHECK_LIST_OPEN_TYPE_SKILL_LEARN,
        CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT
    }

    /// <summary>
    /// 卡片清單的開啟方式
    /// </summary>
    public enum CardListOpenType
    {
        /// <summary>
        /// Implicit values 1..7. Append new members only at the end.
        /// </summary>
        CARD_LIST_OPEN_TYPE_VIEW_CARD = 1,// 檢視卡片
        CARD_LIST_OPEN_TYPE_SELL,//販賣卡片
        CARD_LIST_OPEN_TYPE_LOCK, //鎖定卡片
        CARD_LIST_OPEN_TYPE_UPGRADE_SELECT_UPGRADE_CARD, // 選擇升級素材卡片
        CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER, // 選擇支援隊員
        CARD_LIST_OPEN_TYPE_EVOLUCTION, //卡片轉生
        CARD_LIST_OPEN_TYPE_SKILL_LEARN
    }


    /// <summary>
    /// 卡片資訊的開啟類型
    /// </summary>
    public enum CardInfoOpenType
    {
        CARD_INFO_OPEN_TYPE_ENABLE = 1,// 可使用 和 可切換 卡片
        CARD_INFO_OPEN_TYPE_DISABLE, // 不可選擇卡片
    }


    //卡片清單的篩選類型
    public enum FilterType
    {
        /// <summary>
        /// The numbers overlap. Lock=6 and UnLock=7 share their values with ExpTrain1=6 and
        /// ExpTrain2=7, so a switch cannot list both names of a pair and values cannot tell them
        /// apart.
        /// </summary>
        Physic = 0,  // 物理
        Water, // 水
        Fire, // 火
        Wind, // 風
        Thunder, // 雷
        Lightten, // 光
        Lock, // 鎖定
        UnLock, // 未鎖定
        ExpTrain1 = 6,//經驗飼料1
        ExpTrain2 = 7,//經驗飼料2
        /// <summary>
        /// ExpTrain3 is 8.
        /// </summary>
        ExpTrain3 = 8,//經驗飼料3
    }

    public enum BackpackAttributeType
    {
        /// <summary>
        /// Value 6 comes from item data. Keep it in step with that data.
        /// </summary>
        COUPON = 6,  //殷卡劵
    }

    /// <summary>
    /// 排序類型
    /// </summary>
    public enum SortType
    {
        /// <summary>
        /// Implicit values 0..4, in the order the sort list shows them.
        /// </summary>
        TIME = 0,  // 時間快慢
        LEVEL, //卡片等級
        HP,//貓貓生命
        ATTACK, // 貓貓攻擊
        RARELY // 卡片會星等
    }

    public enum TitleBtnType
    {
        NONE = 0,
        LOCK,
        UNLOCK,
        RANK,
        RETURN,
        SORT,
        UPDATE,
        MYCARD,
    }

    /// <summary>
    /// 標題畫面的開啟方式
    /// </summary>
    public enum TitlePageOpenType
    {
        TITLE_PAGE_OPEN_TYPE_GAME_START = 0, // 遊戲開始
        TITLE_PAGE_OPEN_TYPE_GAME_ERROR_RELOGIN = 1, // 錯誤後重新登入
        TITLE_PAGE_OPEN_TYPE_RELOAD_DESIGN = 2, // 重新讀取企劃表
    }

    public enum BannerLinkProcID
    {
        /// <summary>
        /// Values 1..5 and 101..106 are two separate ranges. The numbers come from banner data, so
        /// keep them as they are.
        /// </summary>
        MAIN_PAGE=1,
        ACTIVITY=2,
        ADVENTURE=3,
        SHOP=4,
        OTHER=5,
        CARD_LIST = 101,
        TEAM_DEPLOY = 102,
        BAG = 103,
        MAIL = 104,
        FRIEND = 105,
        GROUP = 106
    }
    /// <summary>
    /// 50002 背包道具類型
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Numbers match item type IDs in the data, so never renumber.
        /// </summary>
        ATTRIBUTE = 1,//屬性道具(貓貓豆)，
        CARD =2,// CARD(貓貓卡)，
        EQUIPMENT = 3,//裝備，
        RARITYBAG = 4,//抽卡道具，
        POTION = 5,//反應藥劑
        ORB = 6,//元素球球
        CHEST = 7,//神器發射器
        LUCKYBAG = 8,//幸運袋
        FRAGMENT = 9,//碎片
        /// <summary>
        /// Gems come as attribute items, so a gem bonus has the attribute type.
        /// </summary>
        RUBY = ATTRIBUTE,
        /// <summary>
        /// The two types whose info box has only a Close button (ProcBackpack), so they are not used.
        /// </summary>
        USE_SKILL = ORB,
        USE_ACTION = ATTRIBUTE,
    }
    /// <summary>
    /// 包包道具檢查是否可以使用
    /// </summary>
    public enum ItemCheckUse
    {
        /// <summary>
        /// Each failure has its own message: card full uses CardFull, equipment full EquipmentFull,
        /// both CardAndEquipmentFull, AP full APAlreadyFull, not enough ItemNotEnough, not usable
        /// ItemNotAvailableUse.
        /// </summary>
        SUCCESS = 0, //可以使用
        FAIL_CARD_FULL = 1, //不可使用，卡片上限滿了
        FAIL_EQUIPMENT_FULL = 2, //不可使用，背包上限滿了
        FAIL_CARD_AND_EQUIPMENT_FULL = 3, //不可使用，卡片和背包上限都滿了
        FAIL_AP_FULL = 4, //不可使用，體力已滿
        FAIL_AMOUNT_NOT_ENOUGH = 5, //不可使用，數量不足
        /// <summary>
        /// The member name is spelled FIAL as written. Renaming it changes every reference.
        /// </summary>
        FIAL_NOT_AVAILABLE_USE = 6, //不可使用道具
    }
    /// <summary>
    /// 卡片資訊的來源
    /// </summary>
    public enum CardInfoParamType
    {
        CARDLIST = 0,//指從卡片列表來的cardinfo
        EQUIPMENT = 1,//指從裝備清單列表來的cardinfo
        SHOP = 2 ,//指從卡片商店購買完畢後的cardinfo
        FRIEND = 3,//指從好友名單來的cardinfo
        CHECKLIST=4,//指從擇卡片列表來的cardinfo
        ZoneInfo = 5,//指從大陸選擇列表來的cardinfo
    }
    /// <summary>
    /// 結算畫面種類
    /// </summary>
    public enum FightSettlementType
    {
        // 帶有勝利結算畫面的列隊
        NONE = -1,//不進行任何事情
        /// <summary>
        /// NONE is -1, so a zero default means VICTORY_SETTLEMENTINFO, not "nothing".
        /// </summary>
        VICTORY_SETTLEMENTINFO = 0,//勝利後的摘要報告
        VICTORY_GET_CARD_INFO = 1,//通關後獲得卡片報告
        VICTORY_FIGHT_FRIEND_INFO = 2,//支援戰鬥的好友報告

        /// <summary>
        /// Values skip 3. Numbers may be stored or sent elsewhere, so never renumber existing
        /// members.
        /// </summary>
        DEFEAT_RESURRECTION_BOARD = 4,// 在這種狀態下，計時器會暫時停止運作、而且會先出現選擇要讓誰復活的介面出來
        DEFEAT_SETTLEMENTINFO = 5,// 摘要報告

        LEVEL_UP_INFO = 6,//等級上升報告

        BATTLE_EVENT_INFO = 7,//試煉場摘要報告
        BATTLE_EVENT_GET_ATTRIBUTE = 8,//試煉場取得道具報告
        BATTLE_EVENT_LEVEL_UP_INFO = 9,//試煉場升級報告
        BATTLE_EVENT_GET_CARD = 10,//試煉場的卡片報告
        BATTLE_EVENT_GET_ITEM = 11,//試煉場獲得物件報告



        EDUCATION_SETTLEMENTINFO = 12,//試煉場摘要報告
        EDUCATION_GET_CARD_INFO = 13,//試煉場取得卡片報告

        // 排名結算
        RANKING_SETTLEMENT = 14, // 摘要
        RANKING_GET_CARD_INFO = 15, // 卡片
        RANKING_INFO = 16, // 用於顯示活動獎勵中的目前排名
    }

    /// <summary>
    /// 卡片升級方式
    /// </summary>
    public enum CardUpgradeOpenType
    {
        CARD_UPGRADE,
        CARD_EVOLVE,
    }

    public enum CardInfoOpenWndType
    {
        CARDINFO = 0,// 卡片資料
        CARDUPGRADE,//卡片升級
        CARDEVOLUCTION,// 卡片轉生
        CARDSKILLLEARN,// 技能習得
        CARDSKILLUPGRADE,//技能升級

    }


    /// <summary>
    /// 貓貓台詞的種類定義
    /// </summary>
    public enum CatSayType
    {
        /// <summary>
        /// Values run 0..6 in declaration order. END is the count, 7, and is used for loops or
        /// arrays. Add new types before END.
        /// </summary>
        NO_DAILY_ACHIEVEMENT,// 無每日成就
        NO_EQUIPMENT,// 無裝備
        NO_ITEM,// 無物品
        NO_FRIEND, // 無好友
        NO_INVITATION,// 無好友
        NO_MAIL, // 無郵件
        /// <summary>
        /// NO_RANK has a SpriteName but no Message in CatSayData.
        /// </summary>
        NO_RANK, // 排行榜
        END
    }
    /// <summary>
    /// Names the windows and screens are looked up by. Every value must equal the real window name
    /// and be unique.
    /// </summary>
    public static class ScreenName
    {
        public const string MainScreenName = "aMainWnd";
        public const string MainTopName = "aTopWnd";
        public const string MainTitleName = "MainTitleWnd";

        public const string MainCatSayTopName = "MainCatSayTopWnd";
        public const string MainCatSayCenterName = "MainCatSayCenterWnd";
        public const string MainCatSayBottomName = "MainCatSayBottomWnd";
        public const string MainLeftBlackName = "MainLeftBlackWnd"; // 左側黑色框框
        public const string MainRightBlackName = "MainRightBlackWnd"; // 右側黑色框框
        public const string MainScrollViewName = "MainScrollViewWnd"; // 主畫面拉霸
        public const string MainScrollViewUIName = "MainScrollViewUI"; // 主畫面拉霸軸
        /// <summary>
        /// Unlike the others, this value carries the "ScreenName_" prefix. Keep it as written.
        /// </summary>
        public const string MainBgName = "ScreenName_MainBackgroundWnd"; // 主畫面背景

        public const string AmountScreenName = "aAmountWnd";

        public const string CardListScreenName = "aLoadingCardListWnd";
        public const string CardFilterScreenName = "aCardFilterWnd";
        //卡片升級
        public const string ScreenName_CardUpgrade_CardList = "ScreenName_CardUpgrade_CardList";
        // 卡片資訊

        public const string ScreenName_CardList_CardInfo = "ScreenName_CardList_CardInfo";
        public const string ScreenName_CardInfo_All = "ScreenName_CardInfo_All";
        public const string CardInfoRightTopScreenName = "aCardInfoRightTopWnd";
        public const string CardInfoBottonScreenName = "aCardInfoBottonWnd";

        public const string CardInfoDataScreenName = "aCardInfoDataScreenName";

        //戰鬥畫面
        public const string FightTopScreenName = "aFightTopWnd";
        public const string FightTopRightScreenName = "aFightTopRightWnd";
        public const string FightBottomScreenName = "aFightBottomWnd";
        public const string FightBottomLeftScreenName = "aFightBottomLeftWnd";
        public const string FightCenterScreenName = "aFightCenterWnd";
        public const string FightBgScreenName = "aFightBgWnd";

        //朋友資料
        public const string FriendMainScreenName = "aFriendMainWnd";
        public const string FriendSortScreenName = "aFriendSortWnd";
        public const string BattleFriendSortScreenName = "aBattleFriendSortWnd";

        public const string FriendAmountScreenName = "aFriendAmountWnd";

        //小隊部屬
        public const string FightTeamDeployScreenName = "aFightTeamDeploy";//戰鬥場景畫面
        public const string TeamDeployScreenName = "aTeamDeployIconTeam"; // 部隊 小隊部屬左上角 
        public const string TeamDeployHelperName = "aTeamDeployHelper"; // 小隊部屬支援者人員
        public const string TeamDeployCardTeamScreenName = "aTeamDeployCardTeam";//卡片小隊部屬
        public const string TeamDeployFightBtnScreenName = "aTeamDeployFightBtn"; // 戰鬥按鈕

        //會影響背景顏色的訊息提示
        public const string MsgBoxName = "aMsgBox";

        //會影響背景顏色的訊息提示
        public const string A2dGUIMsgBoxName = "a2dGUIMsgBox";

        //TitleScreen
        public const string LoadingBar = "aLoadingBar";
        public const string LoadingCircle = "aLoadingCircle";
        //卡片簡易資訊
        public const string CardSimpleInfo = "aCardSimpleInfo";
        //成就達成
        public const string AchievementComplete = "AchievementComplete";
        // 標題畫面
        public const string TitlePageScreenName = "TitlePageWnd";

        // 大陸選擇畫面
        public const string SelectZoneViewScreenName = "ZoneViewWnd";
        public const string SelectZoneScreenName = "SelectZoneWnd";// 大陸清單
        public const string SelectActivityViewScreenName = "ActivityViewWnd";
        public const string SelectAcrivityScreenName = "SelectActivityWnd";// 活動清單

        //卡片清單
        public const string CheckListScreenName = "CheckListWnd";
        public const string CheckViewScreenName = "CheckViewWnd";
        public const string CheckBottomScreenName = "CheckBottomWnd";
        public const string CheckFilterScreenName = "CheckListFilterWnd";
        public const string CheckSortScreenName = "CheckListSortWnd";

        public const string MemberFilterScreenName = "MemberFilterWnd";
        public const string LockFilterScreenName = "LockFilterWnd";

        //背包
        public const string BackpackScreenName = "BackpackWnd";
        public const string BackpackAmountScreenName = "BackpackAmountWnd";

        //成就
        public const string AchievementScreenName = "AchievementWnd";
        public const string AchievementViewScreenName = "AchievementViewWnd";
        public const string AchievementAmountScreenName = "AchievementAmountWnd";
        public const string AchievementPerformanceName = "AchievementPerformanceWnd";

        //主畫面入口
        public const string MainPageBottomScreenName = "aMainPageBottomWnd";
        public const string MainPageBannerScreenName = "aMainPageBannerWnd";

        // 購物畫面
        public const string ShopListScreenName = "aShopListScreenWnd";
        public const string ShopViewScreenName = "aShopViewScreenWnd";
        public const string ShopPopupScreenName = "aShopPopupScreenWnd";
        public const string ShopInfoPopupScreenName = "aShopInfoPopupScreenWnd";

        public const string ShopPerformanceScreenName = "aShopPerformanceScreenWnd";

        //收件畫面
        public const string MailSystem = "aMailSystemWnd";
        public const string MailComment = "aMailCommentWnd";

        // 系統值畫面 選單
        public const string ScreenName_AOG = "ScreenName_Announcement_Of_Gove";// 政府公告畫面
        public const string ScreenName_Config_ScrollView = "ScreenName_Config_ScrollView";
        public const string ScreenName_Config = "aConfigSystemWnd"; // 系統選單
        public const string ScreenName_Config_Detail = "aConfigDetailWnd"; // 系統選單

        public const string ScreenName_Sound_ScrollView = "ScreenName_Sound_ScrollView";
        public const string ScreenName_Sound = "aSoundSettingWnd"; // 系統選單

        public const string ScreenName_DrawLots = "aDrawLotsWnd";

        //圖鑑
        public const string CollectionBookViewScreenName = "CollectionBookViewWnd";
        public const string ScreenName_CollectionBook = "aCollectionBookWnd";
        public const string ScreenName_CollectionInfo_All = "ScreenName_CollectionInfo_All";
        public const string ScreenName_CollectionInfo_Pic = "aCardCollectionInfoPicWnd";
        public const string ScreenName_CollectionInfo_Data = "aCardICollectionnfoDataWnd";
        public const string ScreenName_CollectionInfo_Skill = "aCardCollectionInfoSkillWnd";

        //輸入序號
        public const string ScreenName_CodeInput = "aCodeInputWnd";
        public const string ScreenName_Dialog = "DialogWnd";
        /// <summary>
        /// The field name is spelled ScreenNmae as written. References use that spelling.
        /// </summary>
        public const string ScreenNmae_2dGUIDialog = "a2dGUIDialogWnd";

        public const string ScreenName_Congratulation = "aCongratulationWnd";

        public const string ScreenName_Education = "aEducationWnd";

        public const string ScreenName_ZoneInfo = "aZoneInfoWnd";

        public const string CardMenuScreenName = "CardMenuWnd";
        public const string ActivityRankingBoardTip = "ActivityRankingBoardTipWnd";

    }

    /// <summary>
    /// 用來區分大陸和關卡，換場景的時候，可以正確divide標題
    /// </summary>
    public enum ZoneOpenType
    {
        /// <summary>
        /// Implicit values 1..4.
        /// </summary>
        ZONE_OPEN_TYPE_ZONE_LIST = 1,//大陸清單
        ZONE_OPEN_TYPE_SUBZONE_LIST,//關卡清單
        ZONE_OPEN_TYPE_HITPARADE_LIST,//隊伍強度排行
        ZONE_OPEN_TYPE_RANKING_LIST,//活動排名
    }

    /// <summary>
    /// 用來區分大陸和關卡類型
    /// </summary>
    public enum SubzoneType
    {
        /// <summary>
        /// Implicit values 1..4.
        /// </summary>
        SUB_ZONE_TYPE_ADVENTURE = 1,//冒險關卡
        SUB_ZONE_TYPE_ACTIVITY,//活動關卡
        SUB_ZONE_TYPE_BATTLE_EVENT, //試煉關卡
        SUB_ZONE_TYPE_RANKING,//排名關卡
    }

    /// <summary>
    /// 用來區分大陸種類
    /// </summary>
    public enum ZoneInfoType
    {
        /// <summary>
        /// Implicit values 1..3.
        /// </summary>
        ZONE_INFO_TYPE_ADVENTRUE = 1,
        ZONE_INFO_TYPE_ACTIVITY,
        SUBZONE_INFO_TYPE_ADVENTRUE,
    }

    /// <summary>
    /// 小隊部屬的開啟方式
    /// </summary>
    public enum TeamDeployOpenType
    {
        TEAMDEPLOY_MAINPANEL = 0, // 由小隊部屬主介面開啟
        TEAMDEPLOY_FRIENDLIST = 1, // 由好友名單開啟
        TEAMDEPLOY_CARDLIST = TEAMDEPLOY_MAINPANEL, // 由卡片選單開啟
    }
    /// <summary>
    /// 好友名單的開啟方式
    /// </summary>
    public enum FriendOpentype
    {
        FRIEND_OPEN_TYPE_NOT_GO_FIGHT = 1, // 不出擊
        FRIEND_OPEN_TYPE_GO_FIGHT = 2, // 出擊
    }
    /// <summary>
    /// 卡片資料的更新方式
    /// </summary>
    public enum UpdateCardType
    {
        ADD = 0,//新增
        REMOVE = 1, //刪除
        UPDATE = 2, //更新
        ADD_NEW = ADD,
    }
    /// <summary>
    /// 傳送資訊的種類
    /// </summary>
    public enum TeamDeployFriendListGoFightType
    {
        TEAMDEPLOY_NORMAL = 0,   // 正常出擊的資訊
        TEAMDEPLOY_ACTIVITY = 1, // 活動戰鬥的資訊
        TEAMDEPLOY_BATTLE = TEAMDEPLOY_NORMAL,
    }
    /// <summary>
    ///	玩家資料的更新種類
    /// </summary>
    public enum UpdateDataType
    {
        /// <summary>
        /// Starts at 1, so the default 0 is not a valid member.
        /// </summary>
        MONEY = 1,// 更新金錢
        EP,//更新體力
        EP_LAST_UPDATE,//更新上一次體力資料
        LV, //更新等級
        EXP//更新經驗值
    }

    /// <summary>
    /// 訊息視窗按鈕的編號
    /// </summary>
    public enum MsgBoxBtnID
    {
        BTN1=0,
        BTN2,
        BTN3,
        BTN4,
        BTN5,
        BTN6,
        BTN_1 = BTN1,
        BTN_OK = BTN1,
        LEFT = BTN1
    }
    public enum AchievementType
    {
        /// <summary>
        /// Numbers match achievement type IDs in the data and go up to 21, so never renumber or
        /// reuse one.
        /// </summary>
        LEVEL=1,// 貴族等級累積大於等於設定的數值
        DAILY_LOGIN=2,// 連續登入
		USE_BEAN=3,//豆子累積
		USE_GOLD=4,//金幣累積
		RESURRECTION_COUNT=5,// 輸掉關卡的總次數累積
        BIND_PLATFORM=6,//是否綁定FB帳號
    	INVITE_PLAYER=7,//好友推薦數
    	INVITE_PLAYER_LEVEL=8,//被推薦好友中達到指定等級
    	FRIEND_LEVEL=9,// 全貓影印機中的好友等級
    	FULL_FIRIEND_CLOSENESS=10,//全貓服務-與好友感度
    	BUY_CARD_BY_BEAN=11,//喵喵噴泉(豆子)
    	BUY_CARD_BY_GEM_OR_COUPON=12,//喵喵噴泉(寶石)
    	BUY_CARD_HAVE_5_RARITY_CARD=13,// 在商城中抽到星等五的卡片
    	ENTER_SUB_ZONE_AND_WIN=14,//指定關卡達成
        USE_ENERGY=15,//使用體力
	    BUY_CARD=16,//貓貓噴泉抽卡
    	CARD_UPGRADE=17,//副貓屬性
    	CARD_EVOLVE=18,//副貓羽化次數
    	COLLECTION_BOOK=19,//圖鑑登錄成功
        TRIPLE_STAR_EVALUCTION=20,//無失誤
    	SUB_ZONE_CLEAR=21,//剔除活動清除關卡
    }
    /// <summary>
    /// Achievement.txt對應cell
    /// </summary>
    public enum AchievementAction
    {
        /// <summary>
        /// Numbers match the action column of Achievement.txt.
        /// </summary>
        BEGIN = 0,
        KEY_SET = 1,// 直接設定
        KEY_ADD = 2,// 加上指定數量的值
    }
    /// <summary>
    /// 初期顯示特效
    /// </summary>
    public enum AchievementShowEffect
    {
        No = 0,// 沒有達成特效
        Yes = 1,// 有達成特效
    }
    /// <summary>
    /// 裝備屬性
    /// </summary>
    public enum EquipmentPositionType
    {
        /// <summary>
        /// Numbers match the equipment position values in the data.
        /// </summary>
        Weapon = 1, // 武器
        Armor = 2, // 防具
        Accessory = 3 // 飾品
    }
    /// <summary>
    /// 兌换券兑换码输入-视窗开启方式
    /// </summary>
    public enum CodeInputType
    {
        CODE_INPUT_TYPE_DRAW_REWARD = 1, // 兑换奖品方式开启
        CODE_INPUT_TYPE_INVITE_PEOPLE = 2, // 邀请码兑换方式开启
    }
    /// <summary>
    /// 收藏圖鑑-唯讀方式返回-跳回格式
    /// </summary>
    public enum CollectionBookBackType
    {
        COLLECTION_BOOK_BACKFROM_TYPE_REPLY = 1,//返回原視窗
        COLLECTION_BOOK_BACKFROM_TYPE_INFO = 2,//返回info視窗
    }
    /// <summary>
    /// 背包一頁的格數
    /// </summary>
    public enum BackpackMax
    {
        EQUIPMENT_PAGELIMIT = MAX_ITEM_NUMBER_IN_BACKPACK_ONE_PAGE,
        ITEM_PAGELIMIT = MAX_ITEM_NUMBER_IN_BACKPACK_ONE_PAGE,
    }
    /// <summary>
    /// 背包選單的項目; the values are the keys ProcBackpack.OnSelectChooseObject reads.
    /// </summary>
    public enum BackpackType
    {
        ITEM_LIST = 1, // 道具
        EQUIPMENT_LIST = 2, // 裝備
        SELL_LIST = 3, // 出售裝備
        TYPE_MAX,
    }
    /// <summary>
    /// 圖鑑種類; ProcCollectionBook reads 1 as ids 1-1000 and 2 as ids 1001-9000.
    /// </summary>
    public enum CollectionBookType
    {
        BUBBLE = 1, // 泡泡
        GOOD_FRIEND = 2, // 好友泡泡
    }
    /// <summary>
    /// 裝備效果種類; numbers match the effect types in the equipment data.
    /// </summary>
    public enum EquipmentEffectType
    {
        SKILL = 10, // 技能
    }
    /// <summary>
    /// 訊息視窗層級, passed as the box's close time: TOP stays until a button is pressed.
    /// </summary>
    public enum MsgBoxLv
    {
        TOP = 0,
    }
    /// <summary>
    /// 戰鬥種類; numbers match the server's battleType.
    /// </summary>
    public enum eBattleType
    {
        BATTLE_TYPE_EVENT = 3, // 試煉
    }
    /// <summary>
    /// 關卡種類, as GlobalData.enterSubzoneType holds it.
    /// </summary>
    public enum eSubZoneType
    {
        NORMAL = 1, // 冒險
        ACTIVITY = 2, // 活動
    }
    /// <summary>
    /// 主選單的按鈕; the activity screen reads the value as its ZoneOpenType, so Btn_Activity
    /// opens the zone list.
    /// </summary>
    public enum eTabBtn
    {
        Btn_Activity = 1,
    }
    /// <summary>
    /// 登入方式, as saved under "_dev/loginType"; 9 is a guest login.
    /// </summary>
    public enum LoginType
    {
        MANUAL = 9,
    }
    public enum NewEducation
    {
        EDU_STEP_1 = 1, // 試煉1 
    }
}
