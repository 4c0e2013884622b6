/*
 * Sets the player's gold from the "params" value and broadcasts ON_POWER_COIN_DIAMOND_UPDATE with
 * the whole reply object as its only element, unlike the six-value snapshot sent for the same
 * subject elsewhere.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateMoneyReply : NetReplyBase
{
    public UpdateMoneyReply()
    {

    }

    public override void OnNetReply(JsonData jd)
    {
        int money = (int)jd["params"];
        PlayerData.instance.gold = money;

        eSubjectKind enumValue = eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE;

        ArrayList objectList = new ArrayList();
        objectList.Add(jd);

        SubjectNotify(enumValue, objectList);
    }
}
