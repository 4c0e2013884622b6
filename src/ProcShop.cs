/*
 * Runs the shop screen: it builds four windows (list, purchase popup, info popup and card-draw
 * performance) and reloads store, event, first-deposit and bonus-card data from PlayerData and the
 * design tables each time the screen opens fresh. Clicks on shop entries open a popup whose
 * buttons call a Buy* handler; the handler checks quotas and balances locally, records the pending
 * currency, store id and item id, and sends a network request. The reply arrives in
 * V_onNetReplySubjectNotify, which reads those same recorded fields to charge currency, store
 * bonus cards under the current store id, or start the draw performance. Bonus cards are kept per
 * store id in paired card and expiry dictionaries, counted down by a registered invoke while the
 * main list is shown, and written back to PlayerData on Hide. First-deposit notices are shown as
 * chains of message boxes, each box's callback opening the next.
 */
using UnityEngine;
using System.Collections;
using EldaTor;
using System.Collections.Generic;
using System;

public class ProcShop : ProcBase
{
    #region

    #region CB

    /// <summary>
    /// Parameterless continuation held in _callBackFuncCheckBonus; it runs once the bonus-card
    /// check finds nothing, or after the bonus-card info popup is dismissed.
    /// </summary>
    public delegate void CB_CheckBonusCard();
    /// <summary>
    /// Popup button handler; V_OnNguiEvent passes BTN1..BTN6 according to the clicked button's
    /// position in the popup's btnInUse list, and the default 0 is what a parameterless call
    /// receives.
    /// </summary>
    public delegate void CB_messageBoxBtn(DefConst.MsgBoxBtnID clickBtnID = 0);

    #endregion

    #region WindowOpenType

    /// <summary>
    ///		商店開啟走向畫面
    /// </summary>
    public enum WindowOpenType
    {
        /// <summary>
        /// Drives Show/Hide (whether the performance window is shown too), InvokeController (bonus
        /// countdown only on the main list), OnSelectLeftBtn and the Switch* methods, which pick
        /// leavePerformance over transformSceneOut when leaving the performance.
        /// </summary>
        SHOP_FUNCTION_WINDOW = 0,       //商店主畫面
        SHOP_BUY_RUBY_WINDOW = 1,       //購買寶石畫面
        SHOP_GETCARD_PERFORMANCE = 2,   //抽卡演出
    }

    #endregion 

    #region FunctionType

    /// <summary>
    /// Values are the shop entry ids: OnSelectShop switches on the same numbers 1 to 7, and
    /// SortOutData compares storeFormData row ids with (int)functionAtFrist. NONE and none are the
    /// same value 0.
    /// </summary>
    public enum ShopFunction
    {
        NONE = 0,
        none = NONE,
        BUY_RUBY = 1,               //購買寶石
        GET_CARD_BY_BEAN = 2,       //豆子抽卡
        GET_CARD_BY_RUBY = 3,       //寶石抽卡
        BUY_AP = 4,                 //購買體力
        BUY_CARD_LIMIT = 5,         //提升卡片上限
        BUY_EQUIPMENT_LIMIT = 6,    //提升裝備上限
        BUY_FRIEND_LIMIT = 7,       //提升好友上限
    }

    #endregion

    #region Function

    /// <summary>
    ///		商品類別
    /// </summary>
    public enum Function
    {
        /// <summary>
        /// Chooses between the common store and event store design tables, and between the shop and
        /// active bonus-card dictionaries; it is also sent as an int in card-package, bonus-card
        /// and delete requests.
        /// </summary>
        COMMON = 1,                     //常駐
        EVENT = 2,                      //活動
    }

    #endregion

    #region CostType

    public enum CostType
    {
        /// <summary>
        /// Numbers match StoreItemRow.type codes and the cases in Pay and BuyCardPackage (1 gold, 2
        /// ruby, 3 bean, 6 ticket), so (int)now_CostType can be handed to Pay directly; NONE falls
        /// to Pay's default and is refused.
        /// </summary>
        NONE = 0,
        GOLD = 1,                   //金幣
        RUBY = 2,                   //寶石
        BEAN = 3,                   //豆子
        SHOPTICKET = 6,             //兌換券
    }

    #endregion

    /// <summary>
    /// Set by InitSetting and by each ReallySwitchTo* method; read later to decide which window to
    /// show, hide or leave.
    /// </summary>
    public WindowOpenType now_WindowType;                               //開啟畫面
    /// <summary>
    /// True only between PerformEnd and the next entry to, or exit from, the performance window.
    /// </summary>
    public bool isPerformanceFinish;

    private WndShop _shopWnd;                                           //商店介面
    private WndShopPopUp _shopPopupWnd;                                 //商店彈出框
    private WndShopInfoPopUp _shopInfoPopupWnd;                         //商店讀條彈出框
    private WndShopPerformance _shopPerformanceWnd;                     //抽卡效果

    private GameObject ourBillingEventListenerObj;                      //計費系統的obj
    /// <summary>
    /// Set just before every card, bonus or limit purchase; reply handlers read it to choose the
    /// common or event dictionaries, so it must still hold the request's value when the reply
    /// arrives.
    /// </summary>
    private ProcShop.Function now_FunctionType = Function.COMMON;       //目前開啟商品類別
    /// <summary>
    /// Keyed by platform productId and rebuilt in CB_GetGemGoods; Dictionary.Add throws
    /// ArgumentException if the platform list repeats a productId.
    /// </summary>
    public Dictionary<string, GoogleSkuInfo> platformGoodsInfos = new Dictionary<string, GoogleSkuInfo>();
    public List<StoreData> storeData = new List<StoreData>();
    public List<StoreEventData> storeEventData = new List<StoreEventData>();
    public List<StoreGoodsData> storeGoodsData = new List<StoreGoodsData>();                    //get StoreGoodsData from server
    /// <summary>
    /// Snapshot of the collected card ids taken before a draw's cards are added, handed to the
    /// performance window together with the drawn cards.
    /// </summary>
    public List<int> haveCardIDList = new List<int>();
    /// <summary>
    /// Ids still offering a first-deposit reward; trimmed by the success handlers as the server
    /// reports completed deposits.
    /// </summary>
    public List<int> firstDepositIDList = new List<int>();
    /// <summary>
    /// Cursor into firstDepositData for the pre-deposit message chain; advanced per box and reset
    /// to 0 after the last one.
    /// </summary>
    public int firstDepositDataIndex;
    public List<int> successFirstDepositList = new List<int>();
    /// <summary>
    /// Built in the same order as storeData, then SortOutData may move one row to the front.
    /// </summary>
    public List<StoreRow> storeFormData = new List<StoreRow>();                                 //依order排序
    public List<StoreEventRow> storeEventFormData = new List<StoreEventRow>();
    public List<StoreGemRow> storeGemFormData = new List<StoreGemRow>();                        //依類別and index排序
    /// <summary>
    /// Design rows built in firstDepositIDList order; ShowFirstDepositInfo walks them by
    /// firstDepositDataIndex.
    /// </summary>
    public List<FirstDepositRow> firstDepositData = new List<FirstDepositRow>();                //依順序
    /// <summary>
    /// Replaced on every card-package reply; the performance window and OnClickIcon index into it.
    /// </summary>
    public List<PC> cardDataList = new List<PC>();                                              //cardDataList from server
    /// <summary>
    /// Rows behind the currently open purchase popup; BuyCardPackage indexes it by clicked button,
    /// and CB_BuyCardPackage looks up now_ItemId in it to find cost and card count.
    /// </summary>
    public List<StoreItemRow> now_StoreItem = new List<StoreItemRow>();                         //使用或是讀取的storeItem
    /// <summary>
    /// Bonus price rows for the current store plus a give-up row appended last by
    /// CheckBonusCardBeforeBuyCard; BuyBonusCard and CB_BuyBonusCard index it by button position.
    /// </summary>
    private List<StoreItemRow> now_BonusItem = new List<StoreItemRow>();                        //使用或是讀取的Bonus商品Item

    //購買金額
    private int buyCardLimit_Ruby_Cost;
    /// <summary>
    /// Costs are read in LoadDesignTableData from store-other rows 1 (card limit), 2 (friend
    /// limit), 3 (equipment limit) and 4 (energy); the Buy* handlers compare balances against them
    /// and the reply callbacks subtract them.
    /// </summary>
    private int buyCardLimit_Bean_Cost;
    private int buyFriendLimit_Ruby_Cost;
    private int buyFriendLimit_Bean_Cost;
    private int buyEquipmentLimit_Ruby_Cost;
    private int buyEquipmentLimit_Bean_Cost;
    private int buyEnergy_Ruby_Cost;
    private int buyEnergy_Bean_Cost;
    /// <summary>
    /// Purchase counts already used; copied from PlayerData in LoadServerData and overwritten with
    /// the counts each limit reply carries, then compared against the *_Max fields.
    /// </summary>
    private int energy_CountByBean;
    /// <summary>
    /// New limit value reported by the card-limit reply, used only to format the success message.
    /// </summary>
    private int card_Limit;
    private int card_CountByBean;
    private int card_CountByGem;
    private int friend_Limit;
    private int friend_CountByBean;
    private int friend_CountByGem;
    private int equipment_Limit;
    private int equipment_CountByBean;
    private int equipment_CountByGem;
    //購買次數上限
    private int buyCardLimit_BeanCount_Max;
    /// <summary>
    /// Caps per currency; LoadDesignTableData does not assign buyEnergy_RubyCount_Max, and
    /// BuyEnergy checks only the bean cap.
    /// </summary>
    private int buyCardLimit_RubyCount_Max;
    private int buyFriendLimit_BeanCount_Max;
    private int buyFriendLimit_RubyCount_Max;
    private int buyEquipmentLimit_BeanCount_Max;
    private int buyEquipmentLimit_RubyCount_Max;
    private int buyEnergy_BeanCount_Max;
    private int buyEnergy_RubyCount_Max;

    /// <summary>
    /// Currency of the pending request, set just before each request is sent; reply handlers and
    /// CB_Buy*Limit subtract the matching cost based on it.
    /// </summary>
    private ProcShop.CostType now_CostType = CostType.RUBY;

    /// <summary>
    /// Store id of the current purchase; also the key under which bonus cards and their expiry
    /// times are stored and removed.
    /// </summary>
    public int now_StoreId;                                     //此次storeRow id
    /// <summary>
    /// Item row id of the last card-package request, or the clicked popup position for bonus
    /// purchases, which CB_BuyBonusCard uses as an index into now_BonusItem.
    /// </summary>
    public int now_ItemId;                                      //此次storeItem id

    /// <summary>
    /// Bonus card per common store id; its keys must match shopBonusCardExpiredTimeList or
    /// SaveBonusCardData refuses to write the common list back.
    /// </summary>
    public Dictionary<int, PC> shopBonusCardList = new Dictionary<int, PC>();
    /// <summary>
    /// Server expiry time per common store id, turned into seconds left by
    /// GameTime.calcServerTimeLeft on each tick.
    /// </summary>
    private Dictionary<int, int> shopBonusCardExpiredTimeList = new Dictionary<int, int>();
    /// <summary>
    /// Event-store counterpart of shopBonusCardList, paired with activeBonusCardExpiredTimeList
    /// under the same rule.
    /// </summary>
    public Dictionary<int, PC> activeBonusCardList = new Dictionary<int, PC>();
    private Dictionary<int, int> activeBonusCardExpiredTimeList = new Dictionary<int, int>();
    /// <summary>
    /// Store id that SortOutData moves to the front of the list; NONE leaves the order unchanged.
    /// </summary>
    public ShopFunction functionAtFrist = ShopFunction.BUY_RUBY;        //回到shop初始的小玩法

    /// <summary>
    /// Holds the card from the bonus-card reply until the confirm button lets CB_BuyBonusCard pay
    /// and add it to pcMgr.
    /// </summary>
    PC bonusCardFromServer = null;                                      //從Server拿回來的Bonus卡片資料，用於將此資料存到PlayerData的pcMgr.csList裡
    /// <summary>
    /// Seconds left per store id as of the last tick, read by the shop window when it redraws bonus
    /// timers.
    /// </summary>
    public Dictionary<int, int> common_BonusLastTimeList = new Dictionary<int, int>();   //剩餘的時間列表
    public Dictionary<int, int> event_BonusLastTimeList = new Dictionary<int, int>();    //剩餘的時間列表

    /// <summary>
    /// Pending continuation for the bonus-card check; cleared after it runs so it fires at most
    /// once per assignment.
    /// </summary>
    private CB_CheckBonusCard _callBackFuncCheckBonus                   //CallBackFuncCheckBonus
        = null;
    /// <summary>
    /// Handler for the popup now open; each Open*Popup call replaces it, and V_OnNguiEvent calls it
    /// after closing the popup.
    /// </summary>
    private CB_messageBoxBtn _callBackFunc                              //CallBackFunc
        = null;

    /// <summary>
    /// Suffix of the invoke registration key; CloseInvoke increments it after each unregister, so
    /// the next OpenInvoke registers under a new key.
    /// </summary>
    private int BonusCardCounterFlag;           
    /// <summary>
    /// Set by OpenCardInfo before switching to card info; the next InitSetting sees it, stays on
    /// the performance without reloading, and clears it.
    /// </summary>
    private bool isFromCardInfo;
    #endregion

