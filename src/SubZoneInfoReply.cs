/*
 * Loads per-subzone progress during login. A nonzero status shows an error box and returns without
 * calling OnLoginReplyComplete. Otherwise the subzone list is cleared and rebuilt from the object
 * under key "0", whose keys are subzone IDs. Each entry carries pass counts and an evaluation.
 * Finally, the login sequence is told this reply is complete.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class SubZoneInfoReply : NetReplyBase
{
    public SubZoneInfoReply()
    {
    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            string _str = string.Empty;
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

        // The object is cast to IDictionary only to enumerate its keys. The values are read again
        // through obj["0"][keys].
        IDictionary jd = (IDictionary)obj["0"];

        PlayerData.instance.subZoneMgr.ClearAllSubZone();
        foreach (string keys in jd.Keys)
        {
            SubZone _subZone = new SubZone();
            // Keys are numeric strings, so "12" becomes ID 12. A non-numeric key makes
            // Convert.ToInt32 throw.
            _subZone.ID = System.Convert.ToInt32(keys);
            _subZone.passCount = (int)obj["0"][keys]["passCounts"];
            _subZone.dailyPassCount = (int)obj["0"][keys]["dailyPassCounts"];
            _subZone.evaluation = (int)obj["0"][keys]["evaluation"];

            PlayerData.instance.subZoneMgr.AddSubZone(_subZone);
        }

        MainBaseBehaviour.procMgr.OnLoginReplyComplete("SubZoneInfoReply complete");
    }
}
