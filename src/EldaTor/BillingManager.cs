/*
 * Static billing coordination: it tracks whether platform billing is supported and whether goods
 * info has arrived from the server or the platform. Server requests go through an assignable
 * IBillingManagerNetworkAgent, and initialization, inventory queries and purchases go to
 * GoogleIAB. The expected order is to assign network_agent, then call
 * RequestGetStoreGoodsListFromServer, which clears the flags and stores a one-shot callback. The
 * flags are then set back through the public setters, and after that ConformPlatformBillingSupport
 * can query the inventory. PurchaseProduct2Platform stores the trade ID in PlayerPrefs under
 * "UJ_TradeID", and RequestUpdatePurchaseOrder later reads it back from there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Integer codes for platforms (1 to 3) and for protocol kinds (1 to 4).
/// </summary>
internal class BillingDefinition
{
    public const int PLATFORM_ANDROID = 1;
    public const int PLATFORM_IOS = 2;
    public const int PLATFORM_UJ = 3;

    public const int PROTOCOL_PURCHASE = 1;
    public const int PROTOCOL_VERIFY_GOOGLE_PURCHASE = 2;
    public const int PROTOCOL_UPDATE_PURCHASE = 3;
    public const int PROTOCOL_VERIFY_IOS_PURCHASE = 4;
}

namespace EldaTor
{
    /// <summary>
    /// Billing manager.
    /// </summary>
    public static class BillingManager
    {
        /// <summary>
        /// Null until a caller assigns network_agent; every Request method except the store-list
        /// one calls it with no null check, so it must be set before them.
        /// </summary>
        private static IBillingManagerNetworkAgent _network_agent = null;
        
        public static IBillingManagerNetworkAgent network_agent
        {
            get{ return _network_agent; }
            set{ _network_agent = value; }
        }

        /// <summary>
        /// True exactly when an agent has been assigned.
        /// </summary>
        public static bool IsBillingManagerNetworkAgentActive()
        {
            return _network_agent == null ? false : true;
        }

        /// <summary>
        /// Gates RequestPurchaseProduct and ConformPlatformBillingSupport;
        /// RequestGetStoreGoodsListFromServer resets it to false, so it has to be set true again
        /// after each store-list request.
        /// </summary>
        private static bool _isPlatformBillingSupport = false;
        private static bool _isGetGoodsInfoFromServer = false;
        private static bool _isGetGoodsInfoFromPlatform = false;
        /// <summary>
        /// Only RequestGetStoreGoodsListFromServer writes this, taking its autoAskPlatform
        /// argument, which defaults to true.
        /// </summary>
        private static bool _autoAskPlatform = false;
        /// <summary>
        /// ConformPlatformBillingSupport checks only for null, so an empty array is still passed to
        /// queryInventory.
        /// </summary>
        private static string [] _productIDs = null;
        private static string _googleRSA = null;
        /// <summary>
        /// Created at most once, by InitBillingListener.
        /// </summary>
        public static GameObject BillingListenerObj = null;

        public static bool IsPlatformBillingSupport
        {
            get { return _isPlatformBillingSupport; }
            set { _isPlatformBillingSupport = value; }
        }
        
        public static bool IsGetGoodsInfoFromServer
        {
            get { return _isGetGoodsInfoFromServer; }
            set { _isGetGoodsInfoFromServer = value; }
        }
        
        public static bool IsGetGoodsInfoFromPlatform
        {
            get { return _isGetGoodsInfoFromPlatform; }
            set { _isGetGoodsInfoFromPlatform = value; }
        }

        public static bool AutoAskPlatform
        {
            get { return _autoAskPlatform; }
        }

        public static string[] ProductIDs
        {
            get { return _productIDs; }
            set { _productIDs = value; }
        }

        public static void RequestGetWebviewUjToken()
        {
            // The using block disposes the BatchCmdDeliver as soon as the log line has run, so the
            // batch scope holds only the GetWebviewUjToken command.
            using (new BatchCmdDeliver(eNetCmd_Shared.GetWebviewUjToken)) {
				Debug.Log("net comm RequestUpdatePurchaseOrder<<<<<<<<<");
			}
        }

        /// <summary>
        /// Must be non-empty before InitGoogleIAB, which otherwise only logs a warning and skips
        /// initialization.
        /// </summary>
        public static string GoogleRSA
        {
            get { return _googleRSA; }
            set { _googleRSA = value; }
        }

        /// <summary>
        /// Raises the get goods infos from platform event.
        /// </summary>
        private static event Action<List<GoogleSkuInfo>> CB_GetGoodsInfosFromPlatform;

        /// <summary>
        /// Calls the back geteGoodsInfosFromPlatform.
        /// </summary>
        /// <param name="skus">Skus.</param>
        public static void CallBackGeteGoodsInfosFromPlatform(List<GoogleSkuInfo> skus){
            // The callback fires at most once per registration: it is cleared after invoking, so a
            // second platform reply without a new request does nothing.
            if (null != CB_GetGoodsInfosFromPlatform) {
                CB_GetGoodsInfosFromPlatform(skus);
                CB_GetGoodsInfosFromPlatform = null;
            }
        }

        /// <summary>
        /// Requests the get store goods list from server.
        /// </summary>
        /// <param name="platform">Platform.</param>
        public static void RequestGetStoreGoodsListFromServer(int platform, bool autoAskPlatform = true, Action<List<GoogleSkuInfo>> cbfunc = null){
            // The flags and callback are set before the agent call, so they are reset and stored
            // even when network_agent is null and the resulting NullReferenceException is caught
            // and logged.
            try {
                _isPlatformBillingSupport = false;
                _isGetGoodsInfoFromServer = false;
                _isGetGoodsInfoFromPlatform = false;
                _autoAskPlatform = autoAskPlatform;
                CB_GetGoodsInfosFromPlatform = cbfunc;
                network_agent.RequestGetStoreGoodsList(platform);

            } catch (NullReferenceException e) {
                Debug.LogError(String.Format("network_agent IS NULL! Please assign network_agent first, msg: {0}", e.Message));
            }
        }

        /// <summary>
        /// Requests the purchase product.
        /// </summary>
        /// <param name="item_id">Item_id.</param>
        public static void RequestPurchaseProduct(int item_id){
            // A purchase is refused, with only a log line, unless support has been set true since
            // the last store-list request.
            if(!_isPlatformBillingSupport){
                Debug.Log("交易失敗");
                return;               
            }
            network_agent.RequestPurchaseProduct(item_id);
        }
        
        /// <summary>
        /// Requests the verify purchase receipt.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        public static void RequestVerifyPurchaseReceipt(GooglePurchase purchase){
            // Forwarded as-is, with no check of the flags.
            network_agent.RequestVerifyPurchaseReceipt(purchase);

        }
        
        public static void RequestUpdatePurchaseOrder(string msg){
            // PurchaseProduct2Platform writes this ID; if no purchase was started on this device,
            // or the prefs were cleared, it is empty and nothing is sent to the server.
            string tradeID = PlayerPrefs.GetString("UJ_TradeID", string.Empty);
            if(string.IsNullOrEmpty(tradeID)){
                Debug.Log("robin test ");
                string log = string.Format("_uj_tradeID is Null or empty. (Platform Msg: {0})", msg);
                Debug.LogWarning(log);
                return;
            }
            network_agent.RequestUpdatePurchaseOrder(msg, tradeID);
        }
        
        /// <summary>
        /// Inits the billing listener.
        /// </summary>
        /// <param name="type">Type.</param>
        public static void InitBillingListener(Type type){
            // Only the first call creates the listener; later calls do nothing even with a
            // different type. The object is named after the type, and DontDestroyOnLoad keeps it
            // across scene loads.
            if (BillingListenerObj == null) {
                GameObject obj = new GameObject(type.ToString());
                obj.AddComponent(type);
                BillingListenerObj = obj;
                GameObject.DontDestroyOnLoad(BillingListenerObj);
            }
        }
        
        /// <summary>
        /// Inits the google I.
        /// </summary>
        public static void InitGoogleIAB() {
            if(string.IsNullOrEmpty(_googleRSA)){
                Debug.LogWarning("GoogleRSA is Null or Empty");
                return;
            }
            string log = string.Format("Init GoogleIAB (RSA: {0})",_googleRSA);
            Debug.Log(log);
            GoogleIAB.init( _googleRSA );
        }
        
        /// <summary>
        /// Veryfy psi
        /// </summary>
        public static void ConformPlatformBillingSupport(){
            // The checks run in order (support, server info, product IDs), and the first one that
            // fails logs a warning and returns without querying.
            if(!_isPlatformBillingSupport){
                string log = string.Format("The PlatformBilling is not Support.");
                Debug.LogWarning(log);
                return;
            }
            if(!_isGetGoodsInfoFromServer){
                string log = string.Format("The goods Info from server is not ready!");
                Debug.LogWarning(log);
                return;
            }
            if(_productIDs == null)
            {
                Debug.LogWarning("ProductIDs is Null or Empty");
                return;
            }
            GoogleIAB.queryInventory(_productIDs);
        }
        
        /// <summary>
        /// Purchases the product2 platform.
        /// </summary>
        /// <param name="productID">Product I.</param>
        /// <param name="tradeID">Trade I.</param>
        public static void PurchaseProduct2Platform(string productID, string tradeID){
            //          uj 錢單號
            PlayerPrefs.SetString("UJ_TradeID", tradeID);
            // The trade ID is saved to PlayerPrefs before the platform purchase starts, so
            // RequestUpdatePurchaseOrder can find it later, even after a restart.
            Debug.Log(string.Format("~~!!!!!!! GoogleIAB.purchaseProduct = {0};", productID));
            GoogleIAB.purchaseProduct(productID, tradeID);
        }
    }
}
