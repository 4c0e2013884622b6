/*
 * Handles the reply to buying extra bag slots. Success posts POST_BUY_BAG_LIMIT with a single null
 * parameter, and any failure only shows an error box with no callback, so listeners hear about
 * success alone.
 */
using LitJson;
using EldaTor;
using System.Collections;

public class BuyBagLimitReply : NetReplyBase
{
    
    

    public BuyBagLimitReply()
    {
        
    }
    
    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        // The status is cast straight to the enum, so a code with no named member is kept as its
        // number.
        BuyBagLimitReplyEnum returnStatus = ( BuyBagLimitReplyEnum )( int ) obj["status"];
              
        if ( returnStatus != BuyBagLimitReplyEnum.BUY_BAG_LIMIT_SUCCESS )
        {
            //錯誤訊息
            string errorMsg = string.Empty;
            switch( returnStatus )
            {
                default:	//統一的Error
                    // An enum value with no name prints as its number, so the text reads as the
                    // ErrorCode prefix followed by the raw status.
                    errorMsg = DefConst.DefString.ErrorCode + returnStatus;
                    break;

            }
            
            //失敗錯誤對話窗
            MainBaseBehaviour.procMgr.ShowMsgBox( null, errorMsg, new string[]{ DefConst.DefString.Confirm }, null, null );
            
        }
        else
        {
            //購買背包欄位成功
            afterClick();
        }
    }

    void afterClick( int id = 0 )
    {
        int nSubject = (int)eSubjectKind.POST_BUY_BAG_LIMIT;
        ArrayList param = new ArrayList();
        param.Add( null );              
        SubjectNotify( (eSubjectKind)nSubject, param );   
    }
    
    /// <summary>
    /// Only the success value is named; every error code reaches the default branch.
    /// </summary>
    public enum BuyBagLimitReplyEnum 
     {
        BUY_BAG_LIMIT_SUCCESS = 0,			//成功
	 }
}
