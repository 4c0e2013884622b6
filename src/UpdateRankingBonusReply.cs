/*
 * Stores the ranking bonus timing, then reacts according to the current process. On success the
 * bonus is reset and set from countdown, percent and totalCountdown. During title or server-list
 * login it reports completion to the login sequence. On Activity it notifies listeners only when
 * GetBonusTime is above 0. On ZoneInfo it pops back with the subzone-list open type, and on any
 * other process nothing more happens.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateRankingBonusReply : NetReplyBase
{
    public UpdateRankingBonusReply()
    {
    }

    public override void OnNetReply(JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        int status = (int)obj["status"];
        // A failed status returns before the switch, so OnLoginReplyComplete is not called during
        // login in that case.
        if (status != 0)
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.ErrorCode + status,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }

        // The reset runs before SetRankingBonus, and both run before any process-specific step.
        PlayerData.instance.HitParadeMgr.ResetRankingRonus();
        PlayerData.instance.HitParadeMgr.SetRankingBonus((int)obj["countdown"], (int)obj["percent"], (int)obj["totalCountdown"]);

        switch (MainBaseBehaviour.procMgr.curProc.procID)
        {
            case eProcID.TitlePage:
            case eProcID.ServerList:
                MainBaseBehaviour.procMgr.OnLoginReplyComplete("UpdateCollectionBookDataRelpy complete");
                break;

            case eProcID.Activity:
                // A bonus time of 0 or below sends no notice even on Activity.
                if (PlayerData.instance.HitParadeMgr.GetBonusTime() > 0)
                {
                    eSubjectKind enumValue = eSubjectKind.ON_RANKING_BOARD_BONUS;

                    ArrayList objectList = new ArrayList();
                    objectList.Add((int)0);

                    SubjectNotify(enumValue, objectList);
                }
                break;

            case eProcID.ZoneInfo:
                // The list carries one argument, the subzone-list open type, which is passed to
                // popAndSwitchToProc together with false.
                ArrayList listeners = new ArrayList();
                listeners.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST);
                MainBaseBehaviour.procMgr.popAndSwitchToProc(listeners, false);
                break;

            default:
                break;
        }
    }
}
