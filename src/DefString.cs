/*
 * Exposes the game's localised UI text as read-only static properties of the nested DefString
 * class. Most getters ask DesignTableMgr.Instance.GetOthersStrData for a numeric row id and return
 * the stringName of the record that comes back. The lookup runs on every read, so the text follows
 * the table's current content. Three properties read SystemTextMgr by index instead, three fall
 * back to built-in text when CheckStrOtherTableExist is false, and two return fixed literals. The
 * integer id is the only link between a property and its text, so each id must match its table
 * row.
 */
using UnityEngine;
/// <summary>
/// 定義一些常用値
/// </summary>
public static partial class DefConst
{

    /// <summary>
    /// Every member is a get-only static property with no backing field, so the class holds no
    /// state and caches nothing. Apart from the fallback and literal members, a read assumes
    /// DesignTableMgr.Instance and its strings table are ready.
    /// </summary>
    public class DefString
    {
        /// <summary>
        /// These three index SystemTextMgr.instance with 0, 1 and 2, a text source separate from
        /// the design table. The accessor here is lower-case instance, unlike
        /// DesignTableMgr.Instance below.
        /// </summary>
        public static string NO_NETWORK { get { return SystemTextMgr.instance.GetSystemText(0); } }
        public static string NEW_APK { get { return SystemTextMgr.instance.GetSystemText(1); } }
        public static string LoadingBarTip { get { return SystemTextMgr.instance.GetSystemText(2); } }

        /// <summary>
        /// From here on each getter returns GetOthersStrData(id).stringName. This class does not
        /// check the id, so a wrong number returns another row's text. Ids do not follow file
        /// order: 400 comes first, then 194, then 401.
        /// </summary>
        public static string FightIncomplete { get { return DesignTableMgr.Instance.GetOthersStrData(400).stringName; } }
        public static string AskToLeaveGame { get{ return DesignTableMgr.Instance.GetOthersStrData(194).stringName;}}
        public static string Leave { get { return DesignTableMgr.Instance.GetOthersStrData(401).stringName; } }
        /// <summary>
        /// Rows 107 to 110 are consecutive: CantSell, CardFull, EquipmentFull and
        /// CardAndEquipmentFull.
        /// </summary>
        public static string CantSell { get { return DesignTableMgr.Instance.GetOthersStrData(107).stringName; } }
        public static string CardFull { get { return DesignTableMgr.Instance.GetOthersStrData(108).stringName; } }
        public static string EquipmentFull { get { return DesignTableMgr.Instance.GetOthersStrData(109).stringName; } }
        public static string CardAndEquipmentFull { get { return DesignTableMgr.Instance.GetOthersStrData(110).stringName; } }
        /// <summary>
        /// Rows 402 to 411 run in order, through the attach and detach texts and on to the item-use
        /// messages.
        /// </summary>
        public static string EquipmentList { get { return DesignTableMgr.Instance.GetOthersStrData(402).stringName; } }
        public static string GridAmount { get { return DesignTableMgr.Instance.GetOthersStrData(403).stringName; } }
        public static string Attach { get { return DesignTableMgr.Instance.GetOthersStrData(404).stringName; } }
        public static string Detach { get { return DesignTableMgr.Instance.GetOthersStrData(405).stringName; } }
        public static string APAlreadyFull { get { return DesignTableMgr.Instance.GetOthersStrData(406).stringName; } }
        public static string UseItemError { get { return DesignTableMgr.Instance.GetOthersStrData(407).stringName; } }
        public static string CongratulationsGetItem { get { return DesignTableMgr.Instance.GetOthersStrData(408).stringName; } }
        public static string APIncrease { get { return DesignTableMgr.Instance.GetOthersStrData(409).stringName; } }
        public static string ItemNotEnough { get { return DesignTableMgr.Instance.GetOthersStrData(410).stringName; } }
        public static string ItemNotAvailableUse { get { return DesignTableMgr.Instance.GetOthersStrData(411).stringName; } }

        /// <summary>
        /// Rows 459 to 464 cover the equipment use and sale texts, in order.
        /// </summary>
        public static string EquipmentUse { get { return DesignTableMgr.Instance.GetOthersStrData(459).stringName;} }
        public static string EquipmentSell{ get{ return DesignTableMgr.Instance.GetOthersStrData(460).stringName;}}
        public static string EquipmentInUse{ get{ return DesignTableMgr.Instance.GetOthersStrData(461).stringName;}}
        public static string EquipmentSellConfirm{ get{ return DesignTableMgr.Instance.GetOthersStrData(462).stringName;}}
        public static string SellEquipmentOverRare { get { return DesignTableMgr.Instance.GetOthersStrData(463).stringName; } }
        public static string SellEquipmentSuccess { get { return DesignTableMgr.Instance.GetOthersStrData(464).stringName; } }

        /// <summary>
        /// Rows 102 to 106 sit just below the 107 to 110 block above, but SalePrice (169) and
        /// Accomplished (412) are placed with them by screen rather than by id.
        /// </summary>
        public static string Title_Achievement{ get{ return DesignTableMgr.Instance.GetOthersStrData(102).stringName;}}
        public static string Title_CommonAchievement{ get{ return DesignTableMgr.Instance.GetOthersStrData(103).stringName;}}
        public static string Title_SpecialAchievement{ get{ return DesignTableMgr.Instance.GetOthersStrData(104).stringName;}}
        public static string Unaccomplished { get { return DesignTableMgr.Instance.GetOthersStrData(105).stringName; } }
        public static string AchievementAmount { get { return DesignTableMgr.Instance.GetOthersStrData(106).stringName; } }
        public static string SalePrice { get { return DesignTableMgr.Instance.GetOthersStrData(169).stringName; } }
        public static string Accomplished { get { return DesignTableMgr.Instance.GetOthersStrData(412).stringName; } }

        /// <summary>
        /// Rows 331 and 332 are adjacent; 333 is ActivityZone, further down the file.
        /// </summary>
        public static string GetCardByBean { get { return DesignTableMgr.Instance.GetOthersStrData(331).stringName; } }
        public static string GetCardByGem { get { return DesignTableMgr.Instance.GetOthersStrData(332).stringName; } }

