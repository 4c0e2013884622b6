/*
 * Handles the reply to a paid battle continue (resurrection). On failure it shows an error box
 * whose button hands control back to the fight manager through afterBattle(1). On success it
 * charges the player locally, using cost row 1 in the pay currency chosen in GlobalData, counts
 * the purchase and the achievement, and then requests a fresh battle script for the same subzone
 * and deck.
 */
using LitJson;
using EldaTor;
using UnityEngine;

public class BattleContinueReply : NetReplyBase
{

    public BattleContinueReply()
    {

    }

    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = ( int )obj["status"];
        if ( status != 0 /*Success*/)
        {
            string Error = string.Empty;
            switch(status)
            {
                default:
                    Error = DefConst.DefString.ErrorCode + status;
                    break;
                // The order of the case labels does not matter in C#: 306003 shows the no-money
                // text, and every other code falls to the generic one.
                case 306003:
                    Error = DefConst.DefString.NoMoney;
                    break;
            }
           
            string[] btnList = { DefConst.DefString.Confirm };

            // Whatever button is pressed, the player is returned through afterBattle(1) rather
            // than left in the failed continue.
            MainBaseBehaviour.procMgr.ShowMsgBox( null, Error, btnList, RequestContinueAgain );
            return;
        }
        else
        {
            // Row 1 of the service deduction table holds the price of a battle continue in both
            // beans and gems.
            ServiceDeductRow BattleContinueCost = DesignTableMgr.Instance.GetServiceDeductData( 1 );


            // Only one currency is deducted, the one that matches payType. If payType matches
            // neither constant, nothing is charged and no purchase count changes.
            if ( GlobalData.instance.payType == DefConst.PAY_TYPE_BEAN )
            {
                PlayerData.instance.bean -= BattleContinueCost.bean;
                PlayerData.instance.buyResurrectionLimitCount_Bean++; 
            }
            else if ( GlobalData.instance.payType == DefConst.PAY_TYPE_GEM )
            {
                PlayerData.instance.ruby -= BattleContinueCost.gem;
                PlayerData.instance.buyResurrectionLimitCount_Gem++;
            }

                // The resurrection achievement is advanced by 1 for every successful reply,
                // whichever pay type branch ran.
                PlayerData.instance.achievementMgr.UpdateAchievement( DefConst.AchievementType.RESURRECTION_COUNT , 1 );
            
            NetRequest.instance.requestBattleScript( GlobalData.instance.enterSubzoneID, 
                                                     GlobalData.instance.useDeckID );
        }
    }

    void RequestContinueAgain( DefConst.MsgBoxBtnID clickBtnID )
    {
        Main.Instance.fightMgr.afterBattle( 1 );
    }
}
