/*
 * Handles the reply to leaving a battle. On success it adds the energy returned by the server to
 * the player's energy and posts POST_BATTLE_LEAVE with one null parameter. Status 308001 is
 * dropped without a message, and any other error is only shown in a box.
 */
using LitJson;
using EldaTor;
using System.Collections;
using UnityEngine;

public class BattleLeaveReply : NetReplyBase
{

    public BattleLeaveReply()
    {

    }

    public override void OnNetReply( JsonData obj )
    {
        Debug.Log( string.Format( "BattleLeaveReply::OnNetReply {0}", obj.ToJson() ) );

        int status = ( int )obj["status"];
        if ( status != 0 /*Success*/)
        {
            // 308001 returns before any message box or notification, so listeners get nothing for
            // it.
            if ( status == 308001 )
            {
                return;
            }

            string Error = string.Empty;
            Error = DefConst.DefString.Error + status.ToString();

            string[] btnList = { DefConst.DefString.Confirm };
            MainBaseBehaviour.procMgr.ShowMsgBox( null, Error, btnList );
            return;
        }

        int Energy = ( int )obj["energy"];
        // The server sends the energy to return, and it is added to the current ep rather than
        // replacing it.
        PlayerData.instance.ep += Energy;

        Debug.Log( "back energy = " + Energy );

        ArrayList param = new ArrayList();
        param.Add( null );
        SubjectNotify( eSubjectKind.POST_BATTLE_LEAVE, param );
    }
}