    #region Init

	/// <summary>
	/// Windows are not created here; V_Proc_Create builds them.
	/// </summary>
	public ProcShop() : base()
	{
        
	}
	
	//--------------------------------------
	// 成員屬性
	//--------------------------------------
    public WndShop ShopWnd
    {
        get
        {
            return _shopWnd;
        }
    }


	#endregion
	
	#region implements abstract members
	
	/// <summary>
	/// Creates the four windows and registers each under its key; bEnableAddWnd is raised only
	/// around the AddWnd calls.
	/// </summary>
	protected override void V_Proc_Create()
	{
        bEnableAddWnd = true;

        _shopWnd = new WndShop(this);
        AddWnd("aShopListScreenWnd", _shopWnd);

        _shopPopupWnd = new WndShopPopUp(this);
        AddWnd("aShopPopupScreenWnd", _shopPopupWnd);

        _shopInfoPopupWnd = new WndShopInfoPopUp(this);
        AddWnd("aShopInfoPopupScreenWnd", _shopInfoPopupWnd);

        _shopPerformanceWnd = new WndShopPerformance(this);
        AddWnd("aShopPerformanceScreenWnd", _shopPerformanceWnd);

        bEnableAddWnd = false;
	}
	
	protected override void V_Create_End()
	{

	}
    #region ReadParamater

    public override void ReadParamater(ArrayList tmpParList)
    {
   
    }

    #endregion

    #region InitSetting

    /// <summary>
    /// Runs on entry: a normal entry starts on the main list and reloads everything through
    /// CB_LoadStoreInfo, while a return from card info resumes the performance with the data
    /// already held.
    /// </summary>
    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();

        // Returning from card info must not reload, since that would replace cardDataList and the
        // bonus dictionaries that the performance is still showing.
        if (isFromCardInfo == false)
        {
            now_WindowType = WindowOpenType.SHOP_FUNCTION_WINDOW;       //初始化頁面
            CB_LoadStoreInfo();
        }
        else
        {
            now_WindowType = WindowOpenType.SHOP_GETCARD_PERFORMANCE;
            // Cleared here so the following ordinary entry reloads the store again.
            isFromCardInfo = false;
        }
        // Called after now_WindowType is settled, so the title matches the page actually shown.
        _shopWnd.setTitleInfo(now_WindowType);

        //平台初始化
        if (!BillingManager.IsBillingManagerNetworkAgentActive())
        {
            BillingManager.network_agent = new BillingManagerNetworkAgent();
        }

