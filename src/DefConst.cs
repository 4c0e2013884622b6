/*
 * Holds the game's shared numeric limits, timer and storage key names, text colour codes, and
 * sound and sprite names, plus a few small helpers. GetSuccessRate reads a fixed 8 by 8 table, the
 * two icon helpers turn small integer codes into sprite names, and the time helpers read the local
 * clock. CatSayData pairs dialogue text for each situation with a sprite name for the same
 * situation. The text comes from DefString the first time its nested Message class is touched. The
 * const values can be used in enum initialisers and switch labels, while the static int and string
 * fields can be reassigned at run time.
 */
using System;
using UnityEngine;


/// <summary>
/// 定義一些常用値
/// </summary>
public static partial class DefConst
{
    // 限制數值類
    public const int MAX_PC_NUM = 6;   // 最大上陣人數
    public const int MAX_ACTIVE_SKILL_NUM = 3; // 最大能裝備的主動技能數量
    public const int MAX_PASSIVE_SKILL_NUM = 6;// 最大能裝備的被動技能數量
    public const int MAX_LEVEL_NUM = 30;// 最大等級
    /// <summary>
    /// 99999999 has eight digits and fits well inside int's 2147483647 range. MAX_UI_NUM below caps
    /// displayed values one digit shorter, at 9999999.
    /// </summary>
    public const int MAX_MONEY_NUM = 99999999;  // 最大金幣量
    public const int MAX_EXP_NUM = 99999;   // 最大EXP量
    public const int MAX_EP_NUM = 110;  // 最大體力量
    public const int MAX_BP_NUM = 3;//普通能量值上線
    public const int MAX_DECK_NUMBER = 3; // 公會禮包上限數量
    /// <summary>
    /// Holds the same value, 6, as MAX_PC_NUM and MAX_CARD_UPGRADE_MATERIAL. The three are separate
    /// constants, so changing one leaves the others at 6.
    /// </summary>
    public const int MAX_CARD_NUMBER_IN_DECK = 6; // 套牌中卡片數量
    public const int MAX_CARD_NUMBER_IN_CARD_LIST_ONE_PAGE = 20; // 卡片列表一頁能顯示的卡片數量
    public const int MAX_CARD_LEVEL = 100; // 最大卡片等級
    public const int MAX_CARD_UPGRADE_MATERIAL = 6; // 卡片升級素材的數量
    /// <summary>
    /// At 20 cards a page (MAX_CARD_NUMBER_IN_CARD_LIST_ONE_PAGE), a full list of 260 fills exactly
    /// 13 pages.
    /// </summary>
    public const int MAX_CARD_NUMBER_IN_CARD_LIST = 260;  // 卡片列表內卡片數量上限
    public const int MAX_FIGHT_SETTLEMENT_SHOW_GET_CARD_AMOUNT = 8;  // 呼叫戰鬥結算時，最大能顯示的卡片數量
    public const int MAX_FIGHT_EVENT_SETTLEMENT_SHOW_GET_ITEM_AMOUNT = 4;  // 試煉結算時，最大能顯示的物件數量

    /// <summary>
    /// The level-up, gem and bean steps below all equal 5 but are independent constants. Each one
    /// has to be edited on its own.
    /// </summary>
    public const int MAX_NUM_OF_ADD_CARD_LIMIT_BY_LEVEL = 5; // 透過升級，能獲得的卡片空間
    public const int MAX_NUM_OF_ADD_BAG_LIMIT_BY_LEVEL = 5; // 透過升級，能獲得的包包空間
    public const int MAX_NUM_OF_ADD_FRIEND_LIST_LIMIT_BY_LEVEL = 5; // 透過升級，能獲得的朋友名單空間

    public const int MAX_NUM_OF_ADD_CARD_LIMIT_BY_GEM = 5; // 一次使用寶石，最多能增加的卡片數量。
    public const int MAX_NUM_OF_ADD_CARD_LIMIT_BY_BEAN = 5; // 一次使用豆子，最多能增加的卡片數量。

    public const int MAX_NUM_OF_ADD_BAG_LIMIT_BY_GEM = 5; // 一次使用寶石，最多能增加的包包數量。
    public const int MAX_NUM_OF_ADD_BAG_LIMIT_BY_BEAN = 5; // 一次使用豆子，最多能增加的包包數量。

