/*
 * Keeps a singleton pool of effect prefabs loaded from asset bundles and decides which effect
 * bundles to queue for download before a fight. SetTeamData and DownloadEffectFromFightData walk
 * cards, combinations and fight-show entries down to skill ids. SetSkillData turns each skill into
 * effect rows and queues each effect file's bundle path; files that belong to the owner team are
 * added to ProtectedList. _TeamCard_Challenger remembers the owner team's card ids, and
 * ProtectedList is cleared only when an unseen card id appears. When a bundle arrives,
 * LoadObjFromAB takes the object named after the last path segment, deactivates it and pools it
 * once per name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

/**
    用於保存一個specific scene裏边實例化的對象，並實現對象的池回機制。
 */
public class EffectObjectPoolMgr : ObjectPoolBase
{
    /// <summary>
    /// Created on first access to instance. The public constructor still allows separate instances,
    /// each with its own _TeamCard_Challenger list.
    /// </summary>
    static EffectObjectPoolMgr _effObjMgr = null;
    public static EffectObjectPoolMgr instance
    {
        get
        {
            if ( _effObjMgr == null )
            {
                _effObjMgr = new EffectObjectPoolMgr();
            }
            return _effObjMgr;
        }
    }

    public EffectObjectPoolMgr()
    {
        _TeamCard_Challenger = new List<uint>();
    }

    protected override void LoadObjFromAB()
    {// override
        string strObjName = CurrentFetcherObjName;
        // Keeps the text after the last slash, so "host/fx/spark" gives "spark". With no slash,
        // LastIndexOf returns -1, which plus 1 is 0, so the whole name is kept.
        int iLastSlash = strObjName.LastIndexOf( "/" ) + 1;
        if ( iLastSlash >= 0 )
        {
            strObjName = strObjName.Substring( iLastSlash );
        }

        // A fetch error is logged, but loading still goes on to the bundle check.
        if ( CurrentFetcher.error != string.Empty )
        {
            Debug.LogError("Load effect obj error : "+CurrentFetcher.error);
        }

        GameObject obj = null;
        if ( CurrentFetcher.assetBundle != null )
        {
            obj = CurrentFetcher.assetBundle.Load( strObjName, typeof( GameObject ) ) as GameObject;
        }
        else
        {
            Debug.LogError( "!!! eff ab is null !!! strObjName : " + strObjName );
            Debug.LogError( "!!! eff ab is null !!! CurrentFetcher url : " + CurrentFetcher.url );
        }

        // The pooled template is stored inactive, and a name already in the pool keeps its first
        // object.
        if ( obj != null )
        {
            obj.SetActive( false );
            if ( false == IsExist( strObjName ) )
            {
                AddObjectToPool( strObjName, obj );
            }
        }
    }

    public void DestroyTempObject()
    {
    }

