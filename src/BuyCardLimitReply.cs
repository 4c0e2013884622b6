/*
 * Fetches the limits for buying card slots. On success the fields limit, countByBean and
 * countByGem are read and posted in that order as the three parameters of
 * POST_FETCH_BUY_CARD_LIMIT_SHOW. On failure an error box appears and nothing is posted.
 */
using LitJson;
using EldaTor;
using System.Collections;

public class BuyCardLimitReply : NetReplyBase
{
    /// <summary>
    /// Filled only on success, just before afterClick sends them, so the posted values always come
    /// from the current reply.
    /// </summary>
    int limit;
    int countByBean;
    int countByGem;

    public BuyCardLimitReply()
    {

    }

    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = ( int )obj["status"];
        if ( status != 0 )
        {
            string errorMsg = string.Empty;
            switch ( status )
            {
                // 338002 and 338003 have their own texts, and any other code shows the generic
                // error with its number.
                case 338002:
                    errorMsg = DefConst.DefString.defaultStr0552;
                    break;
                case 338003:
                    errorMsg = DefConst.DefString.GoldNotEnough;
                    break;
                default:
                    errorMsg = DefConst.DefString.ErrorCode + status;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox( null, errorMsg, new string[] { DefConst.DefString.Confirm }, null, null );
        }
        else
        {
            limit = ( int )obj["limit"];
            countByBean = ( int )obj["countByBean"];
            countByGem = ( int )obj["countByGem"];
            afterClick();
        }
    }

    void afterClick( int id = 0 )
    {
        int nSubject = (int)eSubjectKind.POST_FETCH_BUY_CARD_LIMIT_SHOW;
        ArrayList param = new ArrayList();

        // Order matters: listeners read param[0] as limit, param[1] as countByBean and param[2] as
        // countByGem.
        param.Add( limit );
        param.Add( countByBean );
        param.Add( countByGem );

        SubjectNotify( ( eSubjectKind )nSubject, param );
    }
}
