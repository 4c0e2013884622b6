/*
 * Numbers the notifications a screen can wait for once a server reply is handled. Raw kinds run
 * from 101 to 156, which keeps them above the 1 to 9 that eSubjectKind_Shared uses (its Total is
 * 100). The later members are aliases that reuse those numbers, so a screen testing an alias name
 * matches a notify sent under the raw name.
 */
using UnityEngine;

/// <summary>
/// Because aliases share values, Enum.ToString on a shared number may print either name, and a
/// switch cannot list two names of one value as separate cases, since they are the same constant.
/// </summary>
public enum eSubjectKind
{
    /// <summary>
    /// Each value is given explicitly, so reordering members changes nothing; a new raw kind needs
    /// a number not already used here or in 1 to 9, unless it is meant to be an alias.
    /// </summary>
    ON_LOAD_INFO_REPLY = 101,
    ON_DECK_INFO_REPLY = 102,
    ON_CARD_INFO_REPLY = 103,
    ON_SUB_ZONE_INFO_REPLY = 104,
    ON_UPDATE_DECK_REPLY = 105,
    ON_ENTER_SUB_ZONE_REPLY = 106,
    ON_BATTLE_RESULT_REPLY = 107,
    ON_BATTLE_LEAVE_REPLY = 108,
    ON_UPDATE_PLAYER_INFO_REPLY = 109,
    ON_UPDATE_CARD_INFO_REPLY = 110,
    ON_CARD_UPGRADE_REPLY = 111,
    ON_CARD_EVOLVE_REPLY = 112,
    ON_LOAD_FRIEND_INFO_REPLY = 113,
    ON_LOAD_INVITATION_INFO_REPLY = 114,
    ON_SELL_CARD_REPLY = 115,
    ON_LOCK_CARD_REPLY = 116,
    ON_SEND_INVITATION_REPLY = 117,
    ON_DELETE_FRIEND_REPLY = 118,
    ON_DELETE_INVITATION_REPLY = 119,
    ON_ACCEPT_INVITATION_REPLY = 120,
    ON_GET_INVITATION_HELP_CARD_INFO_REPLY = 121,
    ON_LOAD_PLAYER_INFO_REPLY = 122,
    ON_BUY_ENERGY_REPLY = 123,
    /// <summary>
    /// ON_BUY_CARD_PACKAGE is 124 while ON_BUY_CARD_PACKAGE_REPLY further down is 154, so the two
    /// names compare unequal and do not meet.
    /// </summary>
    ON_BUY_CARD_PACKAGE = 124,
    ON_BUY_CARD_LIMIT_REPLY = 125,
    ON_BUY_FRIEND_LIMIT_REPLY = 126,
    ON_BUY_EQUIPMENT_LIMIT_REPLY = 127,
    ON_CARD_SKILL_LEARN_REPLY = 128,
    ON_LOAD_BANNER_INFO_REPLY = 129,
    ON_LOAD_STORE_INFO_REPLY = 130,
    ON_BUY_BONUS_CARD_REPLY = 131,
    ON_LOAD_BUY_LIMIT_INFO_REPLY = 132,
    ON_LOAD_BONUS_CARD_INFO_REPLY = 133,
    ON_CARD_SKILL_UPGRADE_REPLY = 134,

    /// <summary>
    /// Numbering continues without gaps from 135 to 156.
    /// </summary>
    OC_MAIL_LIST_UPGRADE_REPLY = 135,// 更新列表
    OC_MAIL_ONE_DELETE_REPLY = 136,// 删除一封邮件
    OC_MAIL_GET_ITEM_REPLY = 137,// 邮件领取物品
    ON_BUY_BAG_LIMIT_REPLY = 138,// 购买背包次数
    ON_UPDATE_ACITVITY_ZONE_INFO_REPLY = 139, //更新活动关卡消息通知
    ON_LOAD_BACKPACK_INFO_REPLY = 140, // 主包背包系统拉取背包消息通知
    ON_USE_BACKPACK_ITEM_REPLY = 141, // 使用主包背包物品通知
    ON_LOAD_ACHIEVEMENT_COMMON_INFO_REPLY = 142, // 加载成就系统一般成就通知
    ON_GET_ACHIEVEMENT_COMMON_REWARD_REPLY = 143, // 获得一般成就奖励通知
    ON_LOAD_ACHIEVEMENT_SPECIAL_INFO_REPLY = 144, // 加载成就系统特殊成就通知
    ON_GET_ACHIEVEMENT_SPECIAL_REWARD_REPLY = 145, // 获得特殊成就通知
    ON_LOAD_DRAWLOTS_PRETABLE_REPLY = 146, // 获取抽取奖励预览表
    ON_LOAD_DRAWLOTS_GET_REWARD_REPLY = 147,//  获取抽取奖励池物品
    ON_LOAD_COLLECTION_BOOK_INFO_REPLY = 148, // 获取图鉴界面的信息
    ON_GET_INVITE_RESPONSE_REPLY = 149, // 接受邀请码奖励返回
    ON_EQUIP_WITH_EQUIPMENT_REPLY = 150, // 穿装备返回
    ON_LOAD_EVENT_RANK_BONUS = 151, // 获取当前活动排行榜奖励
    ON_LOAD_EVENT_RANK_RANKING_BOARD = 152, // 获取当前活动排行榜排名
    ON_SELL_EQUIPMENT_REPLY = 153, // 回收装备返回
    ON_BUY_CARD_PACKAGE_REPLY = 154, // 购买抽取卡卷包
    ON_UPDATE_DEPOSIT_RESULT_REPLY = 155, // 充值返回
    UpdateBattleFriendWnd = 156, // 随机战友列表刷新

