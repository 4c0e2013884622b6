/*
 * Turns game actions into outgoing server commands: each public method builds a LitJson JsonData
 * payload from its arguments and passes it, with an eNetCmd or eNetCmd_Shared code, to
 * MainBaseBehaviour.netMgr.sendData. Most methods first check GlobalData.instance.USE_NETWORK.
 * When that is false they call the matching SimulateNetMgr method instead, and some do nothing at
 * all in that mode. Many also call MainBaseBehaviour.procMgr.ShowLoadingCircle, some before that
 * check and some inside it. Apart from the lazily created shared instance the class holds no
 * state, so nothing here ties one call to another, and lists or grids are encoded as JSON objects
 * with string index keys "0", "1", and so on rather than as JSON arrays.
 */
using System.Collections.Generic;
using EldaTor;
using LitJson;
using UnityEngine;

/// <summary>
/// No method here returns a value or waits for a reply. Each one builds its payload and hands it
/// off, or delegates, and returns at once.
/// </summary>
public class NetRequest
{
    /// <summary>
    /// The constructor is public, so code can still create separate instances. Only the instance
    /// property shares a single object.
    /// </summary>
    public NetRequest()
    {

    }

    /// <summary>
    /// Backing field for instance. It is null until the first read of the property.
    /// </summary>
    static NetRequest _netRequest = null;
    public static NetRequest instance
    {
        get{
            // The object is created on the first read and reused afterwards, so every caller of
            // instance gets the same object.
            if (_netRequest == null)
            {
                _netRequest = new NetRequest();
            }
            return _netRequest;
        }
    }

    /// <summary>
    /// The parameters follow the shape of Unity's log callback (message, stack trace, LogType).
    /// Unlike most methods here it does not check USE_NETWORK, so the log is handed to netMgr in
    /// both modes, using the shared SendLogToServer command rather than an eNetCmd code.
    /// </summary>
    public void requestErrorLog(string errorLog, string stackTrace, LogType logType)
    {
        JsonData tempJD = new LitJson.JsonData();
        tempJD["l2s_type"] = 5;
        tempJD["l2s_log"] = errorLog;
        tempJD["l2s_stackTrace"] = stackTrace;

        MainBaseBehaviour.netMgr.sendData(eNetCmd_Shared.SendLogToServer, tempJD, false);
    }

    /// <summary>
    /// The match is an exact, case-sensitive string comparison. Only "showMem" stays local: it runs
    /// showMemory and nothing is sent. Any other string, including an empty one, goes to the server
    /// unchanged under "cmdstr" with the shared GmInstruction command, whatever USE_NETWORK says.
    /// </summary>
    public void requestGMCmd(string cmd_)
    {
        if (cmd_ == "showMem")
        {
            showMemory();
        }
        else
        {
            JsonData tempJD = new JsonData();

            tempJD["cmdstr"] = cmd_;
            MainBaseBehaviour.netMgr.sendData(eNetCmd_Shared.GmInstruction, tempJD, false);
        }
    }

    void showMemory()
    {
    }