    public const int MAX_NUM_OF_ADD_FRIEND_LIST_LIMIT_BY_GEM = 5; // 一次使用寶石，最多能增加的朋友名單數量。
    public const int MAX_NUM_OF_ADD_FRIEND_LIST_LIMIT_BY_BEAN = 5; // 一次使用豆子，最多能增加的朋友名單數量。

    public const int MAX_NUM_OF_ADD_EQUIPMENT_LIMIT_BY_GEM = 5; // 一次使用寶石，最多能增加的裝備數量。
    public const int MAX_NUM_OF_ADD_EQUIPMENT_LIMIT_BY_BEAN = 5; // 一次使用豆子，最多能增加的裝備數量。

    public const int MAX_MAIL_NUMBER_ON_ONE_PAGE = 20; // 郵件在一頁最多能顯示的數量
    /// <summary>
    /// BackpackMax in the Types part uses this value for both EQUIPMENT_PAGELIMIT and
    /// ITEM_PAGELIMIT. It must stay a const for that enum to compile, and changing it moves both
    /// page sizes together.
    /// </summary>
    public const int MAX_ITEM_NUMBER_IN_BACKPACK_ONE_PAGE = 20; // 一頁 20 格子
    /// <summary>
    /// With 20 slots per page, 100 slots make 5 pages.
    /// </summary>
    public const int MAX_ITEM_NUMBER_IN_BACKPACK = 100; // 最大 100 個格子
    public const int MAX_ACHIEVEMENT_NUMBER_IN_ONE_PAGE = 20; // 成就一頁 20個
    public const int MAX_VIP_LEVEL = 12; // Vip Level
    public const int MAX_CARDBOOK_NUM = 40;// 圖鑑最大數量

    public const int MAX_UI_NUM = 9999999;  // UI顯示上的數值上限

    public const int MAX_SKILL_UPGRADE_SUCCESS_RATE_NUM = 100;   // 技能升級機率上限
    public const int MAX_LEVEL_DO_NOT_COST_AP = 20; // 關卡等級小於這個的話，會自動打敗，而且不會扣AP

    public const int MAX_SCROLLVIEW_ITEM_NUM = 100; // ScrollView 內部最大Item的數量

    // 時間、遊戲運行值類
    public const int SHOW_PASSBY_NUMBER = 5;    // 要顯示擦身而過的卡片數量
    public const int FriendBattleFriendAmount = 24; // 出擊時能選的好友數量上限
    public const int DAILY_GET_BEAN_TIMES = 100; // 每天能gatcha 到豆子的次數
    public const int MAX_GET_BEAN_AMOUNT = 10; // 每 每天gatcha 到豆子的次數 限定10
    /// <summary>
    /// Refresh intervals here are in seconds: 1 means once a second, and RELOAD_ACTIVITY_TIME's 5
    /// means every five seconds.
    /// </summary>
    public const int RELOAD_PASSBY_TIME = 1; // 秒 ; 重新整理擦身而過時間的頻率

    public const int MAX_CLOSENESS = 100; // 好感度上限

    public const int RELOAD_ACTIVITY_TIME = 5; // 秒 ; 重新整理限時活動時間間隔

    public const int TRANSFORM_SCENE_SPEED = 2000; // 轉換場景時，畫面捲動移動的速度
    public const int TRANSFORM_SCENE_NUM = 1000; // 轉換場景時，要調整的座標絕對値

    public const int LIMIT_DELTA_CAMERA_POS_Y = 200; // 限制Camera的Y軸最大最小差
    public const int LIMIT_DELTA_X = 10; // 卡住前，有多少的死區範圍
    public const float LIMIT_SLOPE = 0.5f; // 斜率限制

    public const int SCROLLVIEW_V_NUM = 2000;

    //視窗比例數字
    public const string SCREEN_2_3 = "1.50";//2:3:2:3
    /// <summary>
    /// Each value is the long side divided by the short side, stored as text with two decimals. For
    /// example, 5/3 = 1.666… rounds to 1.67 and 8/3 to 2.67, while 3/2, 2/1 and 5/4 give 1.50, 2.00
    /// and 1.25. Text written with a different number of decimals will not equal these strings.
    /// </summary>
    public const string SCREEN_3_5 = "1.67";//3:5:3:5
    public const string SCREEN_1_2 = "2.00";//1:2:1:2
    public const string SCREEN_3_8 = "2.67";//3:8:3:8
    public const string SCREEN_4_5 = "1.25";//4:5:4:5

