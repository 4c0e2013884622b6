/*
 * Handles the store-info reply. A nonzero status shows an error box and stops. Otherwise the store
 * list, the first-deposit ID list and the store-event list are each cleared and refilled from the
 * payload, so the reply replaces earlier data instead of merging with it. After all three lists
 * are rebuilt, ON_STORE_DATA_CHANGED is broadcast.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class LoadStoreInfoReply : NetReplyBase
{
    public LoadStoreInfoReply()
    {

    }

    public override void OnNetReply(JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = (int)obj["status"];
        if (status != 0)
        {
            string _str = string.Empty;
            // Only the default case exists, so every nonzero status gives the error-code prefix
            // followed by the number. For example, status 5 shows ErrorCode + "5".
            switch (status)
            {
                default:
                    _str = DefConst.DefString.ErrorCode + status;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }

        // Store and event entries are fetched here, up front. First-deposit IDs are fetched later,
        // between their clear and their loop.
        JsonData jd_store = obj["store"];
        JsonData jd_storeEvent = obj["storeEvent"];
        
       
        PlayerData.instance.storeDataManager.ClearAllStoreData();
        for (int i = 0; i < jd_store.Count; i++)
        {
            // Entry i is looked up by the key i.ToString(), so the loop expects keys "0" through
            // Count-1.
            JsonData jdinner = jd_store[i.ToString()];
            int id = (int)jdinner["storeId"];
            PlayerData.instance.storeDataManager.AddStoreData(new StoreData(id));
        }

        PlayerData.instance.storeDataManager.ClearFirstDepositIDlist();
        JsonData jd_firstDepositIds = obj["firstDepositIds"];
        for (int i = 0; i < jd_firstDepositIds.Count; i++)
        {
            int dID = (int)jd_firstDepositIds[i.ToString()];
            PlayerData.instance.storeDataManager.AddFirstDepositID(dID);
        }
        
        PlayerData.instance.storeEventDataManager.ClearAllStoreEventData();
        for (int i = 0; i < jd_storeEvent.Count; i++)
        {
            JsonData jdinner = jd_storeEvent[i.ToString()];
            int eventId = (int)jdinner["storeEventId"];
            int startTimestamp = (int)jdinner["startTimestamp"];
            int endTimestamp = (int)jdinner["endTimestamp"];
            PlayerData.instance.storeEventDataManager.AddStoreEventData(new StoreEventData(eventId, startTimestamp, endTimestamp));
        }

        // Listeners are told only after all three lists are rebuilt. The single null element just
        // fills the argument list.
        afterClick(0);
    }

    void afterClick(int id = 0)
    {
        eSubjectKind enumValue = eSubjectKind.ON_STORE_DATA_CHANGED;

        ArrayList objectList = new ArrayList();
        objectList.Add(null);

        SubjectNotify(enumValue, objectList);
    }
}