        /// <summary>
        /// Rows 339, 340 and 344 are the draw labels. Rows 341 and 343, between them, are
        /// GetCardAboveRareThree and NoEnoughCardSpace.
        /// </summary>
        public static string BuyAP { get { return DesignTableMgr.Instance.GetOthersStrData(334).stringName; } }
        public static string DrawOne { get { return DesignTableMgr.Instance.GetOthersStrData(339).stringName; } }
        public static string DrawTen { get { return DesignTableMgr.Instance.GetOthersStrData(340).stringName; } }
        public static string DrawTenPlus { get { return DesignTableMgr.Instance.GetOthersStrData(344).stringName; } }

        public static string GetCardAboveRareThree { get { return DesignTableMgr.Instance.GetOthersStrData(341).stringName; } }

        /// <summary>
        /// Row 328 sits next to row 329, which DoNotCostApBeforeLV reads further down.
        /// </summary>
        public static string ReachAddEnergyBeanQuotaLimit { get { return DesignTableMgr.Instance.GetOthersStrData(328).stringName; } }

        public static string CancelBuyAp_FullAp { get { return DesignTableMgr.Instance.GetOthersStrData(351).stringName; } }

        public static string GoDeposit { get { return DesignTableMgr.Instance.GetOthersStrData(345).stringName; } }

        public static string GetCardInTimeInstruction { get { return DesignTableMgr.Instance.GetOthersStrData(354).stringName; } }
        public static string GetCard { get { return DesignTableMgr.Instance.GetOthersStrData(356).stringName; } }
        public static string NoEnoughCardSpace { get { return DesignTableMgr.Instance.GetOthersStrData(343).stringName; } }

        /// <summary>
        /// The quota-limit texts use 373, 374 and 376 to 379, in bean-then-gem pairs for each
        /// resource. Row 375, between them, backs defaultStr0375 later in the file.
        /// </summary>
        public static string ReachAddQuotaCardLimitByBean { get { return DesignTableMgr.Instance.GetOthersStrData(373).stringName; } }
        public static string ReachAddQuotaCardLimitByGem { get { return DesignTableMgr.Instance.GetOthersStrData(374).stringName; } }

        public static string ReachAddQuotaFriendLimitByBean { get { return DesignTableMgr.Instance.GetOthersStrData(376).stringName; } }
        public static string ReachAddQuotaFriendLimitByGem { get { return DesignTableMgr.Instance.GetOthersStrData(377).stringName; } }

        public static string ReachAddQuotaBagLimitByBean { get { return DesignTableMgr.Instance.GetOthersStrData(378).stringName; } }
        public static string ReachAddQuotaBagLimitByGem { get { return DesignTableMgr.Instance.GetOthersStrData(379).stringName; } }

        public static string DepositSuccessForMyCard { get { return DesignTableMgr.Instance.GetOthersStrData(398).stringName; } }

        /// <summary>
        /// Rows 414, 416 and 418 alternate with FriendsInvitation (415), FriendsNeed (417) and
        /// TitleSelectBattleFriend (419) near the end of the class.
        /// </summary>
        public static string DepositSuccess { get { return DesignTableMgr.Instance.GetOthersStrData(414).stringName; } }
        public static string HasMovedToMail { get { return DesignTableMgr.Instance.GetOthersStrData(416).stringName; } }

        public static string GetReward { get { return DesignTableMgr.Instance.GetOthersStrData(418).stringName; } }
        public static string CongratulationsOnVipLevel { get { return DesignTableMgr.Instance.GetOthersStrData(157).stringName; } }

        public static string DoubleCheckQuitBonusCard { get { return DesignTableMgr.Instance.GetOthersStrData(386).stringName; } }


        /// <summary>
        /// Rows 348 to 350 are the card, equipment and friend extension texts in that order. Row
        /// 351, CancelBuyAp_FullAp, comes right after them.
        /// </summary>
        public static string ExtendCardlimit { get { return DesignTableMgr.Instance.GetOthersStrData(348).stringName; } }
        public static string ExtendEquipmentlimit{ get{ return DesignTableMgr.Instance.GetOthersStrData(349).stringName;}}
        public static string ExtendFriendlimit { get { return DesignTableMgr.Instance.GetOthersStrData(350).stringName; } }

        public static string NowAmount { get { return DesignTableMgr.Instance.GetOthersStrData(346).stringName; } }

        public static string BuyCardAgain { get { return DesignTableMgr.Instance.GetOthersStrData(498).stringName; } }

        public static string AtLeastOneTeamMember { get { return DesignTableMgr.Instance.GetOthersStrData(150).stringName; } }

        /// <summary>
        /// Bind success reads row 321, but bind failure reads row 267, next to the two bind prompts
        /// at 265 and 266.
        /// </summary>
        public static string BindPlatformSuccess { get { return DesignTableMgr.Instance.GetOthersStrData(321).stringName; } }
        public static string BindPlatformFailed{ get{ return DesignTableMgr.Instance.GetOthersStrData(267).stringName;}}

        public static string loginFailed{ get{ return DesignTableMgr.Instance.GetOthersStrData(316).stringName;}}

        public static string BindbyFB{ get{ return DesignTableMgr.Instance.GetOthersStrData(265).stringName;}}
        public static string BindbyUJ{ get{ return DesignTableMgr.Instance.GetOthersStrData(266).stringName;}}