    // GUI Resource 名稱
    public const string DEFAULT_ICON_NAME = "cp001a";
    public const string DEFAULT_CARD_NAME = "c001a";

    // 時間冷卻
    public const int AUTO_ADD_EP_TIME = 180; // 秒
    public const int AUTO_ADD_BP_TIME = 60; //秒

    //Bonus Item Effect type_id
    public const int EffectGoldDrop = 1;
    public const int EffectCardDrop = 2;
    //Effect Flag
    public const int REPLY_STATUS_SUCCESS = 0;

    /// <summary>
    /// The _dev/ prefix groups per-device setting keys and keeps them apart from the _filter/ and
    /// _sort/ keys below.
    /// </summary>
    public const string PLAYERPREFS_KEY_STR_LOGIN_ACCOUNT_TYPE = "_dev/loginType";

    public const string PLAYERPREFS_KEY_STR_MUSIC_FLAG = "_dev/music";
    public const string PLAYERPREFS_KEY_STR_SOUND_FLAG = "_dev/sound";
    public const string PLAYERPREFS_KEY_STR_AD_LIST = "_dev/ad";
    public const string PLAYERPREFS_KEY_STR_LANG = "_dev/Lang";
    public const string PLAYERPREFS_KEY_STR_NICKNAME = "_dev/nickName";
    public const string PLAYERPREFS_KEY_STR_SHOW_DEV_BTN = "_dev/showDevBtn";

    /// <summary>
    /// Each list screen has its own key string, so each keeps its own saved filter and sort choice.
    /// Two screens given the same string would read and overwrite one shared value.
    /// </summary>
    public const string FILTER_SORT_CARDLIST = "_filter/cardlist";
    public const string FILTER_SORT_LOCKLIST = "_filter/locklist";
    public const string FILTER_SORT_CARDUPGRADE = "_filter/cardupgrade";
    public const string FILTER_SORT_SKILLLEARN = "_filter/skilllearn";
    public const string FILTER_SORT_MEMBER = "_filter/member";
    public const string FILTER_SORT_CARDSELL = "_filter/cardselll";
    public const string FILTER_SORT_FRIENDLIST = "_filter/friendlist";
    public const string FILTER_SORT_BATTLEFRIEND = "_filter/battlefriend";
    public const string FILTER_SORT_SUPPORT = "_filter/support";
    public const string CHECKLIST_SORT = "_sort/checklist";

    /// <summary>
    /// This path fragment has a slash at both ends, so it can sit directly between a base directory
    /// and a file name.
    /// </summary>
    public const string DOWNLOAD_AD_FILE_PATH = "/Resources/gui_img/download_ad/";
    public const int DOWNLOAD_AD_FILE_MAX_SIZE = 30;

    //counter 編號
    public const string AP_COUNTER_NAME = "ProcMain"; // 體力時間計時器

    /// <summary>
    /// Like AP_COUNTER_NAME, the values below are counter names, not times. Each string differs
    /// from the others, so each one picks out its own counter.
    /// </summary>
    public const string MESSAGEBOX_CLOSE_TIME = "MsgBoxPopUpWnd";//Messagebox的自動關閉時間設定
    public const string MAINPAGE_BANNER_TIME = "MainPageBannerWnd";//大廳廣告的自動滾動提示

    public const string FIGHT_DEFEAT_SETTLEMENT = "FightDefeatSettlementManager";//戰鬥失敗後的結算畫面
    public const string FIGHT_VICTORY_SETTLEMENT = "FightVictorySettlementManager";//戰鬥勝利後的結算畫面

    public const string FIGHT_EVENT_GET_ITEM = "FightEventGetItem";//隨機戰鬥事件完前狀況

    public const string ACTIVITY_TICK = "ActivityTick";//每秒自動刷新活動時間
    public const string BONUS_CARD_TIME = "ProcShop"; // 判斷額外加碼時間用

    //------------------美術素材相關的常數--------------------
    //AssetBundle Downloader 下載優先順序
    public const int AB_DOWNLOAD_ORDER_DEFAULT = 1;


    //字串相關
    public const string LANG_CN = "CN";
    public const string LANG_TW = "TW";
    public const string LANG_FONT_DEFAULT = "DefaultFont";

