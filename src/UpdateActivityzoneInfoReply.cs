/*
 * Refreshes the activity zones from the server. Active and notice zones are rebuilt from the
 * reply, keeping only entries whose design table data is complete according to isExistData. Each
 * active zone is expanded into sub zones that take their pass counts from saved records. The
 * player is then moved to the Activity screen, or, if already there, the screen is notified with
 * the raw reply.
 */
using LitJson;
using EldaTor;
using System.Collections;
using System;

public class UpdateActivityzoneInfoReply : NetReplyBase
{

    public UpdateActivityzoneInfoReply()
    {
        
    }

    public override void OnNetReply( JsonData obj )
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();
        int status = ( int )obj["status"];
        if ( status != 0 )
        {
            string Error = string.Empty;
            Error = DefConst.DefString.ErrorCode + status.ToString();

            string[] btnList = { DefConst.DefString.Confirm };
            MainBaseBehaviour.procMgr.ShowMsgBox( DefConst.DefString.Error, Error, btnList );
            return;
        }
        
        // The reload timer is reset only when the activity data manager reports that a reload is
        // due.
        if ( Main.Instance.activityDataMgr.CheckRelad() )
        {
            Main.Instance.activityDataMgr.ResetReloadTime();
        }


        
        int activeCount = 0;
        int Amount = 0;


        // Active zones are cleared before the loop, so the list holds only this reply's zones.
        PlayerData.instance.activityZoneMgr.ClearAllActiveZone();
        Amount = obj["active"].Count;
        // Entries are read by index keys "0" up to Count minus 1, so the active array has to use
        // contiguous keys.
        for ( activeCount = 0 ; activeCount < Amount ; activeCount++ )
        {
            if ( !isExistData( ( int )obj["active"][activeCount.ToString()]["id"] ) )
            {
                continue;
            }

            ActiveZone actAZone = new ActiveZone();
    
            // ID is the entry's index in the reply, so when entries are skipped the stored IDs
            // have gaps, for example 0 and 2.
            actAZone.ID = activeCount;
            actAZone.mainZoneID = ( int )obj["active"][activeCount.ToString()]["id"];
            actAZone.startLongTime = ( int )obj["active"][activeCount.ToString()]["startTimestamp"];
            actAZone.endLongTime = ( int )obj["active"][activeCount.ToString()]["endTimestamp"];
            
            PlayerData.instance.activityZoneMgr.AddActiveZone( actAZone );

            EventInfoRow evtMainData = Main.Instance.activityDataMgr.GetActivityInfoDataByMainID( actAZone.mainZoneID );
            if ( evtMainData == null )
            {
                return;
            }
   
            string[] actData = evtMainData.param.Split( ',' );
            // The info row's param is a comma-separated list of sub zone ids; int.Parse throws if
            // any piece is not a number.
            int[] actSubID = Array.ConvertAll( actData , int.Parse );

            for ( int i = 0 ; i < actSubID.Length ; i++ )
            {
                ActiveSubZone Data = new ActiveSubZone();
                RecordEventSubZone actRData = new RecordEventSubZone();
                Data.subZoneID = actSubID[i];

                // Sub zones are keyed as main id, underscore, sub id, for example main 5 and sub
                // 12 give "5_12". The same key finds the saved record whose pass counts are added
                // in.
                string Key = actAZone.mainZoneID + "_" + Data.subZoneID;
                actRData = PlayerData.instance.activityZoneMgr.GetRecordEventSubZone( Key );
                if ( actRData != null )
                {
                    Data.passCount += actRData.passCount;
                    Data.dailyPassCount += actRData.dailyPassCount;
                }

                PlayerData.instance.activityZoneMgr.AddActiveSubZone( Key , Data );
            }
        }


        int NoticeCount = 0;        
        // Notice zones are cleared too, so a refresh does not keep the last reply's notices.
        PlayerData.instance.activityZoneMgr.ClearAllNoticeZone();
        Amount = obj["notice"].Count;
        for ( NoticeCount = 0 ; NoticeCount < Amount ; NoticeCount++ )
        {
            // Notice entries go through the same design table check as active ones, and skipped
            // entries leave gaps in the index-based IDs.
            if ( !isExistData( ( int )obj["notice"][NoticeCount.ToString()]["id"] ) )
            {
                continue;
            }

            NoticeZone nZone = new NoticeZone();

            nZone.ID = NoticeCount;
            nZone.mainZoneID = ( int )obj["notice"][NoticeCount.ToString()]["id"];
            nZone.startLongTime = ( int )obj["notice"][NoticeCount.ToString()]["startTimestamp"];
            nZone.endLongTime = ( int )obj["notice"][NoticeCount.ToString()]["endTimestamp"];

            PlayerData.instance.activityZoneMgr.AddNoticeZone( nZone );
        }
   
        // Outside the Activity process the player is moved there; inside it, the open screen gets
        // POST_UPDATE_ACTIVITY_INFO with the whole reply.
        if ( MainBaseBehaviour.procMgr.curProc.procID != eProcID.Activity )
        {
            SwitchToActivity();
        }
        else
        {
            int nSubject = ( int )eSubjectKind.POST_UPDATE_ACTIVITY_INFO;
            ArrayList param = new ArrayList();
            param.Add( obj );
            MainBaseBehaviour.procMgr.HideLoadingCircle();
            SubjectNotify( ( eSubjectKind )nSubject, param );
        }
    }

    void SwitchToActivity()
    {
        ArrayList data = new ArrayList();
        // The Activity process receives the tab button to select as its only data entry.
        data.Add( ( int )DefConst.eTabBtn.Btn_Activity );
        MainBaseBehaviour.procMgr.switchToProc( eProcID.Activity, data );
    }

    /// <summary>
    /// Returns true only when the main event row exists, its info row (reached through eventInfoId)
    /// exists, and every sub zone id in the info row's comma list has a sub zone row. The first
    /// missing row returns false.
    /// </summary>
    bool isExistData( int mainZoneID )
    {
        EventRow eventMainData = Main.Instance.activityDataMgr.GetActivityMainData( mainZoneID );
        if ( eventMainData == null )
        {
            return false;
        }

        EventInfoRow zoneInfo = Main.Instance.activityDataMgr.GetActivityInfoData( eventMainData.eventInfoId );
        if ( zoneInfo == null )
        {
            return false;
        }

        string[] zoneData = zoneInfo.param.Split( ',' );
        int[] zoneID = Array.ConvertAll( zoneData , int.Parse );

        for ( int i = 0 ; i < zoneID.Length ; i ++ )
        {
            EventSubZoneRow subZone = Main.Instance.activityDataMgr.GetActivityZoneData( zoneID[ i ] );
            if ( subZone == null )
            {
                return false;
            }
        }

        return true;
    }
}
