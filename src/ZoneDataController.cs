using UnityEngine;
using System;
using EldaTor;

/**
@brief Channel, Zone 선택시 처리
*/
public class ZoneDataController {
    /// <summary>
    /// Results returned by onSelectZone and onSelectSubZone. RESULT_FAIL_NO_FRIEND is never
    /// returned by the code in this class.
    /// </summary>
    public enum SELECT_ZONE_RESULT
    {
        RESULT_OK,
        RESULT_FAIL_PRE_ZONE_NOT_PASS,
        RESULT_FAIL_NO_ACT_POINT,
        RESULT_FAIL_UNREACH_LEVEL,
        RESULT_FAIL_NO_FRIEND,
        RESULT_FAIL_ERROR_TIME,
        RESULT_FAIL_NO_BAG_SPACE,
        RESULT_FAIL_NO_CHALLENGE_COUNT
    };

    /// <summary>
    /// Taken from PlayerData.instance at construction, so PlayerData.instance must exist before
    /// this controller is created.
    /// </summary>
    private SubZoneManager subZoneMgr;

    public ZoneDataController() {
        subZoneMgr = PlayerData.instance.subZoneMgr;
    }

    /**
     @brief zone을 선택했을때 조건 체크
     */
    public SELECT_ZONE_RESULT onSelectZone(uint uiZoneID_) {
        // # 선행필수 존 확인
        if (false == zoneCheckPreSubZone(uiZoneID_)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_PRE_ZONE_NOT_PASS;
        }

        // 레벨 확인하기
        if (false == zoneCheckLevel(uiZoneID_, PlayerData.instance.level)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_UNREACH_LEVEL;
        }

        // 시간 확인하기
        if (false == zoneCheckAvailableTime(uiZoneID_)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME;
        }

        return SELECT_ZONE_RESULT.RESULT_OK;
    }

    /**
     @brief SubZone을 선택했을때 조건 체크
     */
    public SELECT_ZONE_RESULT onSelectSubZone(uint uiSubZoneID_) {
        // # 선행필수 존 확인
        if (false == subZoneCheckPreSubZone(uiSubZoneID_)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_PRE_ZONE_NOT_PASS;
        }

        // 레벨 확인하기
        if (false == subZoneCheckLevel(uiSubZoneID_, PlayerData.instance.level)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_UNREACH_LEVEL;
        }

        // 시간 확인하기
        if (false == subZoneCheckAvailableTime(uiSubZoneID_)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME;
        }

        // 전투도전횟수 확인하기
        if (false == subZoneCheckChallengeTimes(uiSubZoneID_)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_NO_CHALLENGE_COUNT;
        }

        // AP 확인하기
        if (false == subZoneCheckActPoint(uiSubZoneID_, PlayerData.instance.ep)) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_NO_ACT_POINT;
        }

        // # 가방공간체크
        if (false == checkUserBagSpace()) {
            return SELECT_ZONE_RESULT.RESULT_FAIL_NO_BAG_SPACE;
        }

