/*
 * Handles the reply to buying a bonus card. Success builds a PC from the optional "cardStruct"
 * object and posts it as the only parameter of POST_BUY_BONUS_CARD, or posts null when the reply
 * carries no card. Failure shows an error box and posts nothing.
 */
using LitJson;
using EldaTor;
using System.Collections;

public class BuyBonusCardReply : NetReplyBase
{
    /// <summary>
    /// Set on every success before afterClick reads it, so a notification never carries a card from
    /// an earlier reply.
    /// </summary>
    PC bonusCardPC;

    public BuyBonusCardReply()
    {
    }

    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();
        int status = ( int )obj["status"];
        if ( status != 0 )
        {
            string errorMsg = string.Empty;
            switch( status )
            {
                default:
                    errorMsg = DefConst.DefString.ErrorCode + status;
                    break;
                // 343004 shows the not-enough-gems text, and all other codes show the generic
                // error text with the number.
                case 343004:
                    errorMsg = DefConst.DefString.NoEnoughGem;
                    break;
            }
            
            MainBaseBehaviour.procMgr.ShowMsgBox( null, errorMsg, new string[]{ DefConst.DefString.Confirm }, null, null );
        }
        else
        {
            if(obj.Contains("cardStruct"))
            {
                JsonData cardStruct = obj["cardStruct"];
                
                bonusCardPC = new PC();
                
                // Integer fields are unboxed as int before the uint conversion, because LitJson
                // stores them as int.
                bonusCardPC.UID = ( uint )( int )cardStruct["uid"];
                bonusCardPC.CardID = ( uint )( int )cardStruct["cardId"];
                bonusCardPC.originalRare = ( int )cardStruct["originalRarity"];
                bonusCardPC.nowRare = ( int )cardStruct["nowRarity"];
                bonusCardPC.level = ( int )cardStruct["level"];
                bonusCardPC.exp = ( int )cardStruct["exp"];
                bonusCardPC.hp = ( int )cardStruct["hp"];
                bonusCardPC.attack = ( int )cardStruct["attack"];
                // Any nonzero flag value counts as true.
                bonusCardPC.isLock = ( int )cardStruct["isLock"] != 0 ? true : false;
                bonusCardPC.isInUse = ( int )cardStruct["isInUse"] != 0 ? true : false;
                bonusCardPC.extraHp = ( int )cardStruct["extraHp"];
                bonusCardPC.extraAttack = ( int )cardStruct["extraAt"];
                bonusCardPC.skill02 = ( int )cardStruct["skill2Id"];
                bonusCardPC.skillLevel02 = ( int )cardStruct["skill2Level"];
                bonusCardPC.weapon = ( int )cardStruct["weaponId"];
                bonusCardPC.armor = ( int )cardStruct["armorId"];
                bonusCardPC.accessory = ( int )cardStruct["accessoryId"];
            }
            else
            {
                // Without cardStruct, listeners get null as param[0] and must handle a purchase
                // that returned no card.
                bonusCardPC = null;
            }
            
            afterClick();
        }
    }

    void afterClick( int id = 0 )
    {
        int nSubject = (int)eSubjectKind.POST_BUY_BONUS_CARD;
        ArrayList param = new ArrayList();

        param.Add( bonusCardPC );

        SubjectNotify( (eSubjectKind)nSubject, param );
    }
}