    /// <summary>
    /// Card ids of the last owner team handled by SetTeamData, compared against new card lists to
    /// decide whether ProtectedList is cleared.
    /// </summary>
    List<uint> _TeamCard_Challenger;
    /// <summary>
    /// For the owner team, nothing happens if every card id is already recorded, and an empty array
    /// changes nothing. The first unseen id clears both the recorded ids and ProtectedList, and
    /// then every card is reprocessed and re-recorded; ids of zero or less are recorded but
    /// skipped. Other teams are always processed and are never recorded or protected.
    /// </summary>
    public void SetTeamData( gDefines.FightCard[] cardData, bool bOwnerTeam = false )
    {
        bool bCheckFlag = false;
        CardRow cardDef;
        string[] strCombination;
        CombinationRow combinationDef;
        if ( cardData == null )
            return;

        if ( bOwnerTeam )
        {
            for ( int i = 0 ; i < cardData.Length ; i++ )
            {
                if ( !_TeamCard_Challenger.Contains( cardData[i].nCardID ) )
                {
                    _TeamCard_Challenger.Clear();
                    ProtectedList.Clear();
                    bCheckFlag = true;
                    break;
                }
            }
        }
        else
            bCheckFlag = true;

        if ( !bCheckFlag )
            return;

        for ( int i = 0 ; i < cardData.Length ; i++ )
        {
            if ( bOwnerTeam )
                _TeamCard_Challenger.Add( cardData[i].nCardID );
            if ( cardData[i].nCardID <= 0 )
            {
                continue;
            }
            cardDef = DesignTableMgr.Instance.GetCardData( cardData[i].nCardID );
            if ( cardDef == null )
            {
                Debug.LogError( "EffectObjectPoolMgr->SetTeamData. CardRow data not found." );
                continue;
            }
            this.SetSkillData( cardDef.skill1, bOwnerTeam );
            this.SetSkillData( cardDef.skill2, bOwnerTeam );

            // combinationSkills is a comma-separated list of combination ids, and "0" means none.
            // For example, "12,15" gives two lookups. Each entry goes through uint.Parse, so a
            // non-numeric entry throws FormatException.
            strCombination = cardDef.combinationSkills.Split( ',' );

			if ( strCombination != null && cardDef.combinationSkills != "0" && strCombination.Length > 0 )
            {
                for ( int nIndex = 0 ; nIndex < strCombination.Length ; ++nIndex )
                {
                    combinationDef = DesignTableMgr.Instance.GetCombinationData( uint.Parse( strCombination[nIndex] ) );
                    if ( combinationDef == null )
                    {
                        Debug.LogError( "EffectObjectPoolMgr->SetTeamData. Combination data is null." );
                        continue;
                    }

					// The combination's icon atlas is downloaded only when a bundle version is
					// known for its path, that is, when GetAbVersion does not return -1.
					string strCombinationAtlasPath = WndBase.GetDownloadAtlasPath(combinationDef.icon, "Icon");
                    int nVersion = AbVersionHolder.Instance.GetAbVersion(strCombinationAtlasPath);
                    if (nVersion != -1)
                    {
                        AtlasFetcherMgr.Instance.DownLoadAtlas(strCombinationAtlasPath);
                    }

                    SetSkillData( combinationDef.skillId, bOwnerTeam );
                }
            }
        }
    }

    /// <summary>
    /// Checks the owner team as SetTeamData does, but only clears the lists and does not record the
    /// new ids. For UniteSkill entries, nValue is a combination id that is mapped to its skillId,
    /// and its icon atlas is queued; other entries use nValue directly. Entries with align 0 are
    /// treated as the owner team. The two drop effects are queued last, even when FightShowDatas is
    /// empty.
    /// </summary>
    public void DownloadEffectFromFightData( gDefines.FightCard[] cardData, ArrayList FightShowDatas )
    {
        /// 如果轉換換隊伍，需要remove force keep list
        if ( cardData == null )
        {
            return;
        }
        if ( FightShowDatas == null )
        {
            return;
        }

        gDefines.FightShow_Data datum;
        int nAnimateSkillID;
        CombinationRow CombinationData;
        /// 包含team data 和 戰鬥特效 移除一毛特效
        for ( int i = 0 ; i < cardData.Length ; i++ )
        {
            if ( !_TeamCard_Challenger.Contains( cardData[i].nCardID ) )
            {
                _TeamCard_Challenger.Clear();
                ProtectedList.Clear();
                break;
            }
        }
        /// set effect data
        for ( int i = 0 ; i < FightShowDatas.Count ; i++ )
        {
            datum = FightShowDatas[i] as gDefines.FightShow_Data;
            if ( datum == null )
            {
                Debug.LogError( "FightShow data is null!" );
                continue;
            }

            nAnimateSkillID = datum.nValue;
            if ( datum.act == gDefines.FightAct.UniteSkill )
            {
                CombinationData = DesignTableMgr.Instance.GetCombinationData( ( uint )datum.nValue );
                if ( CombinationData != null )
                {
                    nAnimateSkillID = CombinationData.skillId;

					string strCombinationAtlasPath = WndBase.GetDownloadAtlasPath(gDefines.GetAtlasName(CombinationData.icon), "Icon");
                    int nVersion = AbVersionHolder.Instance.GetAbVersion(strCombinationAtlasPath);
                    if (nVersion != -1)
                    {
                        Debug.Log("download 合體技圖檔 : " + strCombinationAtlasPath);
                        AtlasFetcherMgr.Instance.DownLoadAtlas(strCombinationAtlasPath);
                    }
                }
                else
                {
                    Debug.LogError( "unite skill, but skill id not found. id = " + datum.nValue );
                    continue;
                }
            }

            if ( ( int )datum.align == 0 )
            {
                SetSkillData( nAnimateSkillID, true );
            }
            else
            {
                SetSkillData( nAnimateSkillID, false );
            }
        }
        DownLoadDropEffect();
    }