    //顏色碼
    public const string COLOR_CODE_BLACK = "[000000]";
    public const string COLOR_CODE_WHITE = "[ffffff]";
    public const string COLOR_CODE_BLUE = "[00ffff]";
    public const string COLOR_CODE_YELLOW = "[ffffca]";
    public const string COLOR_CODE_YELLOW2 = "[9AFBFF]";
    public const string COLOR_CODE_RED = "[ff7a7a]";

    // 付費貨幣類型
    public static int PAY_TYPE_GEM = 1;  // 鑽石付費
    public static int PAY_TYPE_BEAN = 2; // 豆子付費
    public static int PAY_TYPE_MONEY = 3; // 金錢付費

    /// <summary>
    /// This default map sprite and the sound names below are static rather than const, so they can
    /// be replaced at run time.
    /// </summary>
    public static string DefaultTeamDeployBackgroundSpriteName = "map_01a";

    public static string GUI_Sound_SignIn = "a2d_sn1002";
    public static string GUI_Sound_OnClick = "a2d_sn1003";
    public static string GUI_Sound_Equip = "a2d_sn1005";
    public static string GUI_Sound_EnemyDead = "a2d_sn1015";
    public static string GUI_Sound_PlayerDead = "a2d_sn1016";
    public static string GUI_Sound_BecomeCoin = "a2d_sn1017";
    public static string GUI_Sound_BecomeCard = "a2d_sn1018";
    public static string GUI_Sound_LevelUP = "a2d_sn1019";
    public static string GUI_Sound_BattleSuccess = "a2d_sn1020";
    public static string GUI_Sound_BattleFail = "a2d_sn1021";
    public static string GUI_Sound_UnitedSkillCutIn = "a2d_sn1013";
    public static string GUI_Sound_UnitedSkillText = "a2d_sn1014";

    /// <summary>
    /// 回傳勝率
    /// </summary>
    /// <returns></returns>
    static public float GetSuccessRate(int x, int y)
    {
        // Row x and column y both run from 0 to 7, and each value depends only on d = x - y. For d
        // from 0 to 7 the table gives 50, 33.34, 25, 16.67, 10, 5, 3.34 and 1.67, and any y above
        // x gives 0. The array is rebuilt on every call.
        float[,] successRate = new float[8, 8]{                          /*|*//*===素材等級===*/
                                        {50.00f,  0.00f,  0.00f,  0.00f,  0.00f,  0.00f,  0.00f,  0.00f}, /*|*//*Lv0*/
                                        {33.34f, 50.00f,  0.00f,  0.00f,  0.00f,  0.00f,  0.00f,  0.00f}, /*|*//*Lv1*/
                                        {25.00f, 33.34f, 50.00f,  0.00f,  0.00f,  0.00f,  0.00f,  0.00f}, /*|*//*Lv2*/
                                        {16.67f, 25.00f, 33.34f, 50.00f,  0.00f,  0.00f,  0.00f,  0.00f}, /*|*//*Lv3*/
                                        {10.00f, 16.67f, 25.00f, 33.34f, 50.00f,  0.00f,  0.00f,  0.00f}, /*|*//*Lv4*/
                                        { 5.00f, 10.00f, 16.67f, 25.00f, 33.34f, 50.00f,  0.00f,  0.00f}, /*|*//*Lv5*/
                                        { 3.34f,  5.00f, 10.00f, 16.67f, 25.00f, 33.34f, 50.00f,  0.00f}, /*|*//*Lv6*/
                                        { 1.67f,  3.34f,  5.00f, 10.00f, 16.67f, 25.00f, 33.34f, 50.00f}, /*|*//*Lv7*/
        };

        // Example: GetSuccessRate(3, 1) has d = 2 and returns 25.00, while GetSuccessRate(1, 3)
        // returns 0. Nothing clamps x or y, so either index outside 0 to 7 throws
        // IndexOutOfRangeException.
        return successRate[x, y];
    }
    /// <summary>
    /// 回傳屬性編號對應的圖示名稱
    /// </summary>
    /// <param name="bonusNum">屬性編號</param>
    /// <returns></returns>
    static public string GetAttributeBonusIcon(int bonusNum)
    {
        // Codes start at 1 for physical, one above FilterType's element values, which start at 0;
        // FilterType.Fire is 2, but its icon code here is 3. Any code outside 1 to 6 logs a
        // warning and returns String.Empty instead of throwing.
        string iconName = String.Empty;
        switch (bonusNum)
        {
            case 1:
                iconName = "property_physical";
                break;
            case 2:
                iconName = "property_water";
                break;
            case 3:
                iconName = "property_fire";
                break;
            case 4:
                iconName = "property_wind";
                break;
            case 5:
                iconName = "property_thunder";
                break;
            case 6:
                iconName = "property_light";
                break;
            default:
                iconName = String.Empty;
                Debug.LogWarning("沒有此屬性的編號 :" + bonusNum);
                break;
        }
        return iconName;
    }