        /// <summary>
        /// The settlement block uses rows 111 to 122 in order. The multi-line property form here
        /// does the same lookup as the one-line getters.
        /// </summary>
        public static string SettlementInfo
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(111).stringName; }
        }

        public static string DeadCardCount
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(112).stringName; }
        }

        public static string Get
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(113).stringName; }
        }

        public static string Evaluation
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(114).stringName; }
        }

        public static string PersonalInfo
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(115).stringName; }
        }

        public static string Health
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(116).stringName; }
        }

        public static string CardLimit2
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(117).stringName; }
        }

        public static string FriendLimit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(118).stringName; }
        }

        public static string GetCharacter
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(119).stringName; }
        }

        public static string FriendSettlement
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(120).stringName; }
        }

        public static string Decide
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(121).stringName; }
        }

        public static string Resurrection
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(122).stringName; }
        }

        /// <summary>
        /// Event and ranking settlement texts continue at rows 475 to 487, a separate id range from
        /// the 111 to 122 block above.
        /// </summary>
        public static string EventPoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(475).stringName; }
        }// 結算畫面的活動點數
        public static string GetBonus
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(476).stringName; }
        }
        public static string GetPoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(477).stringName; }
        }// 結算畫面的獲得點數
        public static string TotalPoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(478).stringName; }
        }// 結算畫面的獲得點數
        public static string DoNotAddPointIfEventisFinish
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(479).stringName; }
        }// 已過獎勵領取期限
        public static string Ranking
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(480).stringName; }
        }// 排名
        public static string NoRankingData
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(481).stringName; }
        }// 無排行資料
        public static string YourPoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(482).stringName; }
        }// 你的得分
        public static string AddBonusPercent
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(483).stringName; }
        }
        public static string ExtraBonusInTenMinutes
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(484).stringName; }
        }
        public static string RankingActive
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(485).stringName; }
        }// 獲得獎勵活動
        public static string ChangeToPoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(486).stringName; }
        }// 轉換成活動點數
        public static string BonusPercent
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(487).stringName; }
        }// 百分之 獎勵

        /// <summary>
        /// TodayLimitCount reads row 123, a different row from TodayLimitTimes at 77.
        /// AccountBlocked, at 124, follows it.
        /// </summary>
        public static string TodayLimitCount
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(123).stringName; }
        }

        public static string AccountBlocked
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(124).stringName; }
        }

        public static string Session_Illegal { get { return DesignTableMgr.Instance.GetOthersStrData(520).stringName; }}

        /// <summary>
        /// When CheckStrOtherTableExist is false, these three return their built-in text and never
        /// call GetOthersStrData, so they can be shown before the table is ready. Once the table
        /// exists, rows 125, 126 and 127 replace them. The check runs on every read.
        /// </summary>
        public static string defaultStr00125 { get { string result = "連線失敗\n繼續嘗試連線或回到首頁？"; if (DesignTableMgr.Instance.CheckStrOtherTableExist()) { result = DesignTableMgr.Instance.GetOthersStrData(125).stringName; } return result; } }
        public static string defaultStr00126 { get { string result = "繼續連線"; if (DesignTableMgr.Instance.CheckStrOtherTableExist()) { result = DesignTableMgr.Instance.GetOthersStrData(126).stringName; } return result; } }
        public static string defaultStr00127 { get { string result = "返回首頁"; if (DesignTableMgr.Instance.CheckStrOtherTableExist()) { result = DesignTableMgr.Instance.GetOthersStrData(127).stringName; } return result; } }

        public static string EquipmentLimit { get { return DesignTableMgr.Instance.GetOthersStrData(421).stringName; } }

        public static string BattleLevelUp { get { return DesignTableMgr.Instance.GetOthersStrData(494).stringName; } }

        public static string DoNotCostApBeforeLV { get { return DesignTableMgr.Instance.GetOthersStrData(329).stringName; } }

        public static string BeanPoint { get { return DesignTableMgr.Instance.GetOthersStrData(507).stringName; } }

        public static string Round { get { return DesignTableMgr.Instance.GetOthersStrData(175).stringName; } }
        public static string ActivityTimeOut { get { return DesignTableMgr.Instance.GetOthersStrData(422).stringName; } }

        /// <summary>
        /// Returns a fixed literal ending in a space after the colon, so a code can be appended
        /// straight after it; adding 404 gives Error Code : 404.
        /// </summary>
        public static string ErrorCode { get { return "Error Code : "; } }
        public static string UnderConstruction { get { return DesignTableMgr.Instance.GetOthersStrData(423).stringName; } }
        /// <summary>
        /// Also a fixed literal, so it reads the same whatever the table or language.
        /// </summary>
        public static string SystemNotice { get { return "DCat Adventure"; } }
        /// <summary>
        /// Every getter looks up its row again on each read, so text fetched after a design-table
        /// reload shows the new rows. Only values copied elsewhere, such as the CatSayData.Message
        /// fields, keep the old text.
        /// </summary>
        public static string ReLoadDesignMsg { get { return DesignTableMgr.Instance.GetOthersStrData(425).stringName; } }
        /// <summary>
        /// Rows 389 to 393 share the card-not-allowed theme, but 392 is TitleSelectTeamMember
        /// further down.
        /// </summary>
        public static string CardNotUpgrade { get { return DesignTableMgr.Instance.GetOthersStrData(389).stringName; } }
        public static string CardNotEvoluction { get { return DesignTableMgr.Instance.GetOthersStrData(390).stringName; } }
        public static string CardNotSkillLearn { get { return DesignTableMgr.Instance.GetOthersStrData(391).stringName; } }
        public static string CardNotSkillEvoluction { get { return DesignTableMgr.Instance.GetOthersStrData(393).stringName; } }

        /// <summary>
        /// Yes and Not read the adjacent rows 427 and 428.
        /// </summary>
        public static string Yes { get { return DesignTableMgr.Instance.GetOthersStrData(427).stringName; } }
        public static string Not { get { return DesignTableMgr.Instance.GetOthersStrData(428).stringName; } }

        /// <summary>
        /// Rows 387 and 388 sit just below the card-not-allowed rows that start at 389.
        /// </summary>
        public static string CardRarityFull{ get{ return DesignTableMgr.Instance.GetOthersStrData(387).stringName;}}
        public static string CardSkillLevelFull{ get{ return DesignTableMgr.Instance.GetOthersStrData(388).stringName;}}
        /// <summary>
        /// Reset2 reads row 299 and Reset reads row 309, so the two are separate texts despite
        /// their shared name.
        /// </summary>
        public static string Reset2 { get { return DesignTableMgr.Instance.GetOthersStrData(299).stringName; } }
        public static string Guild { get { return DesignTableMgr.Instance.GetOthersStrData(430).stringName; } }

        /// <summary>
        /// The activity texts use rows 200, 201, 203 and 204. Row 202 is DeleteFriendSuccess, and
        /// 197 and 199 surround SellCardSuccess at 198 further down.
        /// </summary>
        public static string ActiveTime { get { return DesignTableMgr.Instance.GetOthersStrData(200).stringName; } }
        public static string GoToActive { get { return DesignTableMgr.Instance.GetOthersStrData(201).stringName; } }
        public static string ActiveReward { get { return DesignTableMgr.Instance.GetOthersStrData(203).stringName; } }
        public static string ActiveContent { get { return DesignTableMgr.Instance.GetOthersStrData(204).stringName; } }
        public static string SoldTotalOfAmount { get { return DesignTableMgr.Instance.GetOthersStrData(197).stringName; } }
        public static string CanGetGoldOfAmount { get { return DesignTableMgr.Instance.GetOthersStrData(199).stringName; } }
        public static string AskCheckRareToSell { get { return DesignTableMgr.Instance.GetOthersStrData(383).stringName; } }
        public static string SellSuccess { get { return DesignTableMgr.Instance.GetOthersStrData(384).stringName; } }
        /// <summary>
        /// The login texts read rows 281, 284, 288 and 289.
        /// </summary>
        public static string WelcomeBack { get { return DesignTableMgr.Instance.GetOthersStrData(281).stringName; } }
        public static string LoginByPlatform{ get{ return DesignTableMgr.Instance.GetOthersStrData(284).stringName;}}
        public static string QuickLogin { get { return DesignTableMgr.Instance.GetOthersStrData(288).stringName; } }
        public static string PlatformLogin { get { return DesignTableMgr.Instance.GetOthersStrData(289).stringName; } }


        public static string WelcomeToDcatWorld { get { return DesignTableMgr.Instance.GetOthersStrData(502).stringName; } }

        /// <summary>
        /// Rows 431 to 434 are consecutive. The next row, 435, is read by defaultStr0192 at the end
        /// of the class.
        /// </summary>
        public static string YourUID { get { return DesignTableMgr.Instance.GetOthersStrData(431).stringName; } }
        public static string InputInvitationFriendUID { get { return DesignTableMgr.Instance.GetOthersStrData(432).stringName; } }
        public static string Find { get { return DesignTableMgr.Instance.GetOthersStrData(433).stringName; } }
        public static string ToAttack { get { return DesignTableMgr.Instance.GetOthersStrData(434).stringName; } }
        public static string SubZoneApCost{ get{ return DesignTableMgr.Instance.GetOthersStrData(206).stringName;}}

        /// <summary>
        /// From Cards on, rows 1 to 101 are read nearly in id order, one per line, so neighbouring
        /// properties usually differ by one. LessOneMinute (213) and the three properties sharing
        /// 73 break that run.
        /// </summary>
        public static string Cards{ get{ return DesignTableMgr.Instance.GetOthersStrData(1).stringName;}}
        public static string Filter{ get{ return DesignTableMgr.Instance.GetOthersStrData(2).stringName;}}
        public static string PageAmount{ get{ return DesignTableMgr.Instance.GetOthersStrData(3).stringName;}}
        public static string CardAmount{ get{ return DesignTableMgr.Instance.GetOthersStrData(4).stringName;}}
        /// <summary>
        /// LV reads row 5, a different row from Level at 33.
        /// </summary>
        public static string LV{ get{ return DesignTableMgr.Instance.GetOthersStrData(5).stringName;}}
        public static string CardInfo{ get{ return DesignTableMgr.Instance.GetOthersStrData(6).stringName;}}
        public static string Lock{ get{ return DesignTableMgr.Instance.GetOthersStrData(7).stringName;}}
        public static string Unlock{ get{ return DesignTableMgr.Instance.GetOthersStrData(8).stringName;}}
        public static string CanLearnSkill{ get{ return DesignTableMgr.Instance.GetOthersStrData(9).stringName;}}
        public static string CardLevelUp{ get{ return DesignTableMgr.Instance.GetOthersStrData(10).stringName;}}
        public static string CardEvolution{ get{ return DesignTableMgr.Instance.GetOthersStrData(11).stringName;}}
        public static string CardDestroy{ get{ return DesignTableMgr.Instance.GetOthersStrData(12).stringName;}}
        public static string SkillLearn{ get{ return DesignTableMgr.Instance.GetOthersStrData(13).stringName;}}
        public static string NormalSkill{ get{ return DesignTableMgr.Instance.GetOthersStrData(14).stringName;}}
        public static string SuperSkill{ get{ return DesignTableMgr.Instance.GetOthersStrData(15).stringName;}}
        public static string Team{ get{ return DesignTableMgr.Instance.GetOthersStrData(16).stringName;}}
        public static string Adventure{ get{ return DesignTableMgr.Instance.GetOthersStrData(17).stringName;}}
        public static string Sell{ get{ return DesignTableMgr.Instance.GetOthersStrData(18).stringName;}}
        public static string Shop{ get{ return DesignTableMgr.Instance.GetOthersStrData(19).stringName;}}
        public static string Mail{ get{ return DesignTableMgr.Instance.GetOthersStrData(20).stringName;}}
        public static string Friends{ get{ return DesignTableMgr.Instance.GetOthersStrData(21).stringName;}}
        /// <summary>
        /// Inside DefString, the simple name System now means this property, so code placed in this
        /// class must write global::System to reach the namespace.
        /// </summary>
        public static string System{ get{ return DesignTableMgr.Instance.GetOthersStrData(22).stringName;}}
        /// <summary>
        /// Cancel (23), Confirm (42), Decide (121) and Yes (427) are four distinct rows, so
        /// changing one button text leaves the others alone.
        /// </summary>
        public static string Cancel{ get{ return DesignTableMgr.Instance.GetOthersStrData(23).stringName;}}
        public static string Bag{ get{ return DesignTableMgr.Instance.GetOthersStrData(24).stringName;}}
        public static string InUse{ get{ return DesignTableMgr.Instance.GetOthersStrData(25).stringName;}}
        public static string ReadyFight{ get{ return DesignTableMgr.Instance.GetOthersStrData(26).stringName;}}
        public static string DragInstruction{ get{ return DesignTableMgr.Instance.GetOthersStrData(27).stringName;}}
        public static string HelpFriends{ get{ return DesignTableMgr.Instance.GetOthersStrData(28).stringName;}}
        public static string MainLine{ get{ return DesignTableMgr.Instance.GetOthersStrData(29).stringName;}}
        public static string Daily{ get{ return DesignTableMgr.Instance.GetOthersStrData(30).stringName;}}
        public static string Activity{ get{ return DesignTableMgr.Instance.GetOthersStrData(31).stringName;}}
        public static string Point{ get{ return DesignTableMgr.Instance.GetOthersStrData(32).stringName;}}
        public static string Level{ get{ return DesignTableMgr.Instance.GetOthersStrData(33).stringName;}}
        public static string Open{ get{ return DesignTableMgr.Instance.GetOthersStrData(34).stringName;}}
        public static string Completeness{ get{ return DesignTableMgr.Instance.GetOthersStrData(35).stringName;}}
        public static string TodayCount{ get{ return DesignTableMgr.Instance.GetOthersStrData(36).stringName;}}
        public static string Elite{ get{ return DesignTableMgr.Instance.GetOthersStrData(37).stringName;}}
        public static string BackPreviousStep{ get{ return DesignTableMgr.Instance.GetOthersStrData(38).stringName;}}
        public static string SuggestLevel{ get{ return DesignTableMgr.Instance.GetOthersStrData(39).stringName;}}
        public static string Close{ get{ return DesignTableMgr.Instance.GetOthersStrData(40).stringName;}}
        public static string NowLoading{ get{ return DesignTableMgr.Instance.GetOthersStrData(41).stringName;}}
        public static string Confirm{ get{ return DesignTableMgr.Instance.GetOthersStrData(42).stringName;}}
        public static string NoMoney{ get{ return DesignTableMgr.Instance.GetOthersStrData(43).stringName;}}
        public static string DontUseFriend{ get{ return DesignTableMgr.Instance.GetOthersStrData(44).stringName;}}
        public static string Error{ get{ return DesignTableMgr.Instance.GetOthersStrData(45).stringName;}}
        public static string DetailInfo{ get{ return DesignTableMgr.Instance.GetOthersStrData(46).stringName;}}
        /// <summary>
        /// A defaultStr property is named after the row it reads, padded to four digits, so
        /// defaultStr0047 reads 47. defaultStr00125 to defaultStr00127 use five digits, and
        /// defaultStr0192 does not follow the rule.
        /// </summary>
        public static string defaultStr0047{ get{ return DesignTableMgr.Instance.GetOthersStrData(47).stringName;}}
        public static string defaultStr0048{ get{ return DesignTableMgr.Instance.GetOthersStrData(48).stringName;}}
        public static string AddLimit{ get{ return DesignTableMgr.Instance.GetOthersStrData(49).stringName;}}
        public static string PlayerID{ get{ return DesignTableMgr.Instance.GetOthersStrData(50).stringName;}}
        public static string defaultStr0051{ get{ return DesignTableMgr.Instance.GetOthersStrData(51).stringName;}}
        public static string Gem{ get{ return DesignTableMgr.Instance.GetOthersStrData(52).stringName;}}
        public static string Bean{ get{ return DesignTableMgr.Instance.GetOthersStrData(53).stringName;}}
        public static string defaultStr0054{ get{ return DesignTableMgr.Instance.GetOthersStrData(54).stringName;}}
        public static string defaultStr0055{ get{ return DesignTableMgr.Instance.GetOthersStrData(55).stringName;}}
        public static string UnSelect{ get{ return DesignTableMgr.Instance.GetOthersStrData(56).stringName;}}
        public static string Select{ get{ return DesignTableMgr.Instance.GetOthersStrData(57).stringName;}}
        public static string Gold{ get{ return DesignTableMgr.Instance.GetOthersStrData(58).stringName;}}
        public static string Use{ get{ return DesignTableMgr.Instance.GetOthersStrData(59).stringName;}}
        /// <summary>
        /// AP reads row 60. The other AP texts, APFull (72), CostAP (101) and APAlreadyFull (406),
        /// are separate rows.
        /// </summary>
        public static string AP{ get{ return DesignTableMgr.Instance.GetOthersStrData(60).stringName;}}
        public static string XP{ get{ return DesignTableMgr.Instance.GetOthersStrData(61).stringName;}}
        public static string defaultStr0062{ get{ return DesignTableMgr.Instance.GetOthersStrData(62).stringName;}}
        public static string FindFriendError{ get{ return DesignTableMgr.Instance.GetOthersStrData(63).stringName;}}
        public static string WriteMail{ get{ return DesignTableMgr.Instance.GetOthersStrData(64).stringName;}}
        public static string Delete{ get{ return DesignTableMgr.Instance.GetOthersStrData(65).stringName;}}
        public static string Question{ get{ return DesignTableMgr.Instance.GetOthersStrData(66).stringName;}}
        public static string AddFriend{ get{ return DesignTableMgr.Instance.GetOthersStrData(67).stringName;}}
        public static string Day{ get{ return DesignTableMgr.Instance.GetOthersStrData(68).stringName;}}
        public static string Hour{ get{ return DesignTableMgr.Instance.GetOthersStrData(69).stringName;}}
        public static string Minute{ get{ return DesignTableMgr.Instance.GetOthersStrData(70).stringName;}}
        /// <summary>
        /// LessOneMinute sits with Day, Hour and Minute but reads row 213, between LeftTime (212)
        /// and CatSay_NoMail (215).
        /// </summary>
        public static string LessOneMinute{ get{ return DesignTableMgr.Instance.GetOthersStrData(213).stringName;}}
        public static string GetItem{ get{ return DesignTableMgr.Instance.GetOthersStrData(71).stringName;}}
        public static string APFull{ get{ return DesignTableMgr.Instance.GetOthersStrData(72).stringName;}}
        /// <summary>
        /// Rows 74 and 75 are skipped here. AddCardLimitSuccess, AddFriendLimitSuccess and
        /// AddEquipmentLimitSuccess all read row 73, so the three show the same text, and editing
        /// row 73 changes all of them.
        /// </summary>
        public static string AddCardLimitSuccess{ get{ return DesignTableMgr.Instance.GetOthersStrData(73).stringName;}}
        public static string AddFriendLimitSuccess{ get{ return DesignTableMgr.Instance.GetOthersStrData(73).stringName;}}
        public static string AddEquipmentLimitSuccess { get { return DesignTableMgr.Instance.GetOthersStrData(73).stringName; } }
        public static string ViewCardDetail{ get{ return DesignTableMgr.Instance.GetOthersStrData(76).stringName;}}
        public static string TodayLimitTimes{ get{ return DesignTableMgr.Instance.GetOthersStrData(77).stringName;}}
        public static string ItemList{ get{ return DesignTableMgr.Instance.GetOthersStrData(78).stringName;}}
        public static string Equipment{ get{ return DesignTableMgr.Instance.GetOthersStrData(79).stringName;}}
        public static string Item{ get{ return DesignTableMgr.Instance.GetOthersStrData(80).stringName;}}
        public static string SkillLevelUp{ get{ return DesignTableMgr.Instance.GetOthersStrData(81).stringName;}}
        public static string Hint{ get{ return DesignTableMgr.Instance.GetOthersStrData(82).stringName;}}
        public static string SellCard{ get{ return DesignTableMgr.Instance.GetOthersStrData(83).stringName;}}
        public static string ChangeMutiSelect{ get{ return DesignTableMgr.Instance.GetOthersStrData(84).stringName;}}
        public static string ChangeSingleSelect{ get{ return DesignTableMgr.Instance.GetOthersStrData(85).stringName;}}
        public static string Selected{ get{ return DesignTableMgr.Instance.GetOthersStrData(86).stringName;}}
        public static string BattleFriend{ get{ return DesignTableMgr.Instance.GetOthersStrData(87).stringName;}}
        public static string Invite{ get{ return DesignTableMgr.Instance.GetOthersStrData(88).stringName;}}
        public static string FindFriend{ get{ return DesignTableMgr.Instance.GetOthersStrData(89).stringName;}}
        public static string NoEnoughAP{ get{ return DesignTableMgr.Instance.GetOthersStrData(90).stringName;}}
        public static string LevelNotEnough{ get{ return DesignTableMgr.Instance.GetOthersStrData(91).stringName;}}
        public static string Other{ get{ return DesignTableMgr.Instance.GetOthersStrData(92).stringName;}}
        public static string MainPage{ get{ return DesignTableMgr.Instance.GetOthersStrData(93).stringName;}}
        public static string Price{ get{ return DesignTableMgr.Instance.GetOthersStrData(94).stringName;}}
        public static string defaultStr0095{ get{ return DesignTableMgr.Instance.GetOthersStrData(95).stringName;}}
        public static string LastLogin{ get{ return DesignTableMgr.Instance.GetOthersStrData(96).stringName;}}
        public static string LastLogin1Min{ get{ return DesignTableMgr.Instance.GetOthersStrData(97).stringName;}}
        public static string Clossness{ get{ return DesignTableMgr.Instance.GetOthersStrData(98).stringName;}}
        public static string Left{ get{ return DesignTableMgr.Instance.GetOthersStrData(99).stringName;}}
        public static string buyGem{ get{ return DesignTableMgr.Instance.GetOthersStrData(100).stringName;}}
        public static string CostAP{ get{ return DesignTableMgr.Instance.GetOthersStrData(101).stringName;}}

        public static string defaultStr0135{ get{ return DesignTableMgr.Instance.GetOthersStrData(135).stringName;}}
        public static string defaultStr0137{ get{ return DesignTableMgr.Instance.GetOthersStrData(137).stringName;}}


        /// <summary>
        /// Rows 143 to 149 run in order: four default battle friends, then three team names. Row
        /// 150, AtLeastOneTeamMember, is read near the top of the class.
        /// </summary>
        public static string DefaultBattleFriend1{ get{ return DesignTableMgr.Instance.GetOthersStrData(143).stringName;}}
        public static string DefaultBattleFriend2{ get{ return DesignTableMgr.Instance.GetOthersStrData(144).stringName;}}
        public static string DefaultBattleFriend3{ get{ return DesignTableMgr.Instance.GetOthersStrData(145).stringName;}}
        public static string DefaultBattleFriend4{ get{ return DesignTableMgr.Instance.GetOthersStrData(146).stringName;}}

        public static string TeamNo1 { get { return DesignTableMgr.Instance.GetOthersStrData(147).stringName; } }
        public static string TeamNo2 { get { return DesignTableMgr.Instance.GetOthersStrData(148).stringName; } }
        public static string TeamNo3 { get { return DesignTableMgr.Instance.GetOthersStrData(149).stringName; } }

        /// <summary>
        /// Rows 151 to 154 give two name-and-description pairs, zone first and then scene.
        /// </summary>
        public static string ZoneName { get { return DesignTableMgr.Instance.GetOthersStrData(151).stringName; } }
        public static string ZoneDescription { get { return DesignTableMgr.Instance.GetOthersStrData(152).stringName; } }

        public static string SceneName { get { return DesignTableMgr.Instance.GetOthersStrData(153).stringName; } }
        public static string SceneDescription { get { return DesignTableMgr.Instance.GetOthersStrData(154).stringName; } }

        public static string Msg_ReachLevelLimit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(162).stringName; }
        }

        /// <summary>
        /// CatSayData.Message.NO_ITEM copies this value once, when Message is first used. Later
        /// changes to row 163 do not reach that field.
        /// </summary>
        public static string CatSay_NoItem
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(163).stringName; }
        }


        public static string GoldNotEnough
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(165).stringName; }
        }

        public static string NoThisCard
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(166).stringName; }
        }

        public static string ItemUnit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(168).stringName; }
        }

        /// <summary>
        /// CatSayData.Message.NO_FRIEND copies this value once, so changes to row 182 after that
        /// are not seen through the copy.
        /// </summary>
        public static string CatSay_NoFriend
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(182).stringName; }
        }

        /// <summary>
        /// CatSayData.Message.NO_INVITATION takes a one-time copy of row 183.
        /// </summary>
        public static string CatSay_NoInvitation
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(183).stringName; }
        }

        /// <summary>
        /// UID reads row 184, a different row from YourUID at 431.
        /// </summary>
        public static string UID
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(184).stringName; }
        }

        /// <summary>
        /// Rows 185 to 188 give specific reasons a card cannot be picked, and row 189 is the plain
        /// CantSelect text.
        /// </summary>
        public static string CantSelectBecauseMainCard
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(185).stringName; }
        }

        public static string CantSelectBecauseLock
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(186).stringName; }
        }

        public static string CantSelectBecauseInUse
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(187).stringName; }
        }

        public static string CantSelectBecauseSkillLimitOverflow
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(188).stringName; }
        }


        public static string CantSelect
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(189).stringName; }
        }

        /// <summary>
        /// Row 198 lies between SoldTotalOfAmount (197) and CanGetGoldOfAmount (199), which are
        /// read near the top of the class.
        /// </summary>
        public static string SellCardSuccess
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(198).stringName; }
        }

        public static string DeleteFriendSuccess
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(202).stringName; }
        }

        public static string BeFriend
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(205).stringName; }
        }

        public static string SendInvitation
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(207).stringName; }
        }

        public static string ReachFriendLimit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(209).stringName; }
        }

        public static string LeftTime
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(212).stringName; }
        }

        /// <summary>
        /// CatSayData.Message.NO_MAIL copies row 215 once, when Message is first used.
        /// </summary>
        public static string CatSay_NoMail
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(215).stringName; }
        }

        public static string NoData
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(221).stringName; }
        }

        public static string defaultStr0225
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(225).stringName; }
        }

        public static string defaultStr0226
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(226).stringName; }
        }

        public static string DeleteFriend
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(227).stringName; }
        }

        public static string DeleteInvitation
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(231).stringName; }
        }

        public static string SelectBattleFriend
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(234).stringName; }
        }

        public static string TodayGetBeanQuota
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(235).stringName; }
        }

        public static string YouGot
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(242).stringName; }
        }

        public static string OpenBrowser
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(257).stringName; }
        }

        public static string BagOverflow
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(273).stringName; }
        }

        /// <summary>
        /// Msg_APNotEnough reads row 276, a different row from NoEnoughAP at 90.
        /// </summary>
        public static string Msg_APNotEnough
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(276).stringName; }
        }

        public static string Buy
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(278).stringName; }
        }

        public static string ReachEnterZoneLimit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(279).stringName; }
        }

        public static string Star
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(298).stringName; }
        }

        public static string Giveup
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(300).stringName; }
        }

        /// <summary>
        /// Rows 301 to 307 are the filter and sort labels in order: skill filter, special filter,
        /// sort, then time, life, attack and rarity.
        /// </summary>
        public static string SkillFilterText
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(301).stringName; }
        }

        public static string SpecialFilterText
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(302).stringName; }
        }

        public static string SortText
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(303).stringName; }
        }

        /// <summary>
        /// Inside DefString, the simple name Time means this property rather than UnityEngine.Time,
        /// so code placed in this class must qualify the engine type.
        /// </summary>
        public static string Time
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(304).stringName; }
        }

        public static string LifePoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(305).stringName; }
        }

        public static string AttackPoint
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(306).stringName; }
        }

        public static string Rare
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(307).stringName; }
        }

        /// <summary>
        /// CardID reads row 312 but is placed before rows 308 to 311, so file order does not follow
        /// ids here.
        /// </summary>
        public static string CardID
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(312).stringName; }
        }

      
         public static string UseMoneyFail
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(308).stringName; }
        }

        public static string Reset
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(309).stringName; }
        }

        public static string defaultStr0310
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(310).stringName; }
        }

        public static string NoFilterResault
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(311).stringName; }
        }

        /// <summary>
        /// CardLimit reads row 313, a different row from CardLimit2 at 117 in the settlement block.
        /// </summary>
        public static string CardLimit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(313).stringName; }
        }

        public static string AddQuotaTimes
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(314).stringName; }
        }

        /// <summary>
        /// Rows 315 and 317 are the equipment and friend space texts. Row 316, between them, is
        /// loginFailed near the top of the class.
        /// </summary>
        public static string EquipmentSpace
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(315).stringName; }
        }

        public static string FriendSpace
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(317).stringName; }
        }

        public static string defaultStr0318
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(318).stringName; }
        }

        public static string defaultStr0319
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(319).stringName; }
        }

        public static string defaultStr0320
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(320).stringName; }
        }

      
         /// <summary>
         /// NoEnoughBean (322) and NoEnoughGem (323) are separate rows from NoMoney (43) and
         /// GoldNotEnough (165).
         /// </summary>
         public static string NoEnoughBean
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(322).stringName; }
        }

        public static string NoEnoughGem
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(323).stringName; }
        }

        public static string ReachAddQuotaLimit
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(324).stringName; }
        }

        public static string NoEnoughTicket
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(326).stringName; }
        }

        public static string ActivityZone
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(333).stringName; }
        }

        public static string OpenLeft
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(335).stringName; }
        }

        public static string SelectSkill
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(359).stringName; }
        }

        public static string SuccessRate
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(360).stringName; }
        }

        /// <summary>
        /// Rows 362 to 364 are three card-selection titles. The other title rows are
        /// TitleSelectTeamMember (392) and TitleSelectBattleFriend (419).
        /// </summary>
        public static string TitleSelectHelpCard 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(362).stringName; }
        }

        public static string TitleSelectMainCard 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(363).stringName; }
        }

        public static string TitleSelectMaterialCard
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(364).stringName; }
        }

        public static string defaultStr0367
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(367).stringName; }
        }

        /// <summary>
        /// CatSayData.Message.NO_DAILY_ACHIEVEMENT copies row 372 once, when Message is first used.
        /// </summary>
        public static string CatSay_NoAchievement 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(372).stringName; }
        }

        public static string defaultStr0375
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(375).stringName; }
        }

        /// <summary>
        /// UnSelectAll reads row 381 and SelectAll reads row 382, one apart.
        /// </summary>
        public static string UnSelectAll 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(381).stringName; }
        }

        public static string SelectAll 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(382).stringName; }
        }

        public static string CardNoSpecialSkill 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(385).stringName; }
        }

        public static string TitleSelectTeamMember
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(392).stringName; }
        }

        /// <summary>
        /// Rows 413, 415 and 417 interleave with DepositSuccess (414), HasMovedToMail (416) and
        /// GetReward (418) near the top of the class.
        /// </summary>
        public static string FriendList
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(413).stringName; }
        }

        public static string FriendsInvitation
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(415).stringName; }
        }

        public static string FriendsNeed
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(417).stringName; }
        }

        public static string TitleSelectBattleFriend 
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(419).stringName; }
        }

        public static string CountDown
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(420).stringName; }
        }

        public static string Second
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(424).stringName; }
        }

        public static string Before
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(426).stringName; }
        }



        /// <summary>
        /// Rows 440 to 454 are read without gaps, followed by 456 and 457.
        /// </summary>
        public static string defaultStr0440
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(440).stringName; }
        }

        public static string defaultStr0441
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(441).stringName; }
        }

        public static string defaultStr0442
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(442).stringName; }
        }

        public static string defaultStr0443
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(443).stringName; }
        }

        public static string defaultStr0444
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(444).stringName; }
        }

        public static string defaultStr0445
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(445).stringName; }
        }

        public static string defaultStr0446
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(446).stringName; }
        }

        public static string defaultStr0447
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(447).stringName; }
        }

        public static string defaultStr0448
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(448).stringName; }
        }

        public static string defaultStr0449
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(449).stringName; }
        }

        public static string defaultStr0450
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(450).stringName; }
        }

        public static string defaultStr0451
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(451).stringName; }
        }

        public static string defaultStr0452
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(452).stringName; }
        }

        public static string defaultStr0453
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(453).stringName; }
        }

        public static string defaultStr0454
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(454).stringName; }
        }

        public static string defaultStr0456
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(456).stringName; }
        }

        public static string defaultStr0457
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(457).stringName; }
        }

        public static string defaultStr0465
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(465).stringName; }
        }

        public static string defaultStr0467
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(467).stringName; }
        }

        public static string defaultStr0468
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(468).stringName; }
        }

        public static string defaultStr0469
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(469).stringName; }
        }

        public static string defaultStr0470
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(470).stringName; }
        }

        /// <summary>
        /// CatSayData.Message.NO_EQUIPMENT copies row 492 once, so a reload after that leaves the
        /// copy unchanged.
        /// </summary>
        public static string CatSay_NoEquipment
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(492).stringName; }
        }

        public static string DrawAnyOneLots
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(496).stringName; }
        }

        /// <summary>
        /// By id, row 490 sits between 470 and 492, but it is placed after 496 in the file.
        /// </summary>
        public static string defaultStr0490
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(490).stringName; }
        }

        public static string defaultStr0500
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(500).stringName; }
        }

        public static string defaultStr0501
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(501).stringName; }
        }

        public static string defaultStr0506
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(506).stringName; }
        }

        public static string defaultStr0524
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(524).stringName; }
        }

        public static string defaultStr0525
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(525).stringName; }
        }

        public static string CantFindInvitation
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(526).stringName; }
        }

        public static string defaultStr0528
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(528).stringName; }
        }

        public static string defaultStr0539
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(539).stringName; }
        }

        public static string defaultStr0540
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(540).stringName; }
        }

        public static string defaultStr0541
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(541).stringName; }
        }

        public static string defaultStr0542
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(542).stringName; }
        }

        public static string defaultStr0546
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(546).stringName; }
        }

        public static string defaultStr0547
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(547).stringName; }
        }

        public static string defaultStr0548
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(548).stringName; }
        }

        public static string defaultStr0551
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(551).stringName; }
        }

        public static string defaultStr0552
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(552).stringName; }
        }

        public static string defaultStr0556
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(556).stringName; }
        }

        public static string defaultStr0557
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(557).stringName; }
        }

        public static string defaultStr0558
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(558).stringName; }
        }

        public static string defaultStr0559
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(559).stringName; }
        }

        public static string defaultStr0560
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(560).stringName; }
        }

        public static string defaultStr0561
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(561).stringName; }
        }

        public static string defaultStr0571
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(571).stringName; }
        }

        public static string defaultStr0572
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(572).stringName; }
        }

        public static string defaultStr0573
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(573).stringName; }
        }

        public static string defaultStr0574
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(574).stringName; }
        }

        public static string defaultStr0575
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(575).stringName; }
        }

        public static string defaultStr0578
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(578).stringName; }
        }

        public static string defaultStr0586
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(586).stringName; }
        }

        public static string defaultStr0587
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(587).stringName; }
        }

        public static string defaultStr0602
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(602).stringName; }
        }

        public static string defaultStr0622
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(622).stringName; }
        }

        public static string defaultStr0623
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(623).stringName; }
        }

        public static string defaultStr0625
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(625).stringName; }
        }

        public static string defaultStr0632
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(632).stringName; }
        }

        /// <summary>
        /// CardOrEquipmentFull reads row 633, a different row from CardAndEquipmentFull at 110.
        /// </summary>
        public static string CardOrEquipmentFull
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(633).stringName; }
        }

        public static string defaultStr0634
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(634).stringName; }
        }

        public static string defaultStr0635
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(635).stringName; }
        }

        public static string defaultStr0637
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(637).stringName; }
        }

        public static string defaultStr0639
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(639).stringName; }
        }

        public static string defaultStr0640
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(640).stringName; }
        }

        public static string defaultStr0664
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(664).stringName; }
        }

        public static string defaultStr0665
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(665).stringName; }
        }

        public static string defaultStr0680
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(680).stringName; }
        }

        public static string defaultStr0682
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(682).stringName; }
        }

        public static string defaultStr0683
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(683).stringName; }
        }

        public static string defaultStr0684
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(684).stringName; }
        }

        public static string defaultStr0685
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(685).stringName; }
        }

        public static string defaultStr0686
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(686).stringName; }
        }

        public static string defaultStr0687
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(687).stringName; }
        }

        public static string defaultStr0688
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(688).stringName; }
        }

        public static string defaultStr0689
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(689).stringName; }
        }

        public static string defaultStr0691
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(691).stringName; }
        }

        public static string defaultStr0692
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(692).stringName; }
        }

        /// <summary>
        /// Reads row 435, the row right after ToAttack's 434. Unlike the other defaultStr
        /// properties, the digits in its name are not the row it reads.
        /// </summary>
        public static string defaultStr0192
        {
            get { return DesignTableMgr.Instance.GetOthersStrData(435).stringName; }
        }
    }
}