        return SELECT_ZONE_RESULT.RESULT_OK;
    }


    /**
     @brief Zone 선행필수 SubZone 확인
     @param iZoneID        내가 선택한 iZoneID
     */
    public bool zoneCheckPreSubZone(uint iZoneID) {
        // A missing zone row fails every check that reads it, so an unknown zone ID can never be
        // entered.
        ZoneRow drZone = DesignTableMgr.Instance.GetZoneData(iZoneID);
        if (null == drZone) { return false; }

        // The prerequisite is a single subzone ID, and 0 means no prerequisite.
        int iLimitZone = drZone.zone_limit;

        // 조건이 없으면 통과
        if (0 == iLimitZone) { return true; }

        // 해당 zone을 갔는지?
        SubZone subZone = subZoneMgr.GetSubZone(iLimitZone);
        if (null == subZone) { return false; }
        // The prerequisite subzone counts as passed once it has been cleared at least once.
        if (1 <= subZone.passCount) { return true; }

        return false;
    }


    /**
     @brief Zone 레벨조건확인
     @param iZoneID  Zone
     @param iNowLevel 지금 레벨
     */
    public bool zoneCheckLevel(uint iZoneID, int iNowLevel) {
        ZoneRow drZone = DesignTableMgr.Instance.GetZoneData(iZoneID);
        if (null == drZone) { return false; }
        
        if (iNowLevel < drZone.level) { return false; }
        
        return true;
    }


    /**
     @brief Zone 진입시간 확인하기
     @param iZoneID  Zone
     */
    public bool zoneCheckAvailableTime(uint iZoneID) {
        // Always passes. Entry time is never checked for zones.
        return true;
    }



    /**
     @brief SubZone 선행필수 SubZone 확인
     @param iSubZoneID     내가 선택한 SubZoneID
     */
    public bool subZoneCheckPreSubZone(uint iSubZoneID) {
        SubZoneRow drSubzone = DesignTableMgr.Instance.GetSubzoneData(iSubZoneID);
        if (null == drSubzone) { return false; }

        // 선행필수 존은 여러개 입력가능 , 로 구분
        char[] charSeparators = new char[] { ',' };
        // The prerequisite field may hold several subzone IDs separated by commas, for example
        // "101,102". Every one of them must have been passed.
        String[] preSubZoneIDs = drSubzone.preSubZoneID.Split(charSeparators);
        foreach (String preSubZoneID in preSubZoneIDs) {
            // 조건이 없으면 통과
            if (null == preSubZoneID || 0 == preSubZoneID.Length) { return true; }
            // Each entry is parsed as a double and then truncated to an int, so "101.0" gives 101.
            // Text that is not a number throws a FormatException.
            int iLimitSubZone = (Int32)Convert.ToDouble(preSubZoneID);
            // An entry of 0 also ends the check early with success, and later entries are not
            // looked at.
            if (0 == iLimitSubZone) { return true; }

            // 현재 선행필수 서브존의 획득ID가 1이상 있어야함.
            SubZone subZone = subZoneMgr.GetSubZone(iLimitSubZone);
            if (null == subZone) { return false; }
            // A subzone that has never been passed blocks entry even if it has a record.
            if (0 == subZone.passCount) { return false; }
        }

        return true;
    }
    
    
    /**
     @brief SubZone Act Point 검사
     @param iSubZoneID     SubZoneID
     @param iNowAP         현재 Act Point
     */
    public bool subZoneCheckActPoint(uint iSubZoneID, int iNowAP) {
        SubZoneRow drSubzone = DesignTableMgr.Instance.GetSubzoneData(iSubZoneID);
        if (null == drSubzone) { return false; }

        // Equal energy is enough. With 5 energy and costAp 5, entry is allowed.
        if (iNowAP < drSubzone.costAp) {
            Debug.LogWarning("AP不足 : now(" + iNowAP + "), need(" + drSubzone.costAp + ")");
            return false;
        }

        return true;
    }

    /**
     @brief SubZone 레벨조건 확인
     @param iSubZoneID     SubZoneID
     @param iNowLevel      현재 Player Level
     */
    public bool subZoneCheckLevel(uint iSubZoneID, int iNowLevel) {
        // Only checks that the row exists. The player's level is not compared here.
        SubZoneRow drSubzone = DesignTableMgr.Instance.GetSubzoneData(iSubZoneID);
        if (null == drSubzone) { return false; }

        return true;
    }

    /**
     @brief SubZone 진입시간 확인
     @param iSubZoneID     SubZoneID
     */
    public bool subZoneCheckAvailableTime(uint iSubZoneID) {
        SubZoneRow drSubzone = DesignTableMgr.Instance.GetSubzoneData(iSubZoneID);
        if (null == drSubzone) { return false; }

        return true;
    }

    /**
     @brief SubZone 전투횟수 확인
     @param iSubZoneID     SubZoneID
     */
    public bool subZoneCheckChallengeTimes(uint iSubZoneID) {
        SubZoneRow drSubzone = DesignTableMgr.Instance.GetSubzoneData(iSubZoneID);
        if (null == drSubzone) { return false; }

        // The daily pass count is compared against the row's available_times limit.
        int dailPassCount = subZoneMgr.GetDailyPassCount((Int32)iSubZoneID);
        int maxPassCount = drSubzone.available_times;
        // 0이면 무한
        if (0 == maxPassCount) { return true; }
        // With a limit of 3, passes 0, 1 and 2 allow entry, and a 3rd pass blocks it.
        if (dailPassCount < maxPassCount) { return true; }

        return false;
    }

    /// <summary>
    /// Bag space only covers the card limit, as reported by PlayerData.
    /// </summary>
    public bool checkUserBagSpace() {
        return PlayerData.instance.CheckCardLimitEnough();
    }

    /**
     @brief 유저가 서브존에 진입했을때 처리
     @param iSubZoneID     SubZone Id
     */
    public void userEnterSubZone(uint iSubZoneID) {
        SubZoneRow drSubzone = DesignTableMgr.Instance.GetSubzoneData(iSubZoneID);
        if (null == drSubzone) { return; }

        // Subtracts the energy cost with no floor. It relies on subZoneCheckActPoint having passed
        // first, or ep can go negative.
        PlayerData.instance.ep -= drSubzone.costAp;
    }
}
