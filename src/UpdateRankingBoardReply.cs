/*
 * Loads the ranking board. On success the board is cleared and refilled from the "ranking"
 * entries, which are keyed by index strings. The player's own score and rank are then stored from
 * top-level keys. Only the Activity process gets an ON_RANKING_BOARD notice, but the data is
 * refreshed whatever process is current. A nonzero status shows an error box and leaves the old
 * board in place.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateRankingBoardReply : NetReplyBase
{
    public UpdateRankingBoardReply()
    {
    }

    public override void OnNetReply(JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = (int)obj["status"];

        if (status != 0)
        {         
            MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.ErrorCode + status,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }
            
        int count = 0;
        int rank_count = 0;
        uint _uid = 0;
        PlayerData.instance.HitParadeMgr.ClearAll();

        rank_count = obj["ranking"].Count;

        for (count = 0; count < rank_count; count++)
        {
            RankingData ranking = new RankingData();

            // The player id and nickname are taken through ToString, while the numbers are cast
            // from int to uint.
            ranking.PID = obj["ranking"][count.ToString()]["playerId"].ToString();
            ranking.Name = obj["ranking"][count.ToString()]["nickname"].ToString();
            ranking.Score = (uint)(int)obj["ranking"][count.ToString()]["score"];
            ranking.Level = (uint)(int)obj["ranking"][count.ToString()]["level"];
            ranking.Rank = (uint)(int)obj["ranking"][count.ToString()]["rank"];

            // UID is the entry's 1-based position in the reply, not a payload value; the entry
            // under "0" gets UID 1. Rank keeps the value the server sent.
            ranking.UID = (uint)count+1;
           
            PlayerData.instance.HitParadeMgr.AddRankData(ranking);
        }

        // These top-level values are read after the list, so a reply missing them throws only
        // after the board has been refilled.
        PlayerData.instance.HitParadeMgr.Score = (int)obj["score"];
        PlayerData.instance.HitParadeMgr.Rank = (int)obj["rank"];

        if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.Activity)
        {
            eSubjectKind enumValue = eSubjectKind.ON_RANKING_BOARD;

            ArrayList objectList = new ArrayList();
            objectList.Add((int)0);

            SubjectNotify(enumValue, objectList);
        }
    }
}