    /// <summary>
    /// Codes 1 to 6 give resistance icons, 8 gives attack and 9 gives life. Codes 7 and 10 return
    /// null with no warning, while unknown codes log a warning and return String.Empty, so callers
    /// can tell a known code without an icon from an unknown code. 10 is also the value of
    /// EquipmentEffectType.SKILL.
    /// </summary>
    public static string GetEquipmentIcon(int equipmentIconNum)
    {
        string iconName = String.Empty;
        switch (equipmentIconNum)
        {
            case 1:
                iconName = "ResistancePhysical";
                break;
            case 2:
                iconName = "ResistanceWater";
                break;
            case 3:
                iconName = "ResistanceFire";
                break;
            case 4:
                iconName = "ResistanceWind";
                break;
            case 5:
                iconName = "ResistanceThunder";
                break;
            case 6:
                iconName = "ResistanceLight";
                break;
            case 7:
                iconName = null;
                break;
            case 8:
                iconName = "attack";
                break;
            case 9:
                iconName = "life";
                break;
            case 10:
                iconName = null;
                break;
            default:
                iconName = String.Empty;
                Debug.LogWarning("沒有此屬性的編號 :" + equipmentIconNum);
                break;
        }

        return iconName;
    }

    /// <summary>
    /// Returns true on even local hours, so the result flips every hour: 14:59 gives true and 15:00
    /// gives false.
    /// </summary>
    static public bool IsDayTime()
    {
        return (System.DateTime.Now.Hour % 2 == 0);
    }

    /// <summary>
    /// 取得目前時間的時間戳記
    /// </summary>
    /// <returns></returns>
    static public int GetNowTimeStamp()
    {
        // ToLocalTime reads the epoch value, which has no kind, as UTC and shifts it to local
        // time. Both operands are then local clock times, and their difference counts seconds
        // since the Unix epoch. The int cast drops the fraction, so 12.9 seconds becomes 12.
        var ts = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime();
        return (int)ts.TotalSeconds;
    }

    // Seconds with decimal part.
    static public double GetNowTimeStampSeconds()
    {
        // Computes the same difference as GetNowTimeStamp but keeps the fraction, so 12.9 stays
        // 12.9. Each call reads the clock separately, so a pair of calls to the two methods need
        // not agree exactly.
        var ts = DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime();
        return ts.TotalSeconds;
    }



    /// <summary>
    /// 貓貓台詞資料
    /// </summary>
    public class CatSayData
    {
        /// <summary>
        /// Each field is set once, the first time Message is touched, by running the matching
        /// DefString getter. Later table reloads or language changes do not update these copies,
        /// whereas reading DefString directly would. Only SpriteName has a NO_RANK entry.
        /// </summary>
        public class Message
        {
            public static string NO_DAILY_ACHIEVEMENT = DefConst.DefString.CatSay_NoAchievement;
            public static string NO_EQUIPMENT = DefConst.DefString.CatSay_NoEquipment;
            public static string NO_ITEM = DefConst.DefString.CatSay_NoItem;
            public static string NO_FRIEND = DefConst.DefString.CatSay_NoFriend;
            public static string NO_INVITATION = DefConst.DefString.CatSay_NoInvitation;
            public static string NO_MAIL = DefConst.DefString.CatSay_NoMail;
        }

        /// <summary>
        /// Field names follow CatSayType. NO_INVITATION and NO_MAIL share one sprite, as do
        /// NO_DAILY_ACHIEVEMENT and NO_RANK. These values are sprite names, not localised text.
        /// </summary>
        public class SpriteName
        {
            public static string NO_DAILY_ACHIEVEMENT = "c005c";
            public static string NO_EQUIPMENT = "c011b";
            public static string NO_ITEM = "c064a";
            public static string NO_FRIEND = "c059a";
            public static string NO_INVITATION = "c030a";
            public static string NO_MAIL = "c030a";
            public static string NO_RANK = "c005c";
        }
    }
}