    #region Account
    /// <summary>
    /// A request with no payload, so the one-argument sendData overload is used.
    /// </summary>
    public void requestLoadInfo()
    {
        // USE_NETWORK picks the path: true sends the command through netMgr, false hands the call
        // to SimulateNetMgr and sends nothing.
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadInfo();
        }
    }

    /// <summary>
    /// Same two-way pattern as requestLoadInfo, with its own command and simulator method.
    /// </summary>
    public void requestLoadCardInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_CARD_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadCardInfo();
        }
    }

    /// <summary>
    /// Same two-way pattern again: no payload, simulator fallback.
    /// </summary>
    public void requestLoadDeckInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_DECK_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadDeckInfo();
        }
    }

    /// <summary>
    /// A no-payload load of sub-zone info, with a simulator fallback.
    /// </summary>
    public void requestLoadSubZoneInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_SUB_ZONE_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadSubZoneInfo();
        }
    }

    /// <summary>
    /// The else branch is empty, so in simulated mode this call has no effect at all.
    /// </summary>
    public void requestUpdatePlayerCache()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_PLAYER_CACHE);
        }
        else
        {
        }
    }

    /// <summary>
    /// A no-payload check, with a simulator fallback.
    /// </summary>
    public void requestBattleReconnectCheck()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BATTLE_RECONNECT_CHECK);
        }
        else
        {
            SimulateNetMgr.instance.requestBattleReconnectCheck();
        }
    }

    /// <summary>
    /// The payload uses index keys: "0" carries nowStep and "1" carries data, both as strings.
    /// ShowLoadingCircle sits inside the network branch here, so in simulated mode neither the
    /// indicator nor any request happens.
    /// </summary>
    public void requestBeginnerGuildStatus(string nowStep, string data)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

            JsonData tempJD = new LitJson.JsonData();
            tempJD["0"] = nowStep;
            tempJD["1"] = data;

            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_BEGINNER_GUIDE_STATUS, tempJD, false);
        }
    }
    #endregion

    #region Battle
    /// <summary>
    /// ShowLoadingCircle runs before the mode check, so it runs in simulated mode too.
    /// </summary>
    public void requestEnterSubZone(int iSubZoneID, string iHelpperPlayerId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["subZone"] = iSubZoneID;
            // The helper player ID is sent only in network mode.
            // SimulateNetMgr.requestEnterSubZone receives the sub-zone ID alone.
            tempJD["helpPlayerId"] = iHelpperPlayerId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_ENTER_SUB_ZONE, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestEnterSubZone(iSubZoneID);
        }

    }

    /// <summary>
    /// ShowLoadingCircle runs in both modes here, as in requestEnterSubZone.
    /// </summary>
    public void requestBattleScript(int iSubZoneID, int iDeckID)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["subZone"] = iSubZoneID;
            // The deck index is sent one higher than passed: iDeckID 0 goes out as "deck": 1, in
            // line with the "1" to "3" deck keys built in requestUpdateDeck. The simulator is
            // given the unshifted index.
            tempJD["deck"] = iDeckID + 1;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BATTLE_REQUEST_SCRIPT, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBattleScript(iSubZoneID, iDeckID);
        }
    }

    public void requestContinueBattle(int iSubZoneID, int payType)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // The key is "subzone", all lower case, unlike "subZone" in requestEnterSubZone. JSON
            // object keys are case-sensitive strings, so each spelling must stay exactly as
            // written.
            tempJD["subzone"] = iSubZoneID;
            tempJD["payType"] = payType;

            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BATTLE_CONTINUE, tempJD, false);
        }
        else
        {
            // The simulator call takes only the sub-zone, so payType is stored in
            // GlobalData.instance.payType first. This store must come before the call, because the
            // call itself carries no pay type.
            GlobalData.instance.payType = payType;
            SimulateNetMgr.instance.requestContinueBattle(iSubZoneID);
        }
    }

    public void requestLeaveBattle()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // An empty JsonData object is sent here rather than using the no-payload sendData
            // overload.
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BATTLE_LEAVE, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestLeaveBattle();
        }
    }

    /// <summary>
    /// Always hands the request to netMgr, whatever USE_NETWORK says, and shows no loading
    /// indicator. The deck index goes out as given, without the +1 that requestBattleScript
    /// applies, so deck 0 is sent as 0.
    /// </summary>
    public void requestStartBattle(int iSubZoneID, int iDeckID)
    {
        JsonData tempJD = new JsonData();
        tempJD["subzone"] = iSubZoneID;
        tempJD["deck"] = iDeckID;
        MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BATTLE, tempJD, false);
    }
    #endregion

    #region Deck
    public void requestUpdateDeck()
    {
        // The helper UID and the deck grid are read before the mode check, so both paths work from
        // the same snapshot of deckMgr.
        uint helpUID = PlayerData.instance.deckMgr.GetHelperUID();
        int[,] iDecks = PlayerData.instance.deckMgr.GetDecks();

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // The cast to long holds every uint value, so a UID of 4000000000 is written as
            // 4000000000, whereas a cast to int would turn it negative.
            tempJD["0"] = (long)helpUID;
            JsonData deckJD = new JsonData();
            // The loops are fixed at 3 decks by 6 cards, so GetDecks must return an array at least
            // [3,6] in size or indexing throws IndexOutOfRangeException. Any larger extent is
            // ignored. Deck keys run "1" to "3" and card keys "0" to "5", so iDecks[0,2] ends up
            // at payload["1"]["1"]["2"].
            for (int tKeyDeck = 0; tKeyDeck < 3; ++tKeyDeck)
            {
                JsonData deckUID = new JsonData();
                for (int tKeyCard = 0; tKeyCard < 6; ++tKeyCard)
                {
                    deckUID[tKeyCard.ToString()] = iDecks[tKeyDeck, tKeyCard];
                }
                deckJD[(tKeyDeck + 1).ToString()] = deckUID;
            }
            tempJD["1"] = deckJD;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_DECK, tempJD, false);

        }
        else
        {
            // The simulator gets the raw UID and the full int[,] grid, not the JSON form.
            SimulateNetMgr.instance.requestUpdateDeck(helpUID, iDecks);
        }
    }
    #endregion

    #region Card
    /// <summary>
    /// The target card is always key "0". Each nonzero material follows at the next free key, so
    /// zero means "no card" and gaps close up. For example, upgradeCard 10 with materials 5, 0, 7
    /// gives cards {"0":10,"1":5,"2":7}. A material whose UID is 0 can therefore never be sent.
    /// </summary>
    public void requestUpgradeCard(uint upgradeCard, uint materialCard1 = 0, uint materialCard2 = 0, uint materialCard3 = 0, uint materialCard4 = 0, uint materialCard5 = 0, uint materialCard6 = 0)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            JsonData cardsJD = new JsonData();
            int jSkey = 0;
            cardsJD[jSkey.ToString()] = (long)upgradeCard;
            ++jSkey;
            if (materialCard1 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard1;
                ++jSkey;
            }
            if (materialCard2 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard2;
                ++jSkey;
            }
            if (materialCard3 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard3;
                ++jSkey;
            }
            if (materialCard4 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard4;
                ++jSkey;
            }
            if (materialCard5 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard5;
                ++jSkey;
            }
            if (materialCard6 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard6;
                ++jSkey;
            }
            // The packed cards object is nested under "cards" in an outer payload, not sent as the
            // top-level object.
            tempJD["cards"] = cardsJD;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_CARD_UPGRADE, tempJD, false);
        }
        else
        {
            // The simulator receives materialCard1 to materialCard5 unfiltered, zeros included.
            SimulateNetMgr.instance.requestUpgradeCard(upgradeCard, materialCard1, materialCard2, materialCard3, materialCard4, materialCard5);
        }

    }

    /// <summary>
    /// Packs cards exactly as requestUpgradeCard does: "0" for the target, then consecutive keys
    /// for the nonzero materials. Only the command sent differs.
    /// </summary>
    public void requestEvolveCard(uint upgradeCard, uint materialCard1 = 0, uint materialCard2 = 0, uint materialCard3 = 0, uint materialCard4 = 0, uint materialCard5 = 0, uint materialCard6 = 0)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData cardsJD = new JsonData();
            int jSkey = 0;
            cardsJD[jSkey.ToString()] = (long)upgradeCard;
            ++jSkey;
            if (materialCard1 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard1;
                ++jSkey;
            }
            if (materialCard2 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard2;
                ++jSkey;
            }
            if (materialCard3 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard3;
                ++jSkey;
            }
            if (materialCard4 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard4;
                ++jSkey;
            }
            if (materialCard5 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard5;
                ++jSkey;
            }
            if (materialCard6 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard6;
                ++jSkey;
            }
            JsonData tempJD = new JsonData();
            tempJD["cards"] = cardsJD;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_CARD_EVOLVE, tempJD, false);
        }
        else
        {
            // As in requestUpgradeCard, the simulator receives materialCard1 to materialCard5
            // unfiltered.
            SimulateNetMgr.instance.requestEvolveCard(upgradeCard, materialCard1, materialCard2, materialCard3, materialCard4, materialCard5);
        }

    }

    /// <summary>
    /// The card IDs here are int, unlike the uint UIDs elsewhere. They are sent as given,
    /// duplicates included, in list order.
    /// </summary>
    public void requestSellCard(List<int> sellCardList)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData cardsJD = new JsonData();
            int key = 0;
            // key always equals tI, so a list [7, 9] becomes {"0":7,"1":9} under "cards".
            for (int tI = 0; tI < sellCardList.Count; ++tI)
            {
                cardsJD[key.ToString()] = sellCardList[tI];
                ++key;
            }

            JsonData tempJD = new JsonData();
            tempJD["cards"] = cardsJD;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_SELL_CARD, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestSellCard(sellCardList);
        }
    }

    /// <summary>
    /// Both lists travel in one request: the UIDs to lock under "lock" and the UIDs to unlock under
    /// "unlock".
    /// </summary>
    public void requestLockCard(List<uint> lockCardList, List<uint> unlockCardList)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            // Lock and unlock lists are numbered independently, each starting at key "0". Each is an
            // object even when empty: an untyped JsonData writes nothing, which leaves invalid JSON.
            JsonData lockCardArray = new JsonData();
            lockCardArray.SetJsonType(JsonType.Object);
            int key = 0;
            for (int tI = 0; tI < lockCardList.Count; ++tI)
            {
                // The cast to long keeps the full uint range, as in requestUpdateDeck.
                lockCardArray[key.ToString()] = (long)lockCardList[tI];
                ++key;
            }

            JsonData unlockCardArray = new JsonData();
            unlockCardArray.SetJsonType(JsonType.Object);
            key = 0;
            for (int tI = 0; tI < unlockCardList.Count; ++tI)
            {
                unlockCardArray[key.ToString()] = (long)unlockCardList[tI];
                ++key;
            }

            JsonData tempJD = new JsonData();
            tempJD["lock"] = lockCardArray;
            tempJD["unlock"] = unlockCardArray;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOCK_CARD, tempJD, false);
        }
        else
        {
            // The simulator gets both original lists unchanged.
            SimulateNetMgr.instance.requestLockCard(lockCardList, unlockCardList);
        }
    }
    #endregion

    #region Friend
    /// <summary>
    /// A no-payload load of friend info, with a simulator fallback.
    /// </summary>
    public void requestLoadFriendInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_FRINED_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadFriendInfo();
        }
    }

    /// <summary>
    /// A no-payload load of invitation info, with a simulator fallback.
    /// </summary>
    public void requestLoadInvitationInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_INVITATION_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadInvitationInfo();
        }
    }

    /// <summary>
    /// The friend actions below share one shape: a loading indicator in both modes, then a single
    /// "playerId" string field, or the simulator call with the same ID.
    /// </summary>
    public void requestSendFriendInvitation(string playerId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["playerId"] = playerId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_SEND_FRIEND_INVITATION, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestSendFriendInvitation(playerId);
        }

    }

    public void requestAcceptFriendInvitation(string playerId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["playerId"] = playerId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_ACCEPT_FRIEND_INVITATION, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestAcceptFriendInvitation(playerId);
        }
    }

    public void requestDeleteFriend(string playerId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["playerId"] = playerId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_DELETE_FRIEND, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestDeleteFriend(playerId);
        }

    }

    /// <summary>
    /// The player ID strings go under "playerIds" as an object keyed "0", "1", and so on, in list
    /// order.
    /// </summary>
    public void requestDeleteInvitation(List<string> playerUIDList)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData playerIdArray = new JsonData();
            int key = 0;
            for (int tI = 0; tI < playerUIDList.Count; ++tI)
            {
                playerIdArray[key.ToString()] = playerUIDList[tI];
                ++key;
            }

            JsonData tempJD = new JsonData();
            tempJD["playerIds"] = playerIdArray;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_DELETE_INVITATION, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestDeleteInvitation(playerUIDList);
        }

    }

    /// <summary>
    /// A single "playerId" field, the same shape as the friend invitation requests.
    /// </summary>
    public void requestGetInvitationHelpCardInfo(string playerId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["playerId"] = playerId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_GET_INVITATION_HELP_CARD_INFO, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestGetInvitationHelpCardInfo(playerId);
        }

    }

    /// <summary>
    /// Like the other single-ID friend requests, it shows the indicator in both modes.
    /// </summary>
    public void requestLoadPlayerInfo(string playerId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["playerId"] = playerId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_PLAYER_INFO, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadPlayerInfo(playerId);
        }
    }

    /// <summary>
    /// A no-payload load, with a simulator fallback and no loading indicator.
    /// </summary>
    public void requestLoadBattleFriendListInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_BATTLE_FRIEND_LIST_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadBattleFriendListInfo();
        }
    }

    /// <summary>
    /// A no-payload refresh, with a simulator fallback.
    /// </summary>
    public void requestUpdateRandomBattleFriendList()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_RANDOM_BATTLE_FRIEND_LIST);
        }
        else
        {
            SimulateNetMgr.instance.requestUpdateRandomBattleFriendList();
        }
    }

    public void requestUpdateFriendList()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_FRIEND_INFO);
        }
        else
        {
            // In simulated mode no request is built and procMgr.OnLoginReplyComplete is called at
            // once. This is the only offline branch in the class that calls procMgr.
            MainBaseBehaviour.procMgr.OnLoginReplyComplete();
        }
    }

    #endregion

    #region activity
    public void requestUpdateActivity()
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            // The current AbVersionHolder.VerHolder_Version is read at call time and sent as
            // "verHolder".
            int verHolderSVVer = AbVersionHolder.VerHolder_Version;
            JsonData tempJD = new JsonData();
            tempJD["verHolder"] = verHolderSVVer;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_ACTIVITY_INFO_LIST, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestUpdateActivity();
        }
    }

    /// <summary>
    /// Sends the event ID, event sub-zone, helper ID and event type as four fields. In simulated
    /// mode the else branch is empty, so only ShowLoadingCircle runs.
    /// </summary>
    public void requestEnterEventSubZone(int eventID, int eventSubZoneId, string helpPlayerId, int eventType)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["eventId"] = eventID;
            tempJD["eventSubZoneId"] = eventSubZoneId;
            tempJD["helpPlayerId"] = helpPlayerId;
            tempJD["eventType"] = eventType;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_ENTER_EVENT_SUB_ZONE, tempJD, false);
        }
        else
        {
        }
    }
    #endregion

    #region Limit
    public void requestBuyEnergy(int buyType)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // buyType is sent as "type". The simulator call takes no argument, so buyType has no
            // effect in simulated mode.
            tempJD["type"] = buyType;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_ENERGY, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBuyEnergy();
        }

    }
    public void requestBuyCardLimit(int buyType)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // Same shape as requestBuyEnergy: "type" is sent online, and the simulator call has no
            // arguments.
            tempJD["type"] = buyType;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_CARD_LIMIT, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBuyCardLimit();
        }
    }

    public void requestBuyFriendLimit(int buyType)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // Same shape as requestBuyEnergy: buyType is used only in network mode.
            tempJD["type"] = buyType;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_FRIEND_LIMIT, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBuyFriendLimit();
        }
    }

    /// <summary>
    /// There is no else branch, so ShowLoadingCircle runs in both modes but only network mode sends
    /// anything.
    /// </summary>
    public void requestBuyEquipmentLimit(int buyType)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["type"] = buyType;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_EQUIPMENT_LIMIT, tempJD, false);
        }
       
    }

    /// <summary>
    /// The payload is built before the mode check but used only in network mode: the learning card
    /// at "0" and the material at "1", both cast to long.
    /// </summary>
    public void requestCardSkillLearn(uint skillLearnCard, uint materialCard)
    {
        JsonData cardsJD = new JsonData();
        cardsJD["0"] = (long)skillLearnCard;
        cardsJD["1"] = (long)materialCard;
        JsonData tempJD = new JsonData();
        tempJD["cards"] = cardsJD;

        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_CARD_SKILL_LEARN, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestCardSkillLearn(skillLearnCard, materialCard);
        }
    }

    #endregion

    #region store
    /// <summary>
    /// A no-payload load, with a simulator fallback and no loading indicator.
    /// </summary>
    public void requestLoadBannerInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_BANNER_LIST_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadBannerInfo();
        }
    }

    /// <summary>
    /// Shows the indicator in both modes, then either loads or simulates.
    /// </summary>
    public void requestLoadStoreInfo()
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_STORE_INFO);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadStoreInfo();
        }
    }

    /// <summary>
    /// Three int store fields identify the item. The simulator call takes none of them.
    /// </summary>
    public void requestBuyBonusCard(int storeType, int storeId, int storeItemId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["storeType"] = storeType;
            tempJD["storeId"] = storeId;
            tempJD["storeItemId"] = storeItemId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_BONUS_CARD, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBuyBonusCard();
        }
    }
    // loadEventSubZoneInfo
    public void requestLoadEventSubZoneInfo()
    {
        // The else branch is empty, so simulated mode does nothing.
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_EVENT_SUB_ZONE_INFO);
        }
        else
        {
        }
    }

    public void requestLoadBuyLimitInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            // Sends an empty JsonData object rather than using the no-payload overload, as
            // requestLeaveBattle does.
            JsonData tempJD = new JsonData();
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_BUY_LIMIT_INFO, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadBuyLimitInfo();
        }
    }

    public void requestLoadBonusCardInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            // Also sends an empty object rather than no payload.
            JsonData tempJD = new JsonData();
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_BONUS_CARD_INFO, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestLoadBonusCardInfo();
        }
    }

    /// <summary>
    /// The same storeType and storeId keys as requestBuyBonusCard, without storeItemId.
    /// </summary>
    public void requestDeleteBonusCard(int storeType, int storeId)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["storeType"] = storeType;
            tempJD["storeId"] = storeId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_DELETE_BONUS_CARD, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestDeleteBonusCard();
        }
    }

    /// <summary>
    /// Uses the same zero-skipping card packing as requestUpgradeCard under NC_CARD_SKILL_UPGRADE.
    /// The else branch is empty, so simulated mode does nothing.
    /// </summary>
    public void requestCardSkillUpgrade(uint upgradeCard, uint materialCard1 = 0, uint materialCard2 = 0, uint materialCard3 = 0, uint materialCard4 = 0, uint materialCard5 = 0, uint materialCard6 = 0)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            JsonData cardsJD = new JsonData();
            int jSkey = 0;
            cardsJD[jSkey.ToString()] = (long)upgradeCard;
            ++jSkey;
            if (materialCard1 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard1;
                ++jSkey;
            }
            if (materialCard2 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard2;
                ++jSkey;
            }
            if (materialCard3 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard3;
                ++jSkey;
            }
            if (materialCard4 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard4;
                ++jSkey;
            }
            if (materialCard5 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard5;
                ++jSkey;
            }
            if (materialCard6 != (uint)0)
            {
                cardsJD[jSkey.ToString()] = (long)materialCard6;
                ++jSkey;
            }
            tempJD["cards"] = cardsJD;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_CARD_SKILL_UPGRADE, tempJD, false);
        }
        else
        {
        }

    }
    #endregion

    #region mail
    /// <summary>
    /// The loading indicator shows in both modes, but only network mode sends.
    /// </summary>
    public void requestMailSysUpgrade()
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_MAIL_LIST_UPGRADE);
        }
        else
        {
          
        }
    }

    public void requestMailSysDelete(uint mailID)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();

            // The mail ID is cast to long to keep the full uint range.
            tempJD["id"] = (long)mailID;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_MAIL_ONE_DELETE, tempJD, false);
        }
        else
        {
           
        }
    }

    public void requestMailSysGotItem(uint mailID)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();

            // Same single "id" field as requestMailSysDelete, with a different command.
            tempJD["id"] = (long)mailID;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_MAIL_GET_ITEM, tempJD, false);
        }
        else
        {
            
        }
    }
    #endregion

    #region backpack
    /// <summary>
    /// Network only in effect, because the else branch is empty.
    /// </summary>
    public void requestLoadBackpackInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_BACKPACK_INFO);
        }
        else
        {

        }
    }

    public void requestUseBackpackItem(uint itemID, uint itemAmount)
    {

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();

            // Both the ID and the amount are cast to long. No loading indicator is shown for this
            // request.
            tempJD["itemId"] = (long)itemID;
            tempJD["itemAmount"] = (long)itemAmount;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_USE_BACKPACK_ITEM, tempJD, false);
        }
        else
        {

        }
    }
    #endregion

    #region achievement
    public void requestLoadAchievementCommonInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_ACHIEVEMENT_COMMON_INFO);
        }
        else
        {

        }
    }
    public void requestGetAchievementCommonReward(uint achievementID)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // The common reward uses a numeric ID under "achievementId".
            tempJD["achievementId"] = (long)achievementID;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_GET_ACHIEVEMENT_COMMON_REWARD, tempJD, false);
        }
        else
        {

        }
    }
    public void requestLoadAchievementSpecialInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_ACHIEVEMENT_SPECIAL_INFO);
        }
        else
        {

        }
    }
    /// <summary>
    /// The special reward takes a string ID, sent as "achievementUid", unlike the numeric
    /// "achievementId" of the common reward.
    /// </summary>
    public void requestGetAchievementSpecialReward(string achievementSpecialID)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["achievementUid"] = achievementSpecialID;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_GET_ACHIEVEMENT_SPECIAL_REWARD, tempJD, false);
        }
        else
        {

        }
    }
    #endregion

    #region limit
    /// <summary>
    /// buyType is sent as "type", as in the other limit purchases, but no loading indicator is
    /// shown.
    /// </summary>
    public void requestBuyBagLimit(int buyType)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["type"] = buyType;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_BAG_LIMIT, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBuyBagLimit();
        }

    }
    #endregion

    #region activity - drawLots
    /// <summary>
    /// Network only, with no else branch.
    /// </summary>
    public void requestGetDrawLots()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_DRAWLOTS_PRETABLE);
        }
    }

    public void requestGetLotsReward(int slot)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // slot is sent under the key "id".
            tempJD["id"] = slot;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_DRAWLOTS_GET_REWARD, tempJD, false);
        }
    }
    #endregion

    #region award
    /// <summary>
    /// Network only: a no-payload load.
    /// </summary>
    public void requestGetCollectionBookData()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_COLLECTION_BOOK_INFO);
        }
    }
    #endregion

    #region invite
    public void requestGetInviteResponse(string code)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // The invite code travels under the key "playerId".
            tempJD["playerId"] = code;

            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_ENTER_INVITE_CODE, tempJD, false);
        }
        else
        {
            
        }
    }
    #endregion

    #region equipment
    public void requestLoadEquipmentInfo()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_EQUIPMENT_INFO);
        }
        else
        {

        }
    }

    /// <summary>
    /// Each dictionary entry becomes one field of "data": the key UID as a decimal string, the
    /// value as a long. For example, {12: 3} gives {"data":{"12":3}}. The keys are copied into a
    /// list first so they can be read by position. When the dictionary is empty, the loop never
    /// runs and no "data" key is added.
    /// </summary>
    public void requestEquipWithEquipment(Dictionary<uint, uint> dicEquipKV)
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            JsonData jdInside = new JsonData();
            List<uint> uidList = new List<uint>();
            uidList.AddRange(dicEquipKV.Keys);
            for (int i = 0; i < uidList.Count; ++i)
            {
                jdInside[uidList[i].ToString()] = (long)dicEquipKV[uidList[i]];
                // Assigning "data" on every pass stores the same jdInside object each time, so the
                // result for a non-empty dictionary matches a single assignment after the loop.
                tempJD["data"] = jdInside;
            }
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_EQUIP_WITH_EQUIPMENT, tempJD, false);
        }
        else
        {

        }
    }
    #endregion

    #region daily record
    /// <summary>
    /// Network only in effect: a no-payload update.
    /// </summary>
    public void requestUpdateDailyRecord()
    {
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_DAILY_RECORD);
        }
        else
        {

        }
    }
    #endregion

    #region invite
    public void requestGetDrawRewardResponse(string code)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["redeemCode"] = code;

            // Uses the shared EnterRedeemCode command, and the code goes out as "redeemCode".
            MainBaseBehaviour.netMgr.sendData(eNetCmd_Shared.EnterRedeemCode, tempJD, false);
        }
        else
        {
            
        }
    }
    #endregion

    #region eventBonus
    public void reuestGetRankBonusData()
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            // Network only: there is no else branch, though the indicator still shows in both
            // modes.
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_EVENT_RANK_BONUS);
        }
    }

    public void requestGetRankingBoardResponse()
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        if (GlobalData.instance.USE_NETWORK)
        {
            // Shows the indicator in both modes. Only network mode sends the no-payload request.
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_LOAD_EVENT_RANK_RANKING_BOARD);
        }
        else
        { 
        }
    }
    #endregion

    #region sell equipment
    public void requestSellEquipment(int equipmentUid)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            // equipmentUid is an int and is sent as one.
            tempJD["equipmentUid"] = equipmentUid;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_SELL_EQUIPMENT, tempJD, false);
        }
        else
        {

        }
    }

    /// <summary>
    /// The same three store fields as requestBuyBonusCard, sent with a different command and
    /// simulator method.
    /// </summary>
    public void requestBuyCardPackage(int storeType, int storeId, int storeItemId)
    {
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);

        if (GlobalData.instance.USE_NETWORK)
        {
            JsonData tempJD = new JsonData();
            tempJD["storeType"] = storeType;
            tempJD["storeId"] = storeId;
            tempJD["storeItemId"] = storeItemId;
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_BUY_CARD_PACKAGE, tempJD, false);
        }
        else
        {
            SimulateNetMgr.instance.requestBuyCardPackage();
        }
    }
    #endregion

    // 更新 玩家資訊 使用web api儲值後
    public void updateAfterDepositByWebApi()
    {
        // Network only: in simulated mode no refresh is requested.
        if (GlobalData.instance.USE_NETWORK)
        {
            MainBaseBehaviour.netMgr.sendData(eNetCmd.NC_UPDATE_AFTER_DEPOSIT_BY_WEB_API);
        }
    }


    #region create request
    /// <summary>
    /// A delegate with no parameters and no result, the same shape as the no-argument request
    /// methods such as requestLoadInfo, so one of them can be stored and invoked later.
    /// </summary>
    public delegate void NetRequestProcess();
    #endregion
}
