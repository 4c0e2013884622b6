/*
 * Turns a raw reply number into a new handler object. The switch casts members of the game's
 * eNetCmd set and of the shared eNetCmd_Shared set to int, so both sets meet in one table keyed by
 * the bare number. Every call builds a fresh instance, so two replies never share a handler
 * object. A number the switch does not list falls through to null, and the caller decides what an
 * unknown reply means. Adding a reply means adding one case line that pairs its number with its
 * handler class.
 */
using EldaTor;

/// <summary>
/// Makes the reply handler of each reply number (set as NetReplyCollect.ReplySubjectMakerCb).
/// </summary>
public static class ReplySubjectMaker
{
    /// <summary>
    /// A new handler for the reply number, or null for a number that has none.
    /// </summary>
    public static NetReplyBase make(int replyCmd)
    {
        // Both enum sets are cast to int inside one switch, so a game number equal to a shared
        // number becomes a duplicate case label and the file will not compile. Any new number must
        // stay clear of both sets.
        switch (replyCmd)
        {
            // Login data
            case (int)eNetCmd.NC_LOAD_INFO_REPLY: return new LoadInfoReply();
            case (int)eNetCmd.NC_LOAD_DECK_INFO_REPLY: return new DeckInfoReply();
            case (int)eNetCmd.NC_LOAD_CARD_INFO_REPLY: return new CardInfoReply();
            case (int)eNetCmd.NC_LOAD_SUB_ZONE_INFO_REPLY: return new SubZoneInfoReply();
            // NC_UPDATE_PLAYER_CACHE_REPLY builds UpdatePlayerInfoReply, while
            // NC_UPDATE_PLAYER_DATA_REPLY further down builds UpdateDataReply, a separate class.
            case (int)eNetCmd.NC_UPDATE_PLAYER_CACHE_REPLY: return new UpdatePlayerInfoReply();
            case (int)eNetCmd.NC_BATTLE_RECONNECT_CHECK_REPLY: return new BattleReconnectCheckReply();
            case (int)eNetCmd.NC_LOAD_FRINED_INFO_REPLY: return new LoadFriendInfoReply();
            case (int)eNetCmd.NC_LOAD_INVITATION_INFO_REPLY: return new LoadInvitationInfoReply();
            case (int)eNetCmd.NC_LOAD_BATTLE_FRIEND_LIST_INFO_REPLY: return new LoadBattleFriendListInfoReply();
            case (int)eNetCmd.NC_LOAD_BANNER_LIST_INFO_REPLY: return new LoadBannerInfoReply();
            case (int)eNetCmd.NC_LOAD_EVENT_SUB_ZONE_INFO_REPLY: return new LoadEventSubZoneInfoReply();
            case (int)eNetCmd.NC_LOAD_BUY_LIMIT_INFO_REPLY: return new LoadBuyLimitInfoReply();
            case (int)eNetCmd.NC_LOAD_BONUS_CARD_INFO_REPLY: return new LoadBonusCardInfoReply();
            case (int)eNetCmd.NC_LOAD_BACKPACK_INFO_REPLY: return new LoadBackpackInfoReply();
            case (int)eNetCmd.NC_LOAD_ACHIEVEMENT_COMMON_INFO_REPLY: return new LoadAchievementCommonInfoReply();
            case (int)eNetCmd.NC_LOAD_ACHIEVEMENT_SPECIAL_INFO_REPLY: return new LoadAchievementSpecialInfoReply();
            case (int)eNetCmd.NC_LOAD_EQUIPMENT_INFO_REPLY: return new LoadEquipmentReply();
            // Several reply names differ from their handler class, as here where the draw-lots
            // pretable reply builds UpdateDrawLotsSystemReply. Read the handler off its case line
            // rather than from the reply name.
            case (int)eNetCmd.NC_LOAD_DRAWLOTS_PRETABLE_REPLY: return new UpdateDrawLotsSystemReply();
            case (int)eNetCmd.NC_LOAD_COLLECTION_BOOK_INFO_REPLY: return new UpdateCollectionBookDataRelpy();
            case (int)eNetCmd.NC_LOAD_EVENT_RANK_BONUS_REPLY: return new UpdateRankingBonusReply();
            case (int)eNetCmd.NC_UPDATE_BEGINNER_GUIDE_STATUS_REPLY: return new UpdateEducationStepReply();

            // Battle
            case (int)eNetCmd.NC_ENTER_SUB_ZONE_REPLY: return new EnterSubZoneReply();
            // Entering an event sub zone has its own number and handler, apart from
            // NC_ENTER_SUB_ZONE_REPLY just above.
            case (int)eNetCmd.NC_ENTER_EVENT_SUB_ZONE_REPLY: return new EnterEventSubZoneReply();
            case (int)eNetCmd.NC_BATTLE_SCRIPT_REPLY: return new BattleScriptReply();
            case (int)eNetCmd.NC_BATTLE_RESULT_REPLY: return new BattleResultReply();
            case (int)eNetCmd.NC_BATTLE_CONTINUE_REPLY: return new BattleContinueReply();
            case (int)eNetCmd.NC_BATTLE_LEAVE_REPLY: return new BattleLeaveReply();
            case (int)eNetCmd.NC_UPDATE_SUB_ZONE_INFO_REPLY: return new UpdateSubZoneInfoReply();
            case (int)eNetCmd.NC_UPDATE_DECK_REPLY: return new UpdateDeckReply();

            // Cards and equipment
            case (int)eNetCmd.NC_CARD_UPGRADE_REPLY: return new CardUpgradeReply();
            case (int)eNetCmd.NC_CARD_EVOLVE_REPLY: return new CardEvolveReply();
            case (int)eNetCmd.NC_CARD_SKILL_LEARN_REPLY: return new CardSkillLearnReply();
            case (int)eNetCmd.NC_CARD_SKILL_UPGRADE_REPLY: return new CardSkillUpgradeReply();
            case (int)eNetCmd.NC_SELL_CARD_REPLY: return new SellCardReply();
            case (int)eNetCmd.NC_LOCK_CARD_REPLY: return new LockCardReply();
            // NC_UPDATE_CARD_REPLY builds UpdateCardDataReply. Search for the class by that name
            // when following this reply.
            case (int)eNetCmd.NC_UPDATE_CARD_REPLY: return new UpdateCardDataReply();
            case (int)eNetCmd.NC_EQUIP_WITH_EQUIPMENT_REPLY: return new EquipWithEquipmentReply();
            case (int)eNetCmd.NC_SELL_EQUIPMENT_REPLY: return new SellEquipmentReply();

            // Friends and players
            case (int)eNetCmd.NC_SEND_FRIEND_INVITATION_REPLY: return new SendFriendInvitationReply();
            case (int)eNetCmd.NC_ACCEPT_FRIEND_INVITATION_REPLY: return new AcceptFriendInvitationReply();
            case (int)eNetCmd.NC_DELETE_FRIEND_REPLY: return new DeleteFriendReply();
            case (int)eNetCmd.NC_DELETE_INVITATION_REPLY: return new DeleteInvitatoinReply();
            case (int)eNetCmd.NC_GET_INVITATION_HELP_CARD_INFO_REPLY: return new GetInvitationHelpCardInfoReply();
            case (int)eNetCmd.NC_LOAD_PLAYER_INFO_REPLY: return new LoadPlayerInfoReply();
            case (int)eNetCmd.NC_UPDATE_RANDOM_BATTLE_FRIEND_LIST_REPLY: return new UpdateRandomBattleFriendListReply();
            case (int)eNetCmd.NC_UPDATE_FRIEND_INFO_REPLY: return new UpdateFriendInfoReply();
            // NC_ENTER_INVITE_CODE_REPLY builds UpdateInviteResponseRelpy. The class name does not
            // repeat the reply name, and it is spelled as it stands here.
            case (int)eNetCmd.NC_ENTER_INVITE_CODE_REPLY: return new UpdateInviteResponseRelpy();

            // Shop
            case (int)eNetCmd.NC_BUY_ENERGY_REPLY: return new BuyEnergyReply();
            case (int)eNetCmd.NC_BUY_CARD_PACKAGE_REPLY: return new BuyCardPackageReply();
            case (int)eNetCmd.NC_BUY_CARD_LIMIT_REPLY: return new BuyCardLimitReply();
            // NC_BUY_FRINED_LIMIT_REPLY builds BuyFriendLimitReply. The enum member and the class
            // are spelled differently, so search for each by its own spelling.
            case (int)eNetCmd.NC_BUY_FRINED_LIMIT_REPLY: return new BuyFriendLimitReply();
            case (int)eNetCmd.NC_BUY_EQUIPMENT_LIMIT_REPLY: return new BuyEquipmentLimitReply();
            case (int)eNetCmd.NC_BUY_BAG_LIMIT_REPLY: return new BuyBagLimitReply();
            case (int)eNetCmd.NC_LOAD_STORE_INFO_REPLY: return new LoadStoreInfoReply();
            case (int)eNetCmd.NC_BUY_BONUS_CARD_REPLY: return new BuyBonusCardReply();
            case (int)eNetCmd.NC_DELETE_BONUS_CARD_REPLY: return new DeleteBonusCardReply();
            case (int)eNetCmd.NC_UPDATE_DEPOSIT_RESULT_REPLY: return new UpdateDepositResultReply();

            // Mail, backpack, achievements, draw lots, events
            case (int)eNetCmd.NC_MAIL_LIST_UPGRADE_REPLY: return new UpdateMailSystemReply();
            case (int)eNetCmd.NC_MAIL_ONE_DELETE_REPLY: return new UpdateMailDeleteReply();
            // NC_MAIL_GET_ITEM_REPLY builds UpdateMailGotItemReply, next to the delete reply,
            // which builds UpdateMailDeleteReply.
            case (int)eNetCmd.NC_MAIL_GET_ITEM_REPLY: return new UpdateMailGotItemReply();
            case (int)eNetCmd.NC_USE_BACKPACK_ITEM_REPLY: return new UseBackpackItemReply();
            case (int)eNetCmd.NC_GET_ACHIEVEMENT_COMMON_REWARD_REPLY: return new GetAchievementCommonRewardReply();
            case (int)eNetCmd.NC_GET_ACHIEVEMENT_SPECIAL_REWARD_REPLY: return new GetAchievementSpecialRewardReply();
            case (int)eNetCmd.NC_LOAD_DRAWLOTS_GET_REWARD_REPLY: return new UpdateDrawLotsGotItemReply();
            case (int)eNetCmd.NC_UPDATE_ACTIVITY_INFO_LIST_REPLY: return new UpdateActivityzoneInfoReply();
            case (int)eNetCmd.NC_LOAD_EVENT_RANK_RANKING_BOARD_REPLY: return new UpdateRankingBoardReply();
            case (int)eNetCmd.NC_UPDATE_DAILY_RECORD_REPLY: return new UpdateDailyRecordReply();

            // Pushed by the server
            case (int)eNetCmd.NC_UPDATE_PLAYER_DATA_REPLY: return new UpdateDataReply();
            case (int)eNetCmd.NC_UPDATE_MONEY_REPLY: return new UpdateMoneyReply();
            case (int)eNetCmd.NC_UPDATE_ASSET_BUNDLE_REPLY: return new UpdateAssetBundleReply();
            case (int)eNetCmd.NC_EDUCATION_REPLY: return new EducationReply();

            // Shared account, billing and service replies
            case (int)eNetCmd_Shared.SendLogToClient: return new SendLogToClient();
            // The handler built here saves the bound account and player for the next login only
            // when the reply's status is 0. It notifies END_REPLY with the status either way.
            case (int)eNetCmd_Shared.RequestBindPlatform_reply: return new RequestBindPlatformReply();
            // This handler reports a network error and notifies nothing when the status is not 0.
            // Otherwise it notifies the account and player ids.
            case (int)eNetCmd_Shared.RequestHashedAccountId_reply: return new RequestHashedAccountIdReply();
            case (int)eNetCmd_Shared.SimulateToken_reply: return new SimulateTokenReply();
            case (int)eNetCmd_Shared.Login_reply: return new LoginReply();
            case (int)eNetCmd_Shared.VerifyDesignVersion_reply: return new VerifyDesignVersionReply();
            case (int)eNetCmd_Shared.GmInstruction_reply: return new GmInstructionReply();
            // ServiceError_reply builds ServerErr, the only handler in this switch whose class
            // name does not end in Reply or Relpy.
            case (int)eNetCmd_Shared.ServiceError_reply: return new ServerErr();
            case (int)eNetCmd_Shared.GetGoodsList_reply: return new GetGoodsListReply();
            case (int)eNetCmd_Shared.BillingAction_reply: return new BillingActionReply();
            case (int)eNetCmd_Shared.EnterRedeemCode_reply: return new EnterRedeemCodeReply();
            case (int)eNetCmd_Shared.GetWebviewUjToken_reply: return new GetWebviewUjTokenReply();
        }
        // Reached for every number without a case, including 0 and negative values. No handler is
        // built and nothing is logged, so a caller using the result has to check it for null.
        return null;
    }
}