        //BillingManage設置
        BillingManager.GoogleRSA = UjApplicationSetting.GoogleRSA;
        // The listener type is registered on every entry, after GoogleRSA has been set.
        BillingManager.InitBillingListener(typeof(OurGoogleIABEventListener));
    }

    #endregion InitSetting

    #endregion

    #region Control Divine

    #region Show

    /// <summary>
    /// Shows the list window (plus the performance when resuming it), drops any earlier observer
    /// links and subscribes to the ten shop replies that V_onNetReplySubjectNotify handles.
    /// </summary>
    public override void Show()
	{
        _shopWnd.visible = true;
        if (now_WindowType == ProcShop.WindowOpenType.SHOP_GETCARD_PERFORMANCE) { _shopPerformanceWnd.Show(); }

		// 先確保關閉前次的Observer消息連結
		ObserverLinker_Destroy();
		
		// 訂閱網路回應
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_BONUS_CARD_REPLY).observer);    //購買Bonus卡
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_ENERGY_REPLY).observer);         //購買體力
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_CARD_LIMIT_REPLY).observer);     //购买卡片上限
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_FRINED_LIMIT_REPLY).observer);   //购买好友上限
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_EQUIPMENT_LIMIT_REPLY).observer);//购买装备上限
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_BAG_LIMIT_REPLY).observer);      //购买行囊上限
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BUY_CARD_PACKAGE_REPLY).observer);   //購買卡片封包
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.GetGoodsList_reply).observer);   //取得商品資訊
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.BillingAction_reply).observer);  //購買寶石
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_UPDATE_DEPOSIT_RESULT_REPLY).observer); // 寶石充值完成
    }
	
	/// <summary>
	/// Mirrors Show, then stops the bonus countdown and writes the bonus dictionaries to PlayerData
	/// so LoadServerData can restore them on the next entry.
	/// </summary>
	public override void Hide()
	{
        _shopWnd.visible = false;
        if (now_WindowType == ProcShop.WindowOpenType.SHOP_GETCARD_PERFORMANCE) { _shopPerformanceWnd.Hide(); }

		ObserverLinker_Destroy();
        CloseInvoke();
        // Saving here lets bonus cards and their expiry times outlive the shop screen.
        SaveBonusCardData();
	}

	// completely through away
	protected override void V_Proc_Destroy()
	{

	}
	
	#endregion
	
	
	/// <summary>
	/// Acts only on clicks whose source is one of the popup's in-use buttons: it closes the popup
	/// if it is showing, then forwards the button's position to _callBackFunc.
	/// </summary>
	protected override void V_OnNguiEvent(aNguiEvent e)
	{
        if (_shopPopupWnd == null)
            return;

        if (e.eventType != NguiEventType.onClick)
            return;

        // Becomes true only when the clicked object is in _shopPopupWnd.btnInUse; every other
        // click returns unhandled.
        bool isClickCancel = false;
        //確認購買button也可以按掉popup bg
        if (!isClickCancel && _shopPopupWnd.btnInUse.Count > 0)
        {
            foreach (GameObject buttonObj in _shopPopupWnd.btnInUse)
            {
                if (e.fromGameObj == buttonObj)
                {
                    isClickCancel = true;
                    break;
                }
            }
        }

        if (!isClickCancel)
            return;

        // The popup is closed before the callback runs, so a popup that the callback opens is not
        // hidden straight away.
        if (_shopPopupWnd.GetPanelGameObj().activeSelf)
        {
            EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
            CloseShopPopUp();
        }

        // The click already matched an entry of btnInUse, so this chain stops at that entry's
        // position and never reads past the list's end; positions beyond the sixth get no
        // callback.
        if (_callBackFunc != null)
        {
            if (e.fromGameObj.Equals(_shopPopupWnd.btnInUse[0]))
                _callBackFunc(DefConst.MsgBoxBtnID.BTN1);
            else if (e.fromGameObj.Equals(_shopPopupWnd.btnInUse[1]))
                _callBackFunc(DefConst.MsgBoxBtnID.BTN2);
            else if (e.fromGameObj.Equals(_shopPopupWnd.btnInUse[2]))
                _callBackFunc(DefConst.MsgBoxBtnID.BTN3);
            else if (e.fromGameObj.Equals(_shopPopupWnd.btnInUse[3]))
                _callBackFunc(DefConst.MsgBoxBtnID.BTN4);
            else if (e.fromGameObj.Equals(_shopPopupWnd.btnInUse[4]))
                _callBackFunc(DefConst.MsgBoxBtnID.BTN5);
            else if (e.fromGameObj.Equals(_shopPopupWnd.btnInUse[5]))
                _callBackFunc(DefConst.MsgBoxBtnID.BTN6);
        }
    }

    #region UpDate

    /// <summary>
    /// Each case handles one server reply and relies on now_CostType, now_FunctionType, now_StoreId
    /// and now_ItemId still holding what was set when the matching request was sent.
    /// </summary>
    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		switch( notifyKind )
		{
            // Energy reply: charges the currency recorded in now_CostType, fills ep to epMax and
            // refreshes the user display.
            case eSubjectKind.ON_BUY_ENERGY_REPLY:

                //播放購買成功譜音
                EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1009");

                //寶石購買體力
                if (now_CostType == ProcShop.CostType.RUBY)
                {
                    PlayerData.instance.ruby -= buyEnergy_Ruby_Cost;
                }
                //豆子購買體力
                else if (now_CostType == ProcShop.CostType.BEAN)
                {
                    // Only the bean path counts toward a quota; energy_CountByBean is resynced so
                    // the next BuyEnergy check and the shown remaining count use the new total.
                    PlayerData.instance.bean -= buyEnergy_Bean_Cost;
                    PlayerData.instance.buyEnergyCount_Bean++;
                    energy_CountByBean = PlayerData.instance.buyEnergyCount_Bean;
                }
                //體力全補滿
                PlayerData.instance.ep = PlayerData.instance.epMax;
                MainBaseBehaviour.procMgr.RefreshUserInfo();
                MainBaseBehaviour.procMgr.RefreshUIHpRecoverTime();

                MainBaseBehaviour.procMgr.ShowMsgBox(null,
                   DefConst.DefString.APFull,
                   new string[] { DefConst.DefString.Confirm },
                   new ProcMessageBox.CB_messageBoxBtn(CB_BuyEnergy));
                break;

            case eSubjectKind.ON_BUY_CARD_LIMIT_REPLY:

                //播放購買成功譜音
                EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1009");
                // Reply args: [0] new limit, [1] bean purchase count, [2] gem purchase count; they
                // are stored now and applied by CB_BuyCardLimit when the confirm button is
                // pressed.
                card_Limit = (int)args[0];
                card_CountByBean = (int)args[1];
                card_CountByGem = (int)args[2];

                // The message shows the current PlayerData.cardLimit and the reported card_Limit,
                // since PlayerData has not been raised yet at this point.
                string cardLimitMsg = string.Format(DefConst.DefString.AddCardLimitSuccess, PlayerData.instance.cardLimit, card_Limit);

                MainBaseBehaviour.procMgr.ShowMsgBox(null,
                   cardLimitMsg,
                   new string[] { DefConst.DefString.Confirm },
                   new ProcMessageBox.CB_messageBoxBtn(CB_BuyCardLimit));
                break;

            case eSubjectKind.ON_BUY_FRIEND_LIMIT_REPLY:

                //播放購買成功譜音
                EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1009");
                // Same argument layout as the card-limit reply; CB_BuyFriendLimit applies it.
                friend_Limit = (int)args[0];
                friend_CountByBean = (int)args[1];
                friend_CountByGem = (int)args[2];

                string friendLimitMsg = string.Format(DefConst.DefString.AddFriendLimitSuccess, PlayerData.instance.friendLimit, friend_Limit);

                MainBaseBehaviour.procMgr.ShowMsgBox(null,
                   friendLimitMsg,
                   new string[] { DefConst.DefString.Confirm },
                   new ProcMessageBox.CB_messageBoxBtn(CB_BuyFriendLimit));
                break;

            case eSubjectKind.ON_BUY_EQUIPMENT_LIMIT_REPLY:

                //播放購買成功譜音
                EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1009");
                // Same argument layout; CB_BuyEquipmentLimit applies it.
                equipment_Limit = (int)args[0];
                equipment_CountByBean = (int)args[1];
                equipment_CountByGem = (int)args[2];

                string equipmentLimitMsg = string.Format(DefConst.DefString.AddEquipmentLimitSuccess, PlayerData.instance.equipmentLimit, equipment_Limit);

                MainBaseBehaviour.procMgr.ShowMsgBox(null,
                   equipmentLimitMsg,
                   new string[] { DefConst.DefString.Confirm },
                   new ProcMessageBox.CB_messageBoxBtn(CB_BuyEquipmentLimit));
                break;

            // Card-package reply args: [0] drawn cards (may be null), [1] bonus card or null, [2]
            // expiry time or 0; CB_BuyCardPackage then charges the player and starts the
            // performance.
            case eSubjectKind.ON_BUY_CARD_PACKAGE_REPLY:

                List<PC> netPcList = (List<PC>)args[0];
                PC bonusCard = (PC)args[1];
                int unixTime = (int)args[2];

                // Cleared even when the reply has no list, so cards from an earlier draw are not
                // shown again.
                cardDataList.Clear();
                if (netPcList != null)
                {    
                    foreach (PC pc in netPcList)
                    {
                        cardDataList.Add(pc);
                    }
                }
                
                // The bonus card is filed under the store id that was drawn from; a new bonus
                // replaces any earlier one for that store.
                if (bonusCard != null)
                {
                    //將抽到的Bonus卡暫存
                    if (now_FunctionType == Function.COMMON)
                    {
                        if (shopBonusCardList.ContainsKey(now_StoreId))
                            shopBonusCardList[now_StoreId] = bonusCard;
                        else
                            shopBonusCardList.Add(now_StoreId, bonusCard);
                    }
                    else if (now_FunctionType == Function.EVENT)
                    {
                        if (activeBonusCardList.ContainsKey(now_StoreId))
                            activeBonusCardList[now_StoreId] = bonusCard;
                        else
                            activeBonusCardList.Add(now_StoreId, bonusCard);
                    }
                }

                // A zero time stores no expiry; the card and expiry dictionaries keep matching
                // keys only when a reply carries both a card and a time, which SaveBonusCardData
                // checks by count.
                if (unixTime != 0)
                {
                    //將抽到Bonus卡的時間存進list
                    if (now_FunctionType == Function.COMMON)
                    {
                        if (shopBonusCardExpiredTimeList.ContainsKey(now_StoreId))
                            shopBonusCardExpiredTimeList[now_StoreId] = unixTime;
                        else
                            shopBonusCardExpiredTimeList.Add(now_StoreId, unixTime);
                    }
                    else if (now_FunctionType == Function.EVENT)
                    {
                        if (activeBonusCardExpiredTimeList.ContainsKey(now_StoreId))
                            activeBonusCardExpiredTimeList[now_StoreId] = unixTime;
                        else
                            activeBonusCardExpiredTimeList.Add(now_StoreId, unixTime);
                    }
                }
                
                CB_BuyCardPackage();
                break;

            // Bonus-card reply: the card is held in bonusCardFromServer and not yet owned;
            // CB_BuyBonusCard pays for it and adds it when the box is confirmed.
            case eSubjectKind.ON_BUY_BONUS_CARD_REPLY:

                PC pc1 = (PC)args[0];
                bonusCardFromServer = pc1;

                String resultMsg = String.Empty;
                // For a card with nowRare 4, name N and level 1 the text is "4" + Star + " N " +
                // LV + "1".
                resultMsg = pc1.nowRare + DefConst.DefString.Star + " " +
                            pc1.name + " " +
                            DefConst.DefString.LV + pc1.level;

                MainBaseBehaviour.procMgr.ShowMsgBox("獲得卡片",
                                                     resultMsg,
                                                     new string[] { DefConst.DefString.Confirm },
                                                     new ProcMessageBox.CB_messageBoxBtn(CB_BuyBonusCard));
                break;

            // Goods-list reply: rebuilds storeGoodsDataManager from the goods object, whose
            // entries are keyed by the strings "0" to Count-1.
            case eSubjectKind.ON_GET_GOODS_LIST_REPLY:

                Debug.Log("ProcShop GetGoodsInfoReply");
                LitJson.JsonData responseJsonObj = (LitJson.JsonData)args[0];
                LitJson.JsonData goods = responseJsonObj["goods"];

                // Cleared first so goods missing from this reply do not survive from an earlier
                // one.
                PlayerData.instance.storeGoodsDataManager.ClearAllStoreGoodsData();

                int id, goodsAmount, itemId, itemAmount, itemParam1, itemParam2;
                double price;
                string iconName, productId;

                for (int i = 0; i < goods.Count; i++)
                {
                    LitJson.JsonData goodsData = goods[i.ToString()];
                    id = (int)goodsData["id"];
                    goodsAmount = (int)goodsData["amount"];
                    iconName = (string)goodsData["icon"];
                    productId = (string)goodsData["productId"];
                    itemId = (int)goodsData["itemId"];
                    itemAmount = (int)goodsData["itemAmount"];
                    itemParam1 = (int)goodsData["itemParam1"];
                    itemParam2 = (int)goodsData["itemParam2"];
                    price = System.Convert.ToDouble(goodsData["price"].ToString());
                    PlayerData.instance.storeGoodsDataManager.AddStoreGoodsData(new StoreGoodsData(id, goodsAmount, iconName, productId, itemId, itemAmount, itemParam1, itemParam2, price));
                }

                MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
                break;

            // Billing reply: statuses 0 and 59004 show nothing; any other status is shown as
            // ErrorCode followed by the number, e.g. 12 gives ErrorCode + "12".
            case eSubjectKind.ON_BILLING_ACTION_REPLY:

                Debug.Log("ProcShop BillingActionReply");
                LitJson.JsonData billingActionReply = (LitJson.JsonData)args[0];

                int status = (int)billingActionReply["status"];

                if (status != 0 && status != 59004)
                {
                    string msg = string.Format(DefConst.DefString.ErrorCode + "{0}", status);
                    MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[] { DefConst.DefString.Confirm });
                }
                break;

            // The server's list of completed first deposits replaces the local one;
            // ShowFirstDepositSuccessInfo reads its first entry, so the list must be non-empty.
            case eSubjectKind.ON_UPDATE_DEPOSIT_RESULT_REPLY:

                successFirstDepositList = (List<int>)args[0];
                ShowFirstDepositSuccessInfo();
                break;

            default: break;
		}
	}

	#endregion
	
	#region Function
    #region CallBack

    /// <summary>
    /// Load order matters: design rows are looked up by ids from the server lists, sorting needs
    /// the design rows, and the window builds its scroll view, page and timers from the sorted data
    /// before the countdown starts.
    /// </summary>
    private void CB_LoadStoreInfo()
    {
        LoadServerData();
        LoadDesignTableData();
        SortOutData();
        _shopWnd.setShopScrollView();
        _shopWnd.setPage();
        _shopWnd.setBonusTime();
        InvokeController();
    }

    /// <summary>
    /// Energy is already applied in the reply handler; this only triggers the achievement display.
    /// </summary>
    private void CB_BuyEnergy(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        MainBaseBehaviour.procMgr.ShowAchievementComplete();
    }

    /// <summary>
    /// Only BTN1 applies the purchase: it subtracts the cost, adds 5 to the limit and increments
    /// the local count, then takes the server's count if they differ, e.g. local 2 becomes 3 but
    /// the server reported 4, so 4 is kept.
    /// </summary>
    private void CB_BuyCardLimit(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (now_CostType == CostType.RUBY)
                {
                    PlayerData.instance.ruby -= buyCardLimit_Ruby_Cost;
                    PlayerData.instance.buyCardlimitCount_Ruby++;
                    PlayerData.instance.cardLimit += 5;

                    if (card_CountByGem != PlayerData.instance.buyCardlimitCount_Ruby)
                    {
                        Debug.LogWarning("Server and Client is asynchronous!");
                        PlayerData.instance.buyCardlimitCount_Ruby = card_CountByGem;
                    }
                }
                else if (now_CostType == CostType.BEAN)
                {
                    PlayerData.instance.bean -= buyCardLimit_Bean_Cost;
                    PlayerData.instance.buyCardlimitCount_Bean++;
                    PlayerData.instance.cardLimit += 5;

                    if (card_CountByBean != PlayerData.instance.buyCardlimitCount_Bean)
                    {
                        Debug.LogWarning("Server and Client is asynchronous!");
                        PlayerData.instance.buyCardlimitCount_Bean = card_CountByBean;
                    }
                }
                MainBaseBehaviour.procMgr.RefreshUserInfo();
                break;
            default:
                break;
        }
        // Runs whichever button closed the box.
        MainBaseBehaviour.procMgr.ShowAchievementComplete();
    }

    /// <summary>
    /// Same pattern as CB_BuyCardLimit for the friend limit, using friend_CountBy* from the reply.
    /// </summary>
    private void CB_BuyFriendLimit(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (now_CostType == CostType.RUBY)
                {
                    PlayerData.instance.ruby -= buyFriendLimit_Ruby_Cost;
                    PlayerData.instance.buyFriendlimitCount_Ruby++;
                    PlayerData.instance.friendLimit += 5;

                    if (friend_CountByGem != PlayerData.instance.buyFriendlimitCount_Ruby)
                    {
                        Debug.LogWarning("Server and Client is asynchronous!");
                        PlayerData.instance.buyFriendlimitCount_Ruby = friend_CountByGem;
                    }
                }
                else if (now_CostType == CostType.BEAN)
                {
                    PlayerData.instance.bean -= buyFriendLimit_Bean_Cost;
                    PlayerData.instance.buyFriendlimitCount_Bean++;
                    PlayerData.instance.friendLimit += 5;

                    if (friend_CountByBean != PlayerData.instance.buyFriendlimitCount_Bean)
                    {
                        Debug.LogWarning("Server and Client is asynchronous!");
                        PlayerData.instance.buyFriendlimitCount_Bean = friend_CountByBean;
                    }
                }
                MainBaseBehaviour.procMgr.RefreshUserInfo();
                break;
            default:
                break;
        }
        MainBaseBehaviour.procMgr.ShowAchievementComplete();
    }

    /// <summary>
    /// Same pattern as CB_BuyCardLimit for the equipment limit, using equipment_CountBy* from the
    /// reply.
    /// </summary>
    private void CB_BuyEquipmentLimit(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (now_CostType == CostType.RUBY)
                {
                    PlayerData.instance.ruby -= buyEquipmentLimit_Ruby_Cost;
                    PlayerData.instance.buyEquipmentLimitCount_Ruby++;
                    PlayerData.instance.equipmentLimit += 5;

                    if (equipment_CountByGem != PlayerData.instance.buyEquipmentLimitCount_Ruby)
                    {
                        Debug.LogWarning("Server and Client is asynchronous!");
                        PlayerData.instance.buyEquipmentLimitCount_Ruby = equipment_CountByGem;
                    }
                }
                else if (now_CostType == CostType.BEAN)
                {
                    PlayerData.instance.bean -= buyEquipmentLimit_Bean_Cost;
                    PlayerData.instance.buyEquipmentLimitCount_Bean++;
                    PlayerData.instance.equipmentLimit += 5;

                    if (equipment_CountByBean != PlayerData.instance.buyEquipmentLimitCount_Bean)
                    {
                        Debug.LogWarning("Server and Client is asynchronous!");
                        PlayerData.instance.buyEquipmentLimitCount_Bean = equipment_CountByBean;
                    }
                }
                MainBaseBehaviour.procMgr.RefreshUserInfo();
                break;
            default:
                break;
        }
        MainBaseBehaviour.procMgr.ShowAchievementComplete();
    }

    #region 常駐抽卡

    /// <summary>
    /// Runs after the card-package reply: snapshots owned card ids, charges the cost of item
    /// now_ItemId in the recorded currency, records achievements, adds the drawn cards to pcMgr,
    /// then switches to the performance.
    /// </summary>
    private void CB_BuyCardPackage()
    {

        //先暫時紀錄有的CardID

        haveCardIDList.Clear();
        foreach (int id in PlayerData.instance.CardCollectionList)
        {
            haveCardIDList.Add(id);
        }

        //找出價格cost金額
        int cost = 0;
        int getNum = 0;
        // If no row matches now_ItemId, cost and getNum stay 0, so Pay succeeds without charging
        // for any known currency and achievements advance by 0.
        foreach (StoreItemRow data in now_StoreItem)
        {
            if (data.id == now_ItemId)
            {
                cost = data.amount;
                getNum = data.getCardNum;
                break;
            }
        }

        //金額扣除判斷
        bool isPay = Pay((int)now_CostType, cost);

        if (isPay == false)
        {
            //金幣不足
            MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.UseMoneyFail, new string[] { DefConst.DefString.Confirm});
            // A failed payment stops before the drawn cards reach pcMgr and before the
            // performance, though cardDataList still holds them.
            return;
        }
        else
        {
            //成就記錄
            if (now_CostType == CostType.BEAN)
            {
                PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.BUY_CARD_BY_BEAN, getNum, 0);//achievement
            }
            else if (now_CostType == CostType.RUBY || now_CostType == CostType.SHOPTICKET)
            {
                PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.BUY_CARD_BY_GEM_OR_COUPON, getNum, 0);//achievement
            }
            PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.BUY_CARD, getNum, 0);//achievement
            getNum = 0;

            MainBaseBehaviour.procMgr.RefreshUserInfo();
        }

        //有足夠的扣除金額後
        int cardhave5Rarity = 0;
        if (cardDataList != null)
        {
            foreach (PC card in cardDataList)
            {
                PlayerData.instance.pcMgr.AddCardFromServer(card.UID, card.CardID, card.nowRare, card.level, card.exp, card.hp, card.attack);
                //成就記錄
                if (card.nowRare >= 5)
                {
                    cardhave5Rarity++;//achievement
                }
            }
        }
        if (cardhave5Rarity > 0)
        {
            PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.BUY_CARD_HAVE_5_RARITY_CARD, cardhave5Rarity, 0);//achievement
        }


        SwitchToGetCardPerformance();

    }

    #endregion 常駐抽卡

    #region Bonus卡片

    /// <summary>
    /// BTN1 pays for the pending bonus card with the currency and amount of
    /// now_BonusItem[now_ItemId], adds bonusCardFromServer to pcMgr and removes that store's entry
    /// from all three bonus dictionaries.
    /// </summary>
    private void CB_BuyBonusCard(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                // now_ItemId here is the clicked popup position stored by BuyBonusCard, not a row
                // id.
                StoreItemRow storeItemRow_local = now_BonusItem[now_ItemId];

                bool isPay = Pay(storeItemRow_local.type, storeItemRow_local.amount);

                //金額扣除判斷
                if (isPay)
                {
                    MainBaseBehaviour.procMgr.RefreshUserInfo();

                    //將購買到的bonusCard記錄下來
                    PlayerData.instance.pcMgr.AddPC(bonusCardFromServer);
                    bonusCardFromServer = null;   //清掉

                    //將現有的Bonus卡清掉

                    if (now_FunctionType == ProcShop.Function.COMMON)
                    {
                        shopBonusCardList.Remove(now_StoreId);
                        shopBonusCardExpiredTimeList.Remove(now_StoreId);
                        common_BonusLastTimeList.Remove(now_StoreId);
                    }
                    else if (now_FunctionType == ProcShop.Function.EVENT)
                    {
                        activeBonusCardList.Remove(now_StoreId);
                        activeBonusCardExpiredTimeList.Remove(now_StoreId);
                        event_BonusLastTimeList.Remove(now_StoreId);

                    }
                }
                else
                {
                    //金幣不足
                    MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.UseMoneyFail, new string[] { DefConst.DefString.Confirm });
                }

                break;
            default:
                break;
        }
    }
    #endregion Bonus卡片

    /// <summary>
    /// Callback of the goods-list request started by BuyRuby: pairs the server goods with platform
    /// SKU data by productId, then opens the ruby page.
    /// </summary>
    void CB_GetGemGoods(List<GoogleSkuInfo> platformGoodsInfo)
    {
        Debug.Log("~~~ANDROID CB_GetGemGoods");
        MainBaseBehaviour.procMgr.HideLoadingCircle(false);

        //get StoreGoodsData from server
        storeGoodsData = PlayerData.instance.storeGoodsDataManager.getStoreGoodsList();

        //platformGoodsInfos
        platformGoodsInfos.Clear();
        foreach (GoogleSkuInfo go in platformGoodsInfo)
        {
            platformGoodsInfos.Add(go.productId, go);
        }

        now_FunctionType = ProcShop.Function.COMMON;
        SwitchToBuyRubyWindow();
    }

    #endregion

    #region invoke

    /// <summary>
    /// The countdown runs only on the main list and only while at least one bonus card exists;
    /// otherwise it is stopped and the timer display is redrawn once.
    /// </summary>
    void InvokeController()
    {
        if (now_WindowType != WindowOpenType.SHOP_FUNCTION_WINDOW)
        {
            CloseInvoke();
            return;
        }

        if (shopBonusCardList.Count > 0 || activeBonusCardList.Count > 0)
        {
            OpenInvoke();
        }
        else
        {
            CloseInvoke();
            _shopWnd.setBonusTime();
        }
    }

    /// <summary>
    /// Registers Tick_BonusCard under "ProcShop" plus the current flag, skipping if that key is
    /// already registered so the tick is never added twice; nothing happens when USE_NETWORK is
    /// false.
    /// </summary>
    void OpenInvoke()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            if ( Main.Instance.IkContain("ProcShop" + BonusCardCounterFlag.ToString()) )
            { return; }
            Main.Instance.IkRegInvoke( new NetLibBehaviour.RegInvokeData("ProcShop" + BonusCardCounterFlag.ToString(), 1, Tick_BonusCard));
        }
    }

    /// <summary>
    /// Unregisters the current key and moves the flag on, e.g. flag 0 removes "ProcShop0" and the
    /// next OpenInvoke registers "ProcShop1".
    /// </summary>
    void CloseInvoke()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            if (Main.Instance.IkContain("ProcShop" + BonusCardCounterFlag.ToString()))
            {
                Main.Instance.IkUnRegInvoke("ProcShop" + BonusCardCounterFlag.ToString());
                BonusCardCounterFlag++;
            }
        }
    }

    /// <summary>
    /// Each tick recomputes the seconds left and redraws the timers.
    /// </summary>
    void Tick_BonusCard(object args)
    {
        SettingTimeSpan();
        _shopWnd.setBonusTime();
    }

    #endregion

    #region private

    /// <summary>
    /// Recomputes seconds left for every bonus card and removes expired ones from all three
    /// dictionaries of its kind.
    /// </summary>
    void SettingTimeSpan()
    {
        Dictionary<int, int> tempShopBonusCardExpiredTimeList = new Dictionary<int, int>();
        Dictionary<int, int> tempActiveBonusCardExpiredTimeList = new Dictionary<int, int>();

        // The loops below iterate copies because removing from a Dictionary while enumerating it
        // throws InvalidOperationException.
        foreach (KeyValuePair<int, int> time in shopBonusCardExpiredTimeList)
        {
            tempShopBonusCardExpiredTimeList.Add(time.Key, time.Value);
        }

        foreach (KeyValuePair<int, int> time in activeBonusCardExpiredTimeList)
        {
            tempActiveBonusCardExpiredTimeList.Add(time.Key, time.Value);
        }

        foreach (KeyValuePair<int, int> time in tempShopBonusCardExpiredTimeList)
        {
            int lastTime = GameTime.instance.calcServerTimeLeft(time.Value);
            common_BonusLastTimeList[time.Key] = lastTime;

            // An expiry giving 30 seconds left stores 30; a result of 0 or less drops the card,
            // its expiry and its remaining time.
            if (lastTime <= 0)
            {
                shopBonusCardList.Remove(time.Key);
                shopBonusCardExpiredTimeList.Remove(time.Key);
                common_BonusLastTimeList.Remove(time.Key);
            }
        }
        foreach (KeyValuePair<int, int> time in tempActiveBonusCardExpiredTimeList)
        {
            int lastTime = GameTime.instance.calcServerTimeLeft(time.Value);
            event_BonusLastTimeList[time.Key] = lastTime;

            if (lastTime <= 0)
            {
                activeBonusCardList.Remove(time.Key);
                activeBonusCardExpiredTimeList.Remove(time.Key);
                event_BonusLastTimeList.Remove(time.Key);
            }
        }

    }

    /// <summary>
    /// Takes store, event and first-deposit lists from PlayerData's managers, copies the purchase
    /// counts, and rebuilds the bonus dictionaries from the lists that SaveBonusCardData wrote.
    /// </summary>
    void LoadServerData()
    {
        storeData.Clear();
        storeEventData.Clear();
        firstDepositIDList.Clear();

        storeData = PlayerData.instance.storeDataManager.getStoreList();
        storeEventData = PlayerData.instance.storeEventDataManager.getStoreEventListByOrder(StoreEventDataManager.StoreEventListOrderType.ORDER_BY_START_TIME_ASC);
        firstDepositIDList = PlayerData.instance.storeDataManager.GetFirstDepositIDlist();

        energy_CountByBean = PlayerData.instance.buyEnergyCount_Bean;
        card_CountByBean = PlayerData.instance.buyCardlimitCount_Bean;
        card_CountByGem = PlayerData.instance.buyCardlimitCount_Ruby;
        friend_CountByBean = PlayerData.instance.buyFriendlimitCount_Bean;
        friend_CountByGem = PlayerData.instance.buyFriendlimitCount_Ruby;
        equipment_CountByBean = PlayerData.instance.buyEquipmentLimitCount_Bean;
        equipment_CountByGem = PlayerData.instance.buyEquipmentLimitCount_Ruby;

        #region 更新BonusCardList

        // Each saved entry is an ArrayList of [card, expiry time, store id], the layout
        // SaveBonusCardData produces; a repeated store id keeps the last entry.
        shopBonusCardList.Clear();
        List<ArrayList> _commonBonusCardInfoList = PlayerData.instance.commonBonusCardInfoList;
        if (_commonBonusCardInfoList != null)
        {
            foreach (ArrayList _commonBonusCardInfo in _commonBonusCardInfoList)
            {
                PC bonusCard = (PC)_commonBonusCardInfo[0];
                int expiredTime = (int)_commonBonusCardInfo[1];
                int storeId = (int)_commonBonusCardInfo[2];

                //Add bonusCard info to shopBonusCardList
                if (shopBonusCardList.ContainsKey(storeId))
                    shopBonusCardList[storeId] = bonusCard;
                else
                    shopBonusCardList.Add(storeId, bonusCard);

                //Add expiredTime info to shopBonusCardExpiredTimeList
                if (shopBonusCardExpiredTimeList.ContainsKey(storeId))
                    shopBonusCardExpiredTimeList[storeId] = expiredTime;
                else
                    shopBonusCardExpiredTimeList.Add(storeId, expiredTime);
            }
        }

        activeBonusCardList.Clear();
        List<ArrayList> _eventBonusCardInfoList = PlayerData.instance.eventBonusCardInfoList;
        if (_eventBonusCardInfoList != null)
        {
            foreach (ArrayList _eventBonusCardInfo in _eventBonusCardInfoList)
            {
                PC bonusCard = (PC)_eventBonusCardInfo[0];
                int expiredTime = (int)_eventBonusCardInfo[1];
                int storeId = (int)_eventBonusCardInfo[2];

                //Add bonusCard info to activeBonusCardList
                if (activeBonusCardList.ContainsKey(storeId))
                    activeBonusCardList[storeId] = bonusCard;
                else
                    activeBonusCardList.Add(storeId, bonusCard);

                //Add expiredTime info to activeBonusCardExpiredTimeList
                if (activeBonusCardExpiredTimeList.ContainsKey(storeId))
                    activeBonusCardExpiredTimeList[storeId] = expiredTime;
                else
                    activeBonusCardExpiredTimeList.Add(storeId, expiredTime);
            }
        }
        #endregion
        //haveCardIDList
        haveCardIDList.Clear();
        foreach (int id in PlayerData.instance.CardCollectionList)
        {
            haveCardIDList.Add(id);
        }



    }

    /// <summary>
    /// Resolves each server store and event id to its design row, loads first-deposit and gem rows,
    /// and reads prices and purchase caps.
    /// </summary>
    void LoadDesignTableData()
    {
        storeFormData.Clear();
        storeEventFormData.Clear();
        storeGemFormData.Clear();
        firstDepositData.Clear();


        //storeFormData
        foreach (StoreData data in storeData)
        {
            storeFormData.Add(DesignTableMgr.Instance.GetStoreData((uint)data.storeId));
        }

        //storeEventFormData
        foreach (StoreEventData data in storeEventData)
        {
            storeEventFormData.Add(DesignTableMgr.Instance.GetStoreEventData((uint)data.storeEventId));
        }

        //firstDepositData
        for (int i = 0; i < firstDepositIDList.Count; i++)
        {
            firstDepositData.Add(DesignTableMgr.Instance.GetFirstDepositData((uint)firstDepositIDList[i]));
        }

        //charge
        storeGemFormData = DesignTableMgr.Instance.GetAllStoreGemData();

        //購買金額與次數上限
        buyCardLimit_Ruby_Cost = DesignTableMgr.Instance.GetStoreOtherData(1).priceGem;
        buyCardLimit_Bean_Cost = DesignTableMgr.Instance.GetStoreOtherData(1).priceBean;
        buyFriendLimit_Ruby_Cost = DesignTableMgr.Instance.GetStoreOtherData(2).priceGem;
        buyFriendLimit_Bean_Cost = DesignTableMgr.Instance.GetStoreOtherData(2).priceBean;
        buyEquipmentLimit_Ruby_Cost = DesignTableMgr.Instance.GetStoreOtherData(3).priceGem;
        buyEquipmentLimit_Bean_Cost = DesignTableMgr.Instance.GetStoreOtherData(3).priceBean;
        buyEnergy_Ruby_Cost = DesignTableMgr.Instance.GetStoreOtherData(4).priceGem;
        buyEnergy_Bean_Cost = DesignTableMgr.Instance.GetStoreOtherData(4).priceBean;
        buyCardLimit_BeanCount_Max = DesignTableMgr.Instance.GetStoreOtherData(1).maxCountByBeanBuy;
        buyCardLimit_RubyCount_Max = DesignTableMgr.Instance.GetStoreOtherData(1).maxCountByGemBuy;
        buyFriendLimit_BeanCount_Max = DesignTableMgr.Instance.GetStoreOtherData(2).maxCountByBeanBuy;
        buyFriendLimit_RubyCount_Max = DesignTableMgr.Instance.GetStoreOtherData(2).maxCountByGemBuy;
        buyEquipmentLimit_BeanCount_Max = DesignTableMgr.Instance.GetStoreOtherData(3).maxCountByBeanBuy;
        buyEquipmentLimit_RubyCount_Max = DesignTableMgr.Instance.GetStoreOtherData(3).maxCountByGemBuy;
        // The bean energy cap comes from the VIP rule row for the player's vipLevel instead of the
        // store-other table.
        buyEnergy_BeanCount_Max = DesignTableMgr.Instance.GetVipRuleStrData((uint)PlayerData.instance.vipLevel).vip1;

    }

    /// <summary>
    /// Moves the row whose id equals functionAtFrist to index 0, e.g. ids [1,2,3,4] with BUY_AP (4)
    /// become [4,1,2,3]; without a match the order is unchanged.
    /// </summary>
    void SortOutData()
    {
        //set first page if there is a functionAtFrist
        if (functionAtFrist != ShopFunction.NONE)
        {
            for (int i = 0; i < storeFormData.Count; i++)
            {
                if (storeFormData[i].id == (int)functionAtFrist)
                {
                    StoreRow temp = storeFormData[i];
                    storeFormData.RemoveAt(i);
                    storeFormData.Insert(0, temp);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Reads the comma-separated item ids of a common or event store row and returns their item
    /// rows in order, e.g. "11,12" gives the rows for 11 and 12; an empty string gives an empty
    /// list, and a non-numeric piece makes Convert.ToUInt32 throw.
    /// </summary>
    List<StoreItemRow> GetItemList(Function function, uint functionId)
    {
        string itemsString;
        List<uint> itemList = new List<uint>();
        List<StoreItemRow> itemRowList = new List<StoreItemRow>();

        //get items from storeRow or storeEventRow
        if (function != ProcShop.Function.EVENT)
            itemsString = DesignTableMgr.Instance.GetStoreData(functionId).items;
        else
            itemsString = DesignTableMgr.Instance.GetStoreEventData(functionId).items;

        //get items to itemlist and stors it to storeItemRow
        if (!string.IsNullOrEmpty(itemsString))
        {
            string[] strs = itemsString.Split(',');
            foreach (string str in strs)
            {
                itemList.Add(Convert.ToUInt32(str));
            }

            foreach (uint item in itemList)
            {
                itemRowList.Add(DesignTableMgr.Instance.GetStoreItemData(item));
            }
        }
        return itemRowList;
    }

    /// <summary>
    /// Same parsing as GetItemList but over bCPrices, the bonus-card price item ids.
    /// </summary>
    List<StoreItemRow> GetBonusItemList(Function function, uint functionId)
    {
        string itemsString;
        List<uint> itemList = new List<uint>();
        List<StoreItemRow> itemRowList = new List<StoreItemRow>();

        //get items from storeRow or storeEventRow
        if (function != ProcShop.Function.EVENT)
            itemsString = DesignTableMgr.Instance.GetStoreData(functionId).bCPrices;
        else
            itemsString = DesignTableMgr.Instance.GetStoreEventData(functionId).bCPrices;

        //get items to itemlist and stors it to storeItemRow
        if (!string.IsNullOrEmpty(itemsString))
        {
            string[] strs = itemsString.Split(',');
            foreach (string str in strs)
            {
                itemList.Add(Convert.ToUInt32(str));
            }

            foreach (uint item in itemList)
            {
                itemRowList.Add(DesignTableMgr.Instance.GetStoreItemData(item));
            }
        }
        return itemRowList;
    }

    /// <summary>
    /// Deducts amount from the currency named by typeNum when the balance covers it and reports
    /// success, e.g. bean 100 and amount 30 leaves 70 and returns true, amount 150 leaves 100 and
    /// returns false; an unknown type changes nothing and returns false.
    /// </summary>
    bool Pay(int typeNum, int amount)
    {
        bool isUsed = false;

        switch (typeNum)
        {
            //meterialge扣除
            case 3:
                //bean
                if (PlayerData.instance.bean >= amount)
                {
                    PlayerData.instance.bean -= amount;
                    isUsed = true;
                }
                else isUsed = false;
                break;
            case 2:
                //gem
                if (PlayerData.instance.ruby >= amount)
                {
                    PlayerData.instance.ruby -= amount;
                    isUsed = true;
                }
                else isUsed = false;
                break;
            case 6:
                //coupon
                if (PlayerData.instance.coupon >= amount)
                {
                    PlayerData.instance.coupon -= amount;
                    isUsed = true;
                }
                else isUsed = false;
                break;
            case 1:
                //gold
                if (PlayerData.instance.gold >= amount)
                {
                    PlayerData.instance.gold -= amount;
                    isUsed = true;
                }
                else isUsed = false;
                break;
            default:
                break;
        }

        return isUsed;
    }

    #endregion

    #region feuture

    /// <summary>
    /// Packs each bonus dictionary into PlayerData as [card, expiry, store id] lists; a count
    /// mismatch between a card dictionary and its expiry dictionary logs an error and returns, so a
    /// common mismatch also skips the event list.
    /// </summary>
    public void SaveBonusCardData()
    {
        if (shopBonusCardList.Count != shopBonusCardExpiredTimeList.Count)
        {
            string tmpArgs_str = "Error: Common's BonusCardInfo is not correct!";
            Debug.LogError(tmpArgs_str);
            return;
        }

        List<ArrayList> commonBonusCardInfoList = new List<ArrayList>();
        commonBonusCardInfoList.Clear();

        foreach (KeyValuePair<int, PC> bonusCardInfo in shopBonusCardList)
        {
            PC bonusCard = bonusCardInfo.Value;
            int expiredTime = shopBonusCardExpiredTimeList[bonusCardInfo.Key];
            int storeId = bonusCardInfo.Key;

            ArrayList _arrayList = new ArrayList();
            _arrayList.Add(bonusCard);
            _arrayList.Add(expiredTime);
            _arrayList.Add(storeId);

            commonBonusCardInfoList.Add(_arrayList);
        }

        PlayerData.instance.commonBonusCardInfoList = commonBonusCardInfoList;

        if (activeBonusCardList.Count != activeBonusCardExpiredTimeList.Count)
        {
            string tmpArgs_str = "Error: Active's BonusCardInfo is not correct!";
            Debug.LogError(tmpArgs_str);
            return;
        }

        List<ArrayList> eventBonusCardInfoList = new List<ArrayList>();
        eventBonusCardInfoList.Clear();

        foreach (KeyValuePair<int, PC> bonusCardInfo in activeBonusCardList)
        {
            PC bonusCard = bonusCardInfo.Value;
            int expiredTime = activeBonusCardExpiredTimeList[bonusCardInfo.Key];
            int storeId = bonusCardInfo.Key;

            ArrayList _arrayList = new ArrayList();
            _arrayList.Add(bonusCard);
            _arrayList.Add(expiredTime);
            _arrayList.Add(storeId);

            eventBonusCardInfoList.Add(_arrayList);
        }

        PlayerData.instance.eventBonusCardInfoList = eventBonusCardInfoList;

    }

    /// <summary>
    /// Back button: from the main list it leaves for the main page, from any other page it returns
    /// to the main list.
    /// </summary>
    public void OnSelectLeftBtn()
    {
        if (now_WindowType == ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW)
        {
            ArrayList list = new ArrayList();            
            MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, list);
        }
        else
        {
            SwitchToFunctionWindow();
        }
    }

    /// <summary>
    /// Only acts on the main list, where it sets bUseMyCard and asks BillingManager for a web view
    /// token.
    /// </summary>
    public void OnSelectRightBtn()
    {
        if (now_WindowType == ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW)
        {
            GlobalData.instance.bUseMyCard = true;
            BillingManager.RequestGetWebviewUjToken();
        }
  
    }

    /// <summary>
    /// Shows the current store's bonus card, if one exists, in an info popup whose dismissal runs
    /// the given callback; with no bonus card the callback runs immediately.
    /// </summary>
    public void CheckBonusCard(ProcShop.CB_CheckBonusCard cb_CheckBonusCard)
    {
        _callBackFuncCheckBonus = cb_CheckBonusCard;
        bool isContain = false;
        PC bonusCard = null;

        if (now_FunctionType == ProcShop.Function.COMMON && shopBonusCardList != null)
        {
            if (shopBonusCardList.ContainsKey(now_StoreId))
            {
                isContain = true;
                bonusCard = shopBonusCardList[now_StoreId];
            }  
        }
        else if (now_FunctionType == ProcShop.Function.EVENT && activeBonusCardList != null)
        {
            if (activeBonusCardList.ContainsKey(now_StoreId))
            {
                isContain = true;
                bonusCard = activeBonusCardList[now_StoreId];
            }         
            
        }

        if (isContain)
        {
            OpenBonusCardInfoPopup(bonusCard, new CB_messageBoxBtn(CallBackFuncCheckBonus));
        }
        else
        {
            CallBackFuncCheckBonus();        
        }
        
    }

    /// <summary>
    /// Runs the stored continuation and clears it, so a repeated button press or second call does
    /// nothing.
    /// </summary>
    void CallBackFuncCheckBonus(DefConst.MsgBoxBtnID clickBtnID = 0){

        if( _callBackFuncCheckBonus == null )
         return;
        _callBackFuncCheckBonus();
        _callBackFuncCheckBonus = null;
        
    }

    #region OnSelectShop

    /// <summary>
    /// Keys look like "Shop3" or "Active12"; Trim removes any of the listed letters from both ends,
    /// leaving the digits "3" or "12", and Convert.ToInt32 throws if anything else remains.
    /// </summary>
    public void OnClickFunctionItem(string stringKey)
    {
        if (stringKey.Contains("Shop"))
        {
            string typeTrim = "Shop";
            int shopId = Convert.ToInt32(stringKey.Trim(typeTrim.ToCharArray()));
            OnSelectShop(shopId);
        }
        else if (stringKey.Contains("Active"))
        {
            string typeTrim = "Active";
            int activeId = Convert.ToInt32(stringKey.Trim(typeTrim.ToCharArray()));
            OnSelectActive(activeId);
        }
        else
        {
            string msg = string.Format("The type is not exist! (StringKey:{0})", stringKey);
            Debug.LogError(msg);
        }
    }

    /// <summary>
    /// Routes a shop id to its purchase flow; the ids match the ShopFunction values.
    /// </summary>
    void OnSelectShop(int shopId)
    {
        switch (shopId)
        {
            case 1://buy Ruby
                BuyRuby();
                break;
            case 2://get Card By Bean
                GetCardByBean((uint)shopId);
                break;
            case 3://get Card By ruby
                GetCardByRuby((uint)shopId);
                break;
            case 4://buy AP
                BuyAP((uint)shopId);
                break;
            case 5://buy Card Limit
                BuyCardLimit((uint)shopId);
                break;
            case 6://buy Equipment Limit
                BuyEquipmentLimit((uint)shopId);
                break;
            case 7://buy Friend Limit
                BuyFriendLimit((uint)shopId);
                break;
            default:
                string msg = string.Format("The type is not exist! (type id:{0})", shopId);
                Debug.LogError(msg);
                break;
        }
    }

    /// <summary>
    /// Only requests the goods list; CB_GetGemGoods continues once the list arrives.
    /// </summary>
    void BuyRuby()
    {
        BillingManager.RequestGetStoreGoodsListFromServer(1, true, CB_GetGemGoods);
    }

    /// <summary>
    /// Drawing is routed through the bonus-card check first, so an existing bonus card for this
    /// store must be handled before the draw popup opens.
    /// </summary>
    void GetCardByBean(uint shopId)
    {
        now_FunctionType = Function.COMMON;
        now_StoreId = (int)shopId;

        CheckBonusCardBeforeBuyCard(OpenBuyCardPopup);
    }

    void GetCardByRuby(uint shopId)
    {
        now_FunctionType = Function.COMMON;
        now_StoreId = (int)shopId;

        CheckBonusCardBeforeBuyCard(OpenBuyCardPopup);
    }

    /// <summary>
    /// Builds two synthetic rows, position 0 for beans (type 3) and position 1 for rubies (type 2),
    /// so popup buttons BTN1 and BTN2 reach the bean and ruby branches of BuyEnergy.
    /// </summary>
    void BuyAP(uint shopId)
    {
        List<StoreItemRow> _itemlist = new List<StoreItemRow>()
        {
            new StoreItemRow(),
            new StoreItemRow()
        };

        List<StoreItemRow> itemList = _itemlist;
        itemList[0].id = 0;
        itemList[0].type = 3;
        itemList[0].amount = buyEnergy_Bean_Cost;
        itemList[1].id = 1;
        itemList[1].type = 2;
        itemList[1].amount = buyEnergy_Ruby_Cost;

        // Remaining bean purchases, e.g. a cap of 5 with 2 used shows 3; rubies have no shown
        // quota, so the second info slot is null.
        int beanCount = buyEnergy_BeanCount_Max - energy_CountByBean;       //bean can be buy times

        bool btnStyle = false;
        string title = DefConst.DefString.BuyAP;
        string iconName = DesignTableMgr.Instance.GetStoreData(shopId).icon;
        string[] infoBoardIcon = new string[] { "iat103", null };
        string[] infoBoardText = new string[] { DefConst.DefString.TodayLimitTimes + beanCount.ToString(), null };

        now_FunctionType = ProcShop.Function.COMMON;
        now_StoreId = (int)shopId;
        now_StoreItem = itemList;
        OpenShopPopUp(itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText, BuyEnergy);
    }

    /// <summary>
    /// Same two-row layout as BuyAP, with remaining counts for both currencies; the 5 in the title
    /// matches the 5 that CB_BuyCardLimit adds.
    /// </summary>
    void BuyCardLimit(uint shopId)
    {
        List<StoreItemRow> _itemlist = new List<StoreItemRow>() 
        {
            new StoreItemRow(),
            new StoreItemRow()
        };

        List<StoreItemRow> itemList = _itemlist;
        itemList[0].id = 0;
        itemList[0].type = 3;
        itemList[0].amount = buyCardLimit_Bean_Cost;
        itemList[1].id = 1;
        itemList[1].type = 2;
        itemList[1].amount = buyCardLimit_Ruby_Cost;


        int beanCount = buyCardLimit_BeanCount_Max - card_CountByBean;      //bean can be buy times
        int gemCount = buyCardLimit_RubyCount_Max - card_CountByGem;        //gem can be buy times

        bool btnStyle = false;
        string title = string.Format(DefConst.DefString.ExtendCardlimit, 5);
        string iconName = DesignTableMgr.Instance.GetStoreData(shopId).icon;
        string[] infoBoardIcon = new string[] { "iat103", "iat102" };     //豆子 and 寶石
        string[] infoBoardText = new string[] { DefConst.DefString.AddQuotaTimes + beanCount.ToString(), DefConst.DefString.AddQuotaTimes + gemCount.ToString() };

        now_FunctionType = ProcShop.Function.COMMON;
        now_StoreId = (int)shopId;
        now_StoreItem = itemList;
        OpenShopPopUp(itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText, BuyCardLimit);
    }

    /// <summary>
    /// Same layout as BuyCardLimit for the equipment limit.
    /// </summary>
    void BuyEquipmentLimit(uint shopId)
    {
        List<StoreItemRow> _itemlist = new List<StoreItemRow>() 
        {
            new StoreItemRow(),
            new StoreItemRow()
        };

        List<StoreItemRow> itemList = _itemlist;
        itemList[0].id = 0;
        itemList[0].type = 3;
        itemList[0].amount = buyEquipmentLimit_Bean_Cost;
        itemList[1].id = 1;
        itemList[1].type = 2;
        itemList[1].amount = buyEquipmentLimit_Ruby_Cost;

        int beanCount = buyEquipmentLimit_BeanCount_Max - equipment_CountByBean;    //bean can be buy times
        int gemCount = buyEquipmentLimit_RubyCount_Max - equipment_CountByGem;      //gem can be buy times

        bool btnStyle = false;
        string title = string.Format(DefConst.DefString.ExtendEquipmentlimit, 5);
        string iconName = DesignTableMgr.Instance.GetStoreData(shopId).icon;
        string[] infoBoardIcon = new string[] { "iat103", "iat102" };     //豆子 and 寶石
        string[] infoBoardText = new string[] { DefConst.DefString.AddQuotaTimes + beanCount.ToString(), DefConst.DefString.AddQuotaTimes + gemCount.ToString() };

        now_FunctionType = ProcShop.Function.COMMON;
        now_StoreId = (int)shopId;
        now_StoreItem = itemList;
        OpenShopPopUp(itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText, BuyEquipmentLimit);
    }

    /// <summary>
    /// Same layout as BuyCardLimit for the friend limit.
    /// </summary>
    void BuyFriendLimit(uint shopId)
    {
        List<StoreItemRow> _itemlist = new List<StoreItemRow>() 
        {
            new StoreItemRow(), 
            new StoreItemRow()
        };

        List<StoreItemRow> itemList = _itemlist;
        itemList[0].id = 0;
        itemList[0].type = 3;               //bean
        itemList[0].amount = buyFriendLimit_Bean_Cost;
        itemList[1].id = 1;
        itemList[1].type = 2;               //gem
        itemList[1].amount = buyFriendLimit_Ruby_Cost;

        int beanCount = buyFriendLimit_BeanCount_Max - friend_CountByBean;      //bean can be buy times
        int gemCount = buyFriendLimit_RubyCount_Max - friend_CountByGem;        //gem can be buy times

        bool btnStyle = false;
        string title = string.Format(DefConst.DefString.ExtendFriendlimit, 5);
        string iconName = DesignTableMgr.Instance.GetStoreData(shopId).icon;
        string[] infoBoardIcon = new string[] { "iat103", "iat102" };     //豆子 and 寶石
        string[] infoBoardText = new string[] { DefConst.DefString.AddQuotaTimes + beanCount.ToString(), DefConst.DefString.AddQuotaTimes + gemCount.ToString() };

        now_FunctionType = ProcShop.Function.COMMON;
        now_StoreId = (int)shopId;
        now_StoreItem = itemList;
        OpenShopPopUp(itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText,BuyFriendLimit);
    }
    #endregion

    /// <summary>
    /// Event stores follow the common draw flow but with EVENT, so event design rows and
    /// activeBonusCardList are used.
    /// </summary>
    void OnSelectActive(int activeId)
    {
        now_FunctionType = ProcShop.Function.EVENT;
        now_StoreId = activeId;

        CheckBonusCardBeforeBuyCard(OpenBuyCardPopup);
    }

    #endregion

    #region feuture BasicData

    /// <summary>
    /// Locks key input under "ShopInfo" and opens the info popup matching the entry;
    /// CloseShopInfoPopUp releases the lock.
    /// </summary>
    public void OnClickFunctionIcon(string stringKey)
    {
        MainBaseBehaviour.procMgr.LockKeyInput("ShopInfo");
        switch (stringKey)
        {
            case "Shop1":
                //Buy Ruby
                _shopInfoPopupWnd.ShowBuyRubyInfo();
                break;
            case "Shop2":
                //Buy Bean
                _shopInfoPopupWnd.ShowBuyBeanInfo();
                break;
            case "Shop3":
                //Get Card By Ruby
                _shopInfoPopupWnd.ShowShopDrawingCardProbInfo();
                break;
            case "Shop4":
                //Buy AP
                _shopInfoPopupWnd.ShowBuyAPInfo();
                break;
            case "Shop5":
                //Buy Card Limit
                _shopInfoPopupWnd.ShowBuyCardLimitInfo();
                break;
            case "Shop6":
                //Buy Equipment Limit
                _shopInfoPopupWnd.ShowBuyEquipmentLimitInfo();
                break;
            case "Shop7":
                //Buy Friend Limit
                _shopInfoPopupWnd.ShowBuyFriendLimitInfo();
                break;
            default:
                break;
        }
    }

    #endregion

    #region feuture BuyRuby

    public void OnClickBuyRubyIcon(string stringKey){}

    /// <summary>
    /// Hands the chosen goods id to BillingManager; the result comes back as a billing reply.
    /// </summary>
    public void OnClickBuyRubyItem(int goodsID)
    {
        BillingManager.RequestPurchaseProduct(goodsID);
    }
    #endregion

    #region feuture GetCardPerformance

    /// <summary>
    /// Opens card info for the drawn card at position key and marks isFromCardInfo so the shop
    /// returns to the performance afterwards.
    /// </summary>
    public void OnClickIcon(int key)
    {
        OpenCardInfo(cardDataList[key], DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE, eProcID.CardList_ViewCardInfo, DefConst.CardInfoOpenWndType.CARDINFO);
    }

    /// <summary>
    /// Draws again from the store last used, through the same bonus-card check, since
    /// now_FunctionType and now_StoreId still hold it.
    /// </summary>
    public void OnClickAgainBtn()
    {
        CheckBonusCardBeforeBuyCard(OpenBuyCardPopup);
    }

    #endregion

    #endregion

    #region Open PopUp

    /// <summary>
    /// If the current store has a bonus card, opens the bonus purchase popup with its price rows
    /// plus a give-up row and leaves the stored continuation unrun; otherwise runs the continuation
    /// once and clears it.
    /// </summary>
    void CheckBonusCardBeforeBuyCard(ProcShop.CB_CheckBonusCard cb_CheckBonusCard = null)
    {
        string msg = string.Format("now_FunctionType:{0},now_StoreId:{1}", now_FunctionType, now_StoreId);

        _callBackFuncCheckBonus = cb_CheckBonusCard;

        //確認Bonus卡片是否已存在
        bool isContain = false;

        // For any value other than COMMON or EVENT this empty dictionary stays in use, so no bonus
        // card is found and the continuation runs.
        Dictionary<int, PC> bonusCardList = new Dictionary<int, PC>();

        if (now_FunctionType == Function.COMMON)
        {
            bonusCardList = shopBonusCardList;
        }
        else if (now_FunctionType == Function.EVENT)
        {
            bonusCardList = activeBonusCardList;
        }
        else
        {
            msg = string.Format("now_FunctionType is not a correct value.(now_FunctionType:{0})",now_FunctionType);
        }

        if (bonusCardList.ContainsKey(now_StoreId))
        {
            isContain = true;
        }

        if (isContain)
        {
            List<StoreItemRow> _itemList = GetBonusItemList(now_FunctionType, (uint)now_StoreId); ;
            now_BonusItem = _itemList;

            //放棄卡片
            StoreItemRow quitBonusCardData = new StoreItemRow();
            quitBonusCardData.id = 0;
            quitBonusCardData.title = DefConst.DefString.Giveup;
            quitBonusCardData.type = 0;
            now_BonusItem.Add(quitBonusCardData);

            OpenBuyBonusCardPopup(bonusCardList[now_StoreId], now_BonusItem, BuyBonusCard);
        }
        else
        {
            if( _callBackFuncCheckBonus == null )
             return;
            _callBackFuncCheckBonus();
            _callBackFuncCheckBonus = null;
        }
        
       
    }

    /// <summary>
    /// Loads the item rows of the current store into now_StoreItem and opens the draw popup: common
    /// store 2 is the bean draw, common store 3 the gem draw, and any other common id only logs an
    /// error; event stores take their title from the strings table.
    /// </summary>
    void OpenBuyCardPopup()
    {
        List<StoreItemRow> _itemList = GetItemList(now_FunctionType, (uint)now_StoreId);
        now_StoreItem = _itemList;
        
        bool btnStyle = true;
        string title = null;
        string iconName = null;

        if (now_FunctionType == Function.COMMON)
        {
            //order
            if (now_StoreId == 2)
            {
                //bean card(order:2)
                title = DefConst.DefString.GetCardByBean;
                iconName = DesignTableMgr.Instance.GetStoreData((uint)now_StoreId).icon;
                string[] infoBoardIcon = new string[] { "iat103", null };
                // The balance is prefixed with an NGUI colour tag inside the NowAmount format.
                string[] infoBoardText = new string[] { string.Format(DefConst.DefString.NowAmount, "[7AFFFF]" + PlayerData.instance.bean), null };
                OpenShopPopUp(_itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText, BuyCardPackage);
            }
            else if (now_StoreId == 3)
            {
                //gem card(order:3)
                title = DefConst.DefString.GetCardByGem;
                iconName = DesignTableMgr.Instance.GetStoreData((uint)now_StoreId).icon;
                string[] infoBoardIcon = new string[] { "iat102", null };
                string[] infoBoardText = new string[] { string.Format(DefConst.DefString.NowAmount, "[7AFFFF]" + PlayerData.instance.ruby), DefConst.DefString.defaultStr0310 };    //"每10抽至少1個"
                // The gem popup passes toMoveText1ToMiddle false and toMoveText2ToMiddle true.
                OpenShopPopUp(_itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText, BuyCardPackage, false, true);
            }
            else
            {
                string msgImpl = string.Format("now_StoreId is not a correct value.(now_StoreId:{0})", now_StoreId);
                Debug.LogError(msgImpl);
            }
        }
        else if (now_FunctionType == Function.EVENT)
        {
            StoreEventRow storeEventRow = DesignTableMgr.Instance.GetStoreEventData(Convert.ToUInt32(now_StoreId));
            title = DesignTableMgr.Instance.GetOthersStrData(Convert.ToUInt32(storeEventRow.title)).stringName;
            iconName = "cp001a";
            // Event popups pass two-slot arrays with null entries, so no info icons or texts are
            // shown.
            string[] infoBoardIcon = new string[2];
            string[] infoBoardText = new string[2];
            OpenShopPopUp(_itemList, title, iconName, btnStyle, infoBoardIcon, infoBoardText, BuyCardPackage);
        }
        else
        {
            string msgImpl = string.Format("now_FunctionType is not a correct value.(now_FunctionType:{0})", now_FunctionType);
            Debug.LogError(msgImpl);
        }

    }

    /// <summary>
    /// Packs the card, the whole draw list and the display modes for the card-info proc and pushes
    /// it, so leaving card info comes back to this shop.
    /// </summary>
    void OpenCardInfo(PC showData, DefConst.CardInfoOpenType cardInfoOpenType, eProcID procID_, DefConst.CardInfoOpenWndType cardInfoWndType)
    {
        isFromCardInfo = true;
        ArrayList sendList = new ArrayList();
        sendList.Add(DefConst.CardInfoParamType.SHOP);
        sendList.Add(showData);
        sendList.Add(cardDataList);
        sendList.Add(cardInfoOpenType);
        sendList.Add(cardInfoWndType);
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(procID_, sendList);
    }

    #endregion

    #region BasicShopRoom

    /// <summary>
    /// Locks input, animates the current page out (through leavePerformance when on the
    /// performance), and lets ReallySwitchToFunctionWindow finish the switch.
    /// </summary>
    public void SwitchToFunctionWindow()
    {
        BeforeTransformSceneLockInput();
        
        if (now_WindowType != WindowOpenType.SHOP_GETCARD_PERFORMANCE)
        {
            _shopWnd.transformSceneOut(ReallySwitchToFunctionWindow);
        }
        else
        {
            isPerformanceFinish = false;
            _shopPerformanceWnd.leavePerformance(ReallySwitchToFunctionWindow);
        }
    }

    /// <summary>
    /// Same transition as SwitchToFunctionWindow, ending on the ruby page.
    /// </summary>
    public void SwitchToBuyRubyWindow()
    {
        BeforeTransformSceneLockInput();
      
        if (now_WindowType != WindowOpenType.SHOP_GETCARD_PERFORMANCE)
        {
            _shopWnd.transformSceneOut(ReallySwitchToBuyRubyWindow);
        }
        else
        {
            isPerformanceFinish = false;
            _shopPerformanceWnd.leavePerformance(ReallySwitchToBuyRubyWindow);
        }
    }

    /// <summary>
    /// Called only from the list window, so it always leaves through _shopWnd;
    /// ReallySwitchToGetCardPerformance unlocks input.
    /// </summary>
    public void SwitchToGetCardPerformance()
    {
        MainBaseBehaviour.procMgr.LockInput();
        _shopWnd.transformSceneOut(ReallySwitchToGetCardPerformance);
    }

    /// <summary>
    /// The window type is set before setPage and InvokeController so the page and the countdown
    /// reflect the main list.
    /// </summary>
    private void ReallySwitchToFunctionWindow()
    {
        now_WindowType = WindowOpenType.SHOP_FUNCTION_WINDOW;
        _shopWnd.setPage();
        InvokeController();
        _shopWnd.transformSceneIn(AfterTransformSceneUnlockInput);
    }

    /// <summary>
    /// InvokeController stops the countdown here because this is not the main list; the pre-deposit
    /// notices start before the page animates in.
    /// </summary>
    private void ReallySwitchToBuyRubyWindow()
    {
        now_WindowType = WindowOpenType.SHOP_BUY_RUBY_WINDOW;
        _shopWnd.setPage();
        InvokeController();
        ShowFirstDepositInfo();
        _shopWnd.transformSceneIn(AfterTransformSceneUnlockInput);
    }

    /// <summary>
    /// Prepares the performance window with the drawn cards, the owned-id snapshot and its
    /// callbacks, then starts the animation once the page is in.
    /// </summary>
    private void ReallySwitchToGetCardPerformance()
    {
        now_WindowType = WindowOpenType.SHOP_GETCARD_PERFORMANCE;

        isPerformanceFinish = false;
        // During the tutorial a custom title with no side buttons is shown instead of the normal
        // performance title.
        if (PlayerData.instance.educationMgr.NowHasEducation)
        {
            MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DesignTableMgr.Instance.GetOthersStrData(339).stringName,
                                                            DefConst.TitleBtnType.NONE,
                                                            DefConst.TitleBtnType.NONE,
                                                            OnSelectLeftBtn);
        }
        else
        {
            _shopWnd.setTitleInfo(now_WindowType);
        }
        
        _shopPerformanceWnd.InitPerformanceWnd();

        _shopPerformanceWnd.SettingPerformanceData(cardDataList,
                                                haveCardIDList,
                                                OnClickIcon,
                                                PerformEnd,
                                                DefConst.DefString.BuyCardAgain,
                                                OnClickAgainBtn);
        _shopWnd.transformSceneIn(StartPerformance);

        // Input is unlocked right after the fade-in is requested, not when it finishes.
        MainBaseBehaviour.procMgr.UnLockInput();

    }

    public void StartPerformance()
    {
        _shopPerformanceWnd.ShowPerformanceAction1();
    }

    /// <summary>
    /// During the tutorial the countdown is re-checked and the performance leaves on its own;
    /// otherwise any bonus card is shown first and ShowBtn runs once that check ends.
    /// </summary>
    private void PerformEnd()
    {
        isPerformanceFinish = true;

        _shopWnd.setTitleInfo(WindowOpenType.SHOP_GETCARD_PERFORMANCE);

        //檢查Bonus卡是否存在
        if (PlayerData.instance.educationMgr.NowHasEducation)
        {
            InvokeController();
            Main.Instance.StartCoroutine(_shopPerformanceWnd.LeavePerformProcess());
        }
        else
        {
            CheckBonusCard(_shopPerformanceWnd.ShowBtn);
            MainBaseBehaviour.procMgr.ShowAchievementComplete();
        }
        

    }

    /// <summary>
    /// Locks both the proc manager and the list window; AfterTransformSceneUnlockInput releases
    /// both once a page has animated in.
    /// </summary>
    private void BeforeTransformSceneLockInput()
    {
        MainBaseBehaviour.procMgr.LockInput();
        _shopWnd.LockInput();
    }

    private void AfterTransformSceneUnlockInput()
    {
        MainBaseBehaviour.procMgr.UnLockInput();
        _shopWnd.UnlockInput();
    }

    #endregion  BasicShopRoom

    #region BuyRuby

    /// <summary>
    /// Calls written as BuyRuby() bind to the parameterless overload that requests the goods list,
    /// because C# prefers a candidate needing no default arguments; this overload is reached only
    /// as a delegate or with an explicit button id.
    /// </summary>
    void BuyRuby(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:
                MainBaseBehaviour.procMgr.ShowMsgBox(null,
                              DefConst.DefString.UnderConstruction,
                              new string[] { DefConst.DefString.Confirm });
                break;
            case DefConst.MsgBoxBtnID.BTN2:
                break;
            default:
                break;
        }
    }

    #endregion

    #region Recharge

    /// <summary>
    /// BTN1 buys with beans under the daily quota, BTN2 with rubies; each checks balance and
    /// refuses when energy is already full, then records now_CostType before sending the request (2
    /// for beans, 1 for rubies).
    /// </summary>
    void BuyEnergy(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (energy_CountByBean < buyEnergy_BeanCount_Max)
                {
                    if (PlayerData.instance.bean < buyEnergy_Bean_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.NoEnoughBean,
                            new string[] { DefConst.DefString.Confirm });
                    }
                    else if (PlayerData.instance.ep < PlayerData.instance.epMax)
                    {
                        now_CostType = CostType.BEAN;

                        //送出network申請
                        NetRequest.instance.requestBuyEnergy(2);
                    }
                    else
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.CancelBuyAp_FullAp,
                            new string[] { DefConst.DefString.Confirm });
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddEnergyBeanQuotaLimit,
                        new string[] { DefConst.DefString.Confirm });
                }
                break;
            case DefConst.MsgBoxBtnID.BTN2:

                if (PlayerData.instance.ruby < buyEnergy_Ruby_Cost)
                {
                    // The first button of this box (GoDeposit) leads through AfterNoEnoughGem to
                    // the ruby page.
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.NoEnoughGem,
                        new string[] { DefConst.DefString.GoDeposit, DefConst.DefString.Close },
                        AfterNoEnoughGem);
                }
                else if (PlayerData.instance.ep < PlayerData.instance.epMax)
                {
                    now_CostType = CostType.RUBY;

                    //送出network申請
                    NetRequest.instance.requestBuyEnergy(1);
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.CancelBuyAp_FullAp,
                        new string[] { DefConst.DefString.Confirm });
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same checks as BuyEnergy without the full-energy test, with a quota per currency; the reply
    /// is applied in CB_BuyCardLimit.
    /// </summary>
    void BuyCardLimit(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (card_CountByBean < buyCardLimit_BeanCount_Max)
                {
                    if (PlayerData.instance.bean < buyCardLimit_Bean_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.NoEnoughBean,
                            new string[] { DefConst.DefString.Confirm });
                    }
                    else
                    {
                        now_CostType = CostType.BEAN;

                        //送出network申請
                        NetRequest.instance.requestBuyCardLimit(2);
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddQuotaCardLimitByBean,
                        new string[] { DefConst.DefString.Confirm });
                }
                break;
            case DefConst.MsgBoxBtnID.BTN2:

                if (card_CountByGem < buyCardLimit_RubyCount_Max)
                {
                    if (PlayerData.instance.ruby < buyCardLimit_Ruby_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.NoEnoughGem,
                            new string[] { DefConst.DefString.GoDeposit, DefConst.DefString.Close },
                            AfterNoEnoughGem);
                    }
                    else
                    {
                        now_CostType = CostType.RUBY;

                        //送出network申請
                        NetRequest.instance.requestBuyCardLimit(1);
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddQuotaCardLimitByGem,
                        new string[] { DefConst.DefString.Confirm });
                }

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same structure as BuyCardLimit for the equipment limit.
    /// </summary>
    void BuyEquipmentLimit(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (equipment_CountByBean < buyEquipmentLimit_BeanCount_Max)
                {
                    if (PlayerData.instance.bean < buyEquipmentLimit_Bean_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.NoEnoughBean,
                            new string[] { DefConst.DefString.Confirm });
                    }
                    else
                    {
                        now_CostType = CostType.BEAN;

                        //送出network申請
                        NetRequest.instance.requestBuyEquipmentLimit(2);
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddQuotaBagLimitByBean,
                        new string[] { DefConst.DefString.Confirm });
                }
                break;
            case DefConst.MsgBoxBtnID.BTN2:

                if (equipment_CountByGem < buyEquipmentLimit_RubyCount_Max)
                {
                    if (PlayerData.instance.ruby < buyEquipmentLimit_Ruby_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                           DefConst.DefString.NoEnoughGem,
                           new string[] { DefConst.DefString.GoDeposit, DefConst.DefString.Close },
                           AfterNoEnoughGem);
                    }
                    else
                    {
                        now_CostType = CostType.RUBY;

                        //送出network申請
                        NetRequest.instance.requestBuyEquipmentLimit(1);
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddQuotaBagLimitByGem,
                        new string[] { DefConst.DefString.Confirm });
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same structure as BuyCardLimit for the friend limit.
    /// </summary>
    void BuyFriendLimit(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:

                if (friend_CountByBean < buyFriendLimit_BeanCount_Max)
                {
                    if (PlayerData.instance.bean < buyFriendLimit_Bean_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.NoEnoughBean,
                            new string[] { DefConst.DefString.Confirm });
                    }
                    else
                    {
                        now_CostType = CostType.BEAN;

                        //送出network申請
                        NetRequest.instance.requestBuyFriendLimit(2);
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddQuotaFriendLimitByBean,
                        new string[] { DefConst.DefString.Confirm });
                }
                break;
            case DefConst.MsgBoxBtnID.BTN2:

                if (friend_CountByGem < buyFriendLimit_RubyCount_Max)
                {
                    if (PlayerData.instance.ruby < buyFriendLimit_Ruby_Cost)
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                            DefConst.DefString.NoEnoughGem,
                            new string[] { DefConst.DefString.GoDeposit, DefConst.DefString.Close },
                            AfterNoEnoughGem);
                    }
                    else
                    {
                        now_CostType = CostType.RUBY;

                        //送出network申請
                        NetRequest.instance.requestBuyFriendLimit(1);
                    }
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null,
                        DefConst.DefString.ReachAddQuotaFriendLimitByGem,
                        new string[] { DefConst.DefString.Confirm });
                }
                break;
            default:
                break;
        }
    }

    #endregion

    #region Buy Card

    /// <summary>
    /// The clicked position indexes now_StoreItem; the balance is only checked here, and the charge
    /// happens in CB_BuyCardPackage after the reply, so now_CostType and now_ItemId are recorded
    /// before sending.
    /// </summary>
    void BuyCardPackage(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        if ((int)clickBtnID < now_StoreItem.Count)
        {
            StoreItemRow storeItemRow = now_StoreItem[(int)clickBtnID];

            if (storeItemRow != null)
            {
                bool isPay = false;

                switch (storeItemRow.type)
                {
                    case 3://BEAN
                        if (storeItemRow.amount <= PlayerData.instance.bean)
                        {
                            now_CostType = ProcShop.CostType.BEAN;
                            isPay = true;
                        }
                        else
                        {
                            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                                DefConst.DefString.NoEnoughBean,
                                new string[] { DefConst.DefString.Confirm });
                            isPay = false;
                        }
                        break;
                    case 2://RUBY
                        if (storeItemRow.amount <= PlayerData.instance.ruby)
                        {
                            now_CostType = ProcShop.CostType.RUBY;
                            isPay = true;
                        }
                        else
                        {
                            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                                DefConst.DefString.NoEnoughGem,
                                new string[] { DefConst.DefString.GoDeposit, DefConst.DefString.Close },
                                AfterNoEnoughGem);
                            isPay = false;
                        }
                        break;
                    case 1://GOLD
                        if (storeItemRow.amount <= PlayerData.instance.gold)
                        {
                            now_CostType = ProcShop.CostType.GOLD;
                            isPay = true;
                        }
                        else
                        {
                            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                                DefConst.DefString.GoldNotEnough,
                                new string[] { DefConst.DefString.Confirm });
                            isPay = false;
                        }
                        break;
                    case 6://SHOPTICKET
                        if (storeItemRow.amount <= PlayerData.instance.coupon)
                        {
                            now_CostType = ProcShop.CostType.SHOPTICKET;
                            isPay = true;
                        }
                        else
                        {
                            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                                DefConst.DefString.NoEnoughTicket,
                                new string[] { DefConst.DefString.Confirm });
                            isPay = false;
                        }
                        // A row type outside these four cases leaves isPay false and sends
                        // nothing, without a message.
                        break;
                }
                int cardHave = PlayerData.instance.pcMgr.GetPCCount();
                if (isPay)
                {
                    // A draw is allowed while the card count is at most the limit, e.g. limit 100
                    // with 100 cards passes and 101 is refused.
                    if( cardHave <= PlayerData.instance.cardLimit )
                    {
                        isPay = true;
                    }
                    else
                    {
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                           DefConst.DefString.NoEnoughCardSpace,
                           new string[] { DefConst.DefString.Close });

                         isPay = false;
                    }
                    
                }
                
                if (isPay)
                {
                    now_ItemId = storeItemRow.id;
                    NetRequest.instance.requestBuyCardPackage((int)now_FunctionType, now_StoreId, storeItemRow.id);                        
                }
            }
        }
    }

    /// <summary>
    /// Handles the bonus popup button: positions before the final give-up row are price rows and
    /// send a purchase request, the give-up row's position restarts the countdown, and positions
    /// past it ask to confirm giving the card up.
    /// </summary>
    void BuyBonusCard(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        bool isContain = false;
        PC bonusCard = null;

        if (now_FunctionType == Function.COMMON)
        {
            if (shopBonusCardList.ContainsKey(now_StoreId))
            {
                bonusCard = shopBonusCardList[now_StoreId];
                isContain = true;
            }
        }
        else if (now_FunctionType == Function.EVENT)
        {

            if (activeBonusCardList.ContainsKey(now_StoreId))
            {
                bonusCard = activeBonusCardList[now_StoreId];
                isContain = true;
            }
        }

        if (isContain)
        {
            List<StoreItemRow> itemList = now_BonusItem;

            if (itemList != null)
            {
                now_ItemId = (int)clickBtnID;
                // now_ItemId is kept for CB_BuyBonusCard, which reads the same row to charge once
                // the reply arrives.
                if (now_ItemId < itemList.Count - 1)
                {
                    StoreItemRow storeItemRow = itemList[now_ItemId];

                    // Only rows with a positive id are priced; the give-up row has id 0.
                    if (storeItemRow.id > 0)
                    {
                        // Bonus card prices are in beans or gems; the balance of the row's own
                        // currency is checked, the one CB_BuyBonusCard charges.
                        bool isBean = storeItemRow.type == (int)CostType.BEAN;
                        if ((isBean ? PlayerData.instance.bean : PlayerData.instance.ruby) >= storeItemRow.amount)
                        {
                            NetRequest.instance.requestBuyBonusCard((int)now_FunctionType, now_StoreId, storeItemRow.id);
                        }
                        else if (isBean)
                        {
                            MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.NoEnoughBean, new string[] { DefConst.DefString.Confirm });
                        }
                        else
                        {

                            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                                DefConst.DefString.NoEnoughGem,
                                new string[] { DefConst.DefString.GoDeposit, DefConst.DefString.Close },
                                AfterNoEnoughGem);
                        }
                    }
                }
                else if (now_ItemId == itemList.Count - 1)
                {
                    InvokeController();
                }
                else if (now_ItemId > itemList.Count - 1)
                {
                    StoreItemRow tmpItem = itemList[itemList.Count - 1];

                    if (tmpItem.id == 0)
                    {
                        //放棄卡片
                        MainBaseBehaviour.procMgr.ShowMsgBox(null,
                             DefConst.DefString.DoubleCheckQuitBonusCard,
                             new string[] { DefConst.DefString.Confirm, DefConst.DefString.Cancel },
                             AfterQuitBonusCard);
                    }
                }
            }
            else
            {
                Debug.LogWarning("StoreId: " + now_StoreId + "沒有Bonus相關資料");
            }
        }
        else
        {
            Debug.LogWarning("StoreId: " + now_StoreId + "沒有Bonus卡片資料");
        }
    }

    /// <summary>
    /// BTN1 sends the delete request and removes the bonus entry locally at once, without waiting
    /// for a reply, then redraws timers and re-checks the countdown; BTN2 only re-checks the
    /// countdown.
    /// </summary>
    void AfterQuitBonusCard(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:
                NetRequest.instance.requestDeleteBonusCard((int)now_FunctionType, now_StoreId);

                //將現有的Bonus卡清掉
                if (now_FunctionType == ProcShop.Function.COMMON)
                {
                    shopBonusCardList.Remove(now_StoreId);
                    shopBonusCardExpiredTimeList.Remove(now_StoreId);
                    common_BonusLastTimeList.Remove(now_StoreId);

                    if (shopBonusCardList.Count == 0)
                    {
                        shopBonusCardList.Clear();
                    }
                    if (shopBonusCardExpiredTimeList.Count == 0)
                    {
                        shopBonusCardExpiredTimeList.Clear();
                    }
                    if (common_BonusLastTimeList.Count == 0)
                    {
                        common_BonusLastTimeList.Clear();
                    }
                }
                else if (now_FunctionType == ProcShop.Function.EVENT)
                {
                    activeBonusCardList.Remove(now_StoreId);
                    activeBonusCardExpiredTimeList.Remove(now_StoreId);
                    event_BonusLastTimeList.Remove(now_StoreId);

                    if (activeBonusCardList.Count == 0)
                    {
                        activeBonusCardList.Clear();
                    }
                    if (activeBonusCardExpiredTimeList.Count == 0)
                    {
                        activeBonusCardExpiredTimeList.Clear();
                    }
                    if (event_BonusLastTimeList.Count == 0)
                    {
                        event_BonusLastTimeList.Clear();
                    }
                }
                _shopWnd.setBonusTime();
                InvokeController();
                break;
            case DefConst.MsgBoxBtnID.BTN2:
                InvokeController();
                break;
            default:
                Debug.LogError("ERROR: The MsgBoxBtnID.BTN1 is not exist.");
                break;
        }
    }

    #endregion Buy Card

    /// <summary>
    /// The first button of the no-gems box leads to the ruby page through the goods-list request.
    /// </summary>
    void AfterNoEnoughGem(DefConst.MsgBoxBtnID clickBtnID = 0)
    {
        switch (clickBtnID)
        {
            case DefConst.MsgBoxBtnID.BTN1:
                BuyRuby();
                break;
            default:
                break;
        }

    }

    #region window

    /// <summary>
    /// Accepts at most two info icons and texts; more returns without opening, and only the icon
    /// case logs. Key input stays locked under "ShopPopUp" until CloseShopPopUp, and funcPtr
    /// replaces any earlier handler.
    /// </summary>
    public void OpenShopPopUp(List<StoreItemRow> itemList, string title, string iconName, 
        bool btnStyle = false, string[] infoBoardIconName = null, string[] infoBoardText = null,
        CB_messageBoxBtn funcPtr = null, bool toMoveText1ToMiddle = false, bool toMoveText2ToMiddle = false)
    {

        #region default init

        if (infoBoardIconName != null && infoBoardIconName.Length > 2)
        {
            Debug.LogError("Error.顯示數量 > 2");
            return;
        }
        if (infoBoardText != null && infoBoardText.Length > 2)
        {
            return;
        }

        #endregion

        MainBaseBehaviour.procMgr.LockKeyInput("ShopPopUp");

        _callBackFunc = funcPtr;
        _shopPopupWnd.ShowShopPopUp(itemList, title, iconName, btnStyle, infoBoardIconName, infoBoardText, toMoveText1ToMiddle, toMoveText2ToMiddle);
    }

    /// <summary>
    /// The list already includes the give-up row, so only one price row fits, e.g. two bCPrices
    /// rows plus give-up makes 3 and the popup is not opened.
    /// </summary>
    public void OpenBuyBonusCardPopup(PC bonusCardData, List<StoreItemRow> itemList, CB_messageBoxBtn funcPtr = null)
    {
        if (itemList.Count > 2)
        {
            Debug.LogError("Error.顯示數量 > 2");
            return;
        }

        MainBaseBehaviour.procMgr.LockKeyInput("ShopPopUp");
        _callBackFunc = funcPtr;
        _shopPopupWnd.ShowBuyBonusCardPopup(bonusCardData, itemList);
    }

    /// <summary>
    /// Opens the bonus card info popup under the same "ShopPopUp" key lock; funcPtr runs when its
    /// button is clicked.
    /// </summary>
    public void OpenBonusCardInfoPopup(PC bonusCardData, CB_messageBoxBtn funcPtr = null)
    {
        MainBaseBehaviour.procMgr.LockKeyInput("ShopPopUp");
        _callBackFunc = funcPtr;
        _shopPopupWnd.ShowBonusCardInfoPopup(bonusCardData);
    }

    /// <summary>
    /// Releases the "ShopPopUp" lock taken by the Open*Popup methods.
    /// </summary>
    public void CloseShopPopUp()
    {
        MainBaseBehaviour.procMgr.UnLockKeyInput("ShopPopUp");
        _shopPopupWnd.HidePopUp();
    }

    /// <summary>
    /// Releases the "ShopInfo" lock taken by OnClickFunctionIcon.
    /// </summary>
    public void CloseShopInfoPopUp()
    {
        _shopInfoPopupWnd.HideInfoPopUp();
        MainBaseBehaviour.procMgr.UnLockKeyInput("ShopInfo");
    }

    #endregion

    /// <summary>
    /// Shows the pre-deposit text of the entry at the cursor and advances it; each box's callback
    /// shows the next, e.g. three entries give three boxes and then the cursor returns to 0.
    /// </summary>
    void ShowFirstDepositInfo()
    {
        if (firstDepositDataIndex < firstDepositData.Count)
        {
            int infoID = firstDepositData[firstDepositDataIndex].infoId;
            firstDepositDataIndex++;
            StrFirstDepositRow strRow = DesignTableMgr.Instance.GetFirstDepositStrData((uint)infoID);

            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                strRow.beforeDeposit,
                new string[] { DefConst.DefString.Confirm },
                cbShowFirstDepositInfo);
        }
    }

    /// <summary>
    /// Continues the chain while entries remain and resets the cursor after the last box.
    /// </summary>
    private void cbShowFirstDepositInfo(DefConst.MsgBoxBtnID clickID)
    {
        if (firstDepositDataIndex < firstDepositData.Count)
        {
            int infoID = firstDepositData[firstDepositDataIndex].infoId;
            firstDepositDataIndex++;
            StrFirstDepositRow strRow = DesignTableMgr.Instance.GetFirstDepositStrData((uint)infoID);

            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                strRow.beforeDeposit,
                new string[] { DefConst.DefString.Confirm },
                cbShowFirstDepositInfo);
        }
        else
        {
            firstDepositDataIndex = 0;
        }
    }

    /// <summary>
    /// Expects at least one id in successFirstDepositList; the first id is removed from the design
    /// list, the id list, the success list and PlayerData before its post-deposit text is shown.
    /// </summary>
    void ShowFirstDepositSuccessInfo()
    {
        int infoID = successFirstDepositList[0];

        //remove firstDepositData
        firstDepositData.Remove(firstDepositData.Find(x => x.id == infoID));
        //remove firstDepositIDList
        firstDepositIDList.Remove(infoID);
        //remove successFirstDepositList
        successFirstDepositList.Remove(infoID);
        //remove firstDepositID in PlayerData
        PlayerData.instance.storeDataManager.RemoveFirstDepositID(infoID);

        // The strings row is looked up again through the design table because the local
        // firstDepositData entry has already been removed.
        StrFirstDepositRow strRow = DesignTableMgr.Instance.GetFirstDepositStrData((uint)DesignTableMgr.Instance.GetFirstDepositData((uint)infoID).infoId);

        MainBaseBehaviour.procMgr.ShowMsgBox(null,
            strRow.afterDeposit,
            new string[] { DefConst.DefString.Confirm },
            cbShowFirstDepositSuccessInfo);
    }

    /// <summary>
    /// Repeats the success step for the next id until the list is empty, one box per completed
    /// deposit.
    /// </summary>
    private void cbShowFirstDepositSuccessInfo(DefConst.MsgBoxBtnID clickID)
    {
        if (successFirstDepositList.Count != 0)
        {
            int infoID = successFirstDepositList[0];
            //remove firstDepositData
            firstDepositData.Remove(firstDepositData.Find(x => x.id == infoID));
            //remove firstDepositIDList
            firstDepositIDList.Remove(infoID);
            //remove successFirstDepositList
            successFirstDepositList.Remove(infoID);
            //remove firstDepositID in PlayerData
            PlayerData.instance.storeDataManager.RemoveFirstDepositID(infoID);

            StrFirstDepositRow strRow = DesignTableMgr.Instance.GetFirstDepositStrData((uint)DesignTableMgr.Instance.GetFirstDepositData((uint)infoID).infoId);

            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                strRow.afterDeposit,
                new string[] { DefConst.DefString.Confirm },
                cbShowFirstDepositSuccessInfo);
        }

    }
#endregion

    /// <summary>
    /// Proc-level transitions animate the list window and report completion to the proc manager.
    /// </summary>
    protected override void V_TransformSceneOut()
    {
        _shopWnd.transformSceneOut(MainBaseBehaviour.procMgr.finishTransformSceneOut);
    }
    protected override void V_TransformSceneIn()
    {
        _shopWnd.transformSceneIn(MainBaseBehaviour.procMgr.finishTransformSceneIn);
    }
    protected override void V_LockInput() { _shopWnd.LockInput(); }
    protected override void V_UnlockInput() { _shopWnd.UnlockInput(); }

    /// <summary>
    /// Forwards tutorial button names: "btnCaChya" to the list window, and "btnOneTry" to the popup
    /// window as an empty name; other names are ignored.
    /// </summary>
    public override void SetEducationButton(string name = "")
    {
        switch (name)
        {
            // 點擊百合轉抽卡畫面
            case "btnCaChya":
                _shopWnd.SetEducationButton(name);
                break;

            // 教學第一次轉抽
            case "btnOneTry":
                _shopPopupWnd.SetEducationButton(string.Empty);
                break;

            default:
                break;
        }
    }
}
