/*
 * Handles the battle result reply. A nonzero status shows an error box titled Error; success
 * passes the whole reply object, unparsed, to POST_BATTLE_RESULT listeners as the only parameter.
 */
using LitJson;
using EldaTor;
using System.Collections;
using UnityEngine;

public class BattleResultReply : NetReplyBase
{
    public BattleResultReply()
    {

    }

    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = ( int )obj["status"];
        if ( status != 0 /*Success*/)
        {
            string Error = string.Empty;
            Error = DefConst.DefString.ErrorCode + status.ToString();

            string[] btnList = { DefConst.DefString.Confirm };
            MainBaseBehaviour.procMgr.ShowMsgBox( DefConst.DefString.Error, Error, btnList );
            return;
        }

        int nSubject = ( int )eSubjectKind.POST_BATTLE_RESULT;
        ArrayList param = new ArrayList();
        // Listeners receive the raw JsonData and read the result fields from it themselves.
        param.Add( obj );

        SubjectNotify( ( eSubjectKind )nSubject, param );
    }
}
