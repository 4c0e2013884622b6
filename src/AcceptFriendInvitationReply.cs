/*
 * Handles the server's reply to accepting a friend invitation. A nonzero status is turned into an
 * error message box, and its button callback posts the outcome. A zero status reads the new friend
 * and their help card from "data" and adds them to both the friend list and the battle-helper
 * list. It then posts the same subject directly. Listeners therefore always receive a
 * POST_ACCEPT_FRIEND_INVITATION notification whose first parameter is the status; on failure it
 * arrives only after the box is dismissed.
 */
using LitJson;
using EldaTor;
using System.Collections;

public class AcceptFriendInvitationReply : NetReplyBase
{
    /// <summary>
    /// Reply status, kept in a field so that afterClick, which runs later from the message box, can
    /// still send it: 0 on success, the server error code otherwise.
    /// </summary>
    int result;

    public AcceptFriendInvitationReply()
    {

    }

    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        result = (int)obj["status"];
        if ( result != 0 )
        {
            string errorMsg = string.Empty;
            switch ( result ) 
            {
                case 320001:
                    errorMsg = DefConst.DefString.defaultStr0524;
                    break;
                case 320002:
                    errorMsg = DefConst.DefString.defaultStr0525;
                    break;
                case 320003:
                    errorMsg = DefConst.DefString.CantFindInvitation;
                    break;
                case 320004:
                    errorMsg = DefConst.DefString.ReachFriendLimit;
                    break;
                case 320005:
                    errorMsg = DefConst.DefString.defaultStr0528;
                    break;
                default:
                    // Codes without a mapped string show the generic ErrorCode text followed by
                    // the number, for example the prefix then 320009.
                    errorMsg = DefConst.DefString.ErrorCode + result;
                    break;
            }
            string[] btnList = { DefConst.DefString.Confirm };
            // The notification on failure is sent only through afterClick, so nothing is posted
            // until the player presses the confirm button.
            MainBaseBehaviour.procMgr.ShowMsgBox( null, errorMsg, btnList, afterClick );
            return;
        }
        
        JsonData data = obj["data"];

        JsonData playerPC;

        string playerId = ( string ) data["playerId"];
        string nickname = ( string )data["nickname"];
        // LitJson gives the numbers back as int, so each one is unboxed as int before the
        // conversion to uint; a negative value would wrap to a large unsigned number.
        uint level = ( uint )( int ) data["level"];
        uint closeness = ( uint )( int ) data["closeness"];
        uint joinTime = ( uint )( int ) data["joinTime"];
        uint lastConnectTime = ( uint )( int ) data["lastConnectTime"];

        playerPC = data["helpCard"];

        PC HelpCard = new PC();

        HelpCard.UID = ( uint )( int ) playerPC["uid"];
        HelpCard.CardID = ( uint )( int ) playerPC["cardId"];
        HelpCard.originalRare = ( int ) playerPC["originalRarity"];
        HelpCard.nowRare = ( int ) playerPC["nowRarity"];
        HelpCard.level = ( int ) playerPC["level"];
        HelpCard.exp = ( int ) playerPC["exp"];
        HelpCard.hp = ( int ) playerPC["hp"];
        HelpCard.attack = ( int ) playerPC["attack"];
        // The server sends these flags as integers, and any nonzero value counts as true.
        HelpCard.isLock = ( int ) playerPC["isLock"] == 0 ? false : true;
        HelpCard.isInUse = ( int ) playerPC["isInUse"] == 0 ? false : true;
        HelpCard.extraHp = ( int ) playerPC["extraHp"];
        HelpCard.extraAttack = ( int ) playerPC["extraAt"];
        HelpCard.skill02 = ( int ) playerPC["skill2Id"];
        HelpCard.skillLevel02 = ( int ) playerPC["skill2Level"];
        HelpCard.weapon = ( int ) playerPC["weaponId"];
        HelpCard.armor = ( int ) playerPC["armorId"];
        HelpCard.accessory = ( int ) playerPC["accessoryId"];

        // The same HelpCard instance is handed to both managers, so the friend entry and the
        // battle-helper entry refer to one PC object.
        PlayerData.instance.friendDataManager.AddFriendData( new FriendData( playerId, nickname, level, closeness, joinTime, lastConnectTime, HelpCard ) );

        PlayerData.instance.battleFriendDataManager.AddFriendBattlePCList( playerId.ToString(), nickname, level, HelpCard );

        // Success posts the same subject as afterClick with result equal to 0, so listeners tell
        // success from failure only by param[0].
        int nSubject = (int)eSubjectKind.POST_ACCEPT_FRIEND_INVITATION;
        ArrayList param = new ArrayList();
        param.Add( result );

        SubjectNotify( ( eSubjectKind )nSubject, param );
    }

    void afterClick( DefConst.MsgBoxBtnID clickBtnID = DefConst.MsgBoxBtnID.BTN1 )
    {
        int nSubject = (int)eSubjectKind.POST_ACCEPT_FRIEND_INVITATION;
        ArrayList param = new ArrayList();
        param.Add( result );

        SubjectNotify( ( eSubjectKind )nSubject, param );
    }
}