    /// <summary>
    /// Names a reply notifies under while the screen that waits for it tests another name: each
    /// carries the value of the name the screen tests, so the two meet.
    /// </summary>
    DID_LOADINFOREPLY = ON_LOAD_INFO_REPLY,
    ON_UPDATE_DECK_SUCCESS = ON_UPDATE_DECK_REPLY,
    ON_ENTER_EVENT_SUB_ZONE_REPLY = ON_ENTER_SUB_ZONE_REPLY,
    POST_BATTLE_RESULT = ON_BATTLE_RESULT_REPLY,
    POST_BATTLE_LEAVE = ON_BATTLE_LEAVE_REPLY,
    /// <summary>
    /// ON_POWER_COIN_DIAMOND_UPDATE is set to ON_UPDATE_PLAYER_INFO_REPLY, so both are 109 and
    /// eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE == eSubjectKind.ON_UPDATE_PLAYER_INFO_REPLY holds.
    /// </summary>
    ON_POWER_COIN_DIAMOND_UPDATE = ON_UPDATE_PLAYER_INFO_REPLY,
    ON_CARD_UPGRAGE_REPLY = ON_CARD_UPGRADE_REPLY,
    INIT_FRIENDCHOOSEPAGE = ON_LOAD_INVITATION_INFO_REPLY,
    ON_SELL_CARD = ON_SELL_CARD_REPLY,
    ON_UPDATE_LOCK_CARD = ON_LOCK_CARD_REPLY,
    SEND_FRIEND_INVITATION = ON_SEND_INVITATION_REPLY,
    POST_ACCEPT_FRIEND_INVITATION = ON_ACCEPT_INVITATION_REPLY,
    INIT_SHAREPAGE = ON_GET_INVITATION_HELP_CARD_INFO_REPLY,
    INIT_CODEINPUT_COMPLET = ON_LOAD_PLAYER_INFO_REPLY,
    POST_FETCH_BUY_CARD_LIMIT_SHOW = ON_BUY_CARD_LIMIT_REPLY,
    ON_BUY_EQIPMENT_LIMIT_REPLY = ON_BUY_EQUIPMENT_LIMIT_REPLY,
    DID_LOADBANNERPIC = ON_LOAD_BANNER_INFO_REPLY,
    ON_STORE_DATA_CHANGED = ON_LOAD_STORE_INFO_REPLY,
    POST_BUY_BONUS_CARD = ON_BUY_BONUS_CARD_REPLY,
    ON_MAIL_SYS_UPDATE = OC_MAIL_LIST_UPGRADE_REPLY,
    ON_MAIL_SYS_DELETE_UPDATE = OC_MAIL_ONE_DELETE_REPLY,
    ON_MAIL_SYS_GET_ITEM_AFTER = OC_MAIL_GET_ITEM_REPLY,
    POST_BUY_BAG_LIMIT = ON_BUY_BAG_LIMIT_REPLY,
    POST_UPDATE_ACTIVITY_INFO = ON_UPDATE_ACITVITY_ZONE_INFO_REPLY,
    DID_LOADBACKPACKINFO = ON_LOAD_BACKPACK_INFO_REPLY,
    ShowUpdateBackpackResult = ON_USE_BACKPACK_ITEM_REPLY,
    INIT_MISSIONPAGE = ON_LOAD_ACHIEVEMENT_COMMON_INFO_REPLY,
    INIT_SCORERANKPAGE = ON_LOAD_ACHIEVEMENT_SPECIAL_INFO_REPLY,
    INIT_ADDFRIENDPAGE = ON_GET_INVITE_RESPONSE_REPLY,
    ON_RANKING_BOARD_BONUS = ON_LOAD_EVENT_RANK_BONUS,
    ON_RANKING_BOARD = ON_LOAD_EVENT_RANK_RANKING_BOARD,
    ON_SELL_EQUIPMENT = ON_SELL_EQUIPMENT_REPLY,
    UpdateFirstDepositIcon = ON_UPDATE_DEPOSIT_RESULT_REPLY,

    /// <summary>
    /// Names the screens wait under for the shared account and billing replies, which notify the
    /// kinds of eSubjectKind_Shared (1 to 99).
    /// </summary>
    ON_SIMULATE_TOKEN = (int)EldaTor.eSubjectKind_Shared.SimulateToken_gotLoginToken,
    /// <summary>
    /// The cast to int is needed because a member of another enum type is not an eSubjectKind
    /// constant. Here two names both take 1, and ON_GET_TOKEN and ON_LOGIN_WEB_REPLY below both
    /// take 2.
    /// </summary>
    ON_SIMUALTE_TOKEN_REPLY = (int)EldaTor.eSubjectKind_Shared.SimulateToken_gotLoginToken,
    ON_GET_TOKEN = (int)EldaTor.eSubjectKind_Shared.OnLoginReply,
    ON_LOGIN_WEB_REPLY = (int)EldaTor.eSubjectKind_Shared.OnLoginReply,
    /// <summary>
    /// Bookmark takes 5, the hashed account id reply; shared kinds 3, 4 and 6 have no name here and
    /// would need a cast from eSubjectKind_Shared.
    /// </summary>
    Bookmark = (int)EldaTor.eSubjectKind_Shared.RequestHashedAccountIdReply,
    ON_GET_GOODS_LIST_REPLY = (int)EldaTor.eSubjectKind_Shared.GetGoodsInfoReply,
    ON_BILLING_ACTION_REPLY = (int)EldaTor.eSubjectKind_Shared.BillingActionReply,
    /// <summary>
    /// ON_GET_DRAW_REWARD_REPLY takes 9, the value of EnterRedeemCodeReply.
    /// </summary>
    ON_GET_DRAW_REWARD_REPLY = (int)EldaTor.eSubjectKind_Shared.EnterRedeemCodeReply,
}