    /// <summary>
    /// A skill leads to its effect-show parse, whose first three parts each have three steps. These
    /// nine step ids are looked up as effect rows: missing rows are skipped silently, and rows with
    /// an empty filename are logged and skipped.
    /// </summary>
    public void SetSkillData( int nSkillID, bool bOwnerTeam = false )
    {
        if ( nSkillID <= 0 )
        {
            return;
        }

        SkillRow skillData = DesignTableMgr.Instance.GetSkillData( (uint)nSkillID );
        if ( skillData == null )
        {
            Debug.LogError( "EffectObjectPoolMgr->SetTeamData. Skill data is null." );
            return;
        }
        gDefines.EffectPartAll effPartAll;
        effPartAll = DesignTableMgr.Instance.GetEffectShowParse( (uint)skillData.effectId );
        if ( effPartAll == null )
        {
            Debug.LogError( "EffectObjectPoolMgr->SetTeamData. effPartAll data is null." );
            return;
        }

        uint nEffectID = 0;
        string strAbName = string.Empty;
        for ( int i = 0 ; i < 3 ; i++ )
        {
            for ( int j = 0 ; j < 3 ; j++ )
            {
                nEffectID = ( uint )effPartAll.parts[i].steps[j].nID;
                EffectRow effectData = DesignTableMgr.Instance.GetEffectData( nEffectID );
                if ( effectData == null )
                {
                    continue;
                }
                if ( effectData.filename == string.Empty )
                {
                    Debug.LogError( "EffectObjectPoolMgr->SetTeamData. effDef.filename is null." );
                    continue;
                }

                if ( bOwnerTeam )
                {
                    ProtectedList.Add( effectData.filename );
                }

                // The bundle path is queued unless the name is both already pooled and currently
                // downloading.
                if ( !IsExist( effectData.filename ) || !IsDownloading( effectData.filename ) )
                {
                    strAbName = AssetbundlePath.PatchHost + "_gui/gui_prefabs/fx/" + effectData.filename;
                    AddPathToDownloadList( strAbName );
                }
            }
        }
    }

    /// <summary>
    /// Effect rows 1 and 2 are always protected and queued regardless of team. Unlike in
    /// SetSkillData, they are queued without checking IsExist or IsDownloading.
    /// </summary>
    private void DownLoadDropEffect()
    {
        EffectRow effectData = DesignTableMgr.Instance.GetEffectData(1);
        ProtectedList.Add( effectData.filename );

        string strAbName = AssetbundlePath.PatchHost + "_gui/gui_prefabs/fx/" + effectData.filename;
        AddPathToDownloadList( strAbName );

        effectData = DesignTableMgr.Instance.GetEffectData( 2 );
        ProtectedList.Add( effectData.filename );

        strAbName = AssetbundlePath.PatchHost + "_gui/gui_prefabs/fx/" + effectData.filename;
        AddPathToDownloadList( strAbName );

    }
}
