/*
 * Plays a prepared fight as a timed show and drives the scripted tutorial battles. DramaProcess is
 * the core coroutine: it waits for effect and texture downloads and plays the entry animation. It
 * then walks _FightShowDatas round by round, picks the attacker and defender arrays by side, runs
 * effect phases 0 to 2 through RunEffectProcess and applies the _Rule and _RuleEnd tables. Rounds
 * whose effect uses certain target codes hand phase 2 and the end rule to CallBackEffectProcess.
 * Shared flags such as bReturn, bStopEffect and _bFightWaitFlag let other callers stop the loop or
 * pause it for a dialog. The tutorial path loads units and drama rows from design tables as linked
 * chains, starts one DramaProcess per wave and shows a fixed reward after the last wave.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using static gDefines;
using EldaTor;

public partial class FightManager : MonoBehaviour
{

    /// <summary>
    /// Finishes a deferred attack for the callback path of DramaProcess. It expects e.parms to hold
    /// at least three items: a GameObject to destroy, a CallbackEffectArg with the round's state,
    /// and a delay. With fewer items, or when the first item is not a GameObject, it returns
    /// without doing anything. Otherwise it starts effect phase 2 and the hit effect, then applies
    /// the end rule.
    /// </summary>
    public void CallBackEffectProcess(TweenEvent e)
    {
        if (e.parms.Length < 3)
            return;
        
        var obj = e.parms[0] as GameObject;
        
        if (obj == null)
            return;
        
        var objCallbackEffectArg = e.parms[1] as CallbackEffectArg;
        // The skill is looked up from the round data's nValue. For a unite skill that value is a
        // combination id, so it is mapped to its skill id first, as DramaProcess does.
        var nSkillId = objCallbackEffectArg.data.nValue;
        if (objCallbackEffectArg.data.act == FightAct.UniteSkill)
        {
            var combination = DesignTableMgr.Instance.GetCombinationData((uint)nSkillId);
            if (combination != null)
                nSkillId = (int)combination.skillId;
        }
        var skillData = DesignTableMgr.Instance.GetSkillData((uint)nSkillId);
        
        GameObject tempObject = null;
        // A skill with distance 1 is handled as melee, as in DramaProcess: the attacker's alpha
        // effect starts and the attacker sprite at its AttTag slot is passed on to phase 2. For
        // any other distance, or an unknown skill, tempObject stays null.
        if (skillData != null && skillData.distance == 1)
        {
            Main.Instance.StartCoroutine(this.InfighterAlphaEff((int)objCallbackEffectArg.data.AttTag, objCallbackEffectArg.attSprite, objCallbackEffectArg.objAttTag));
            tempObject = objCallbackEffectArg.attSprite[(int)objCallbackEffectArg.data.AttTag];
        }

        // The delay is read from the text form of the third parameter, so 0.5 destroys obj after
        // half a second. Text that does not parse as a float throws here, before the destroy and
        // before any effect starts.
        var destroyDelay = float.Parse(e.parms[2].ToString());
        UnityEngine.Object.Destroy(obj, destroyDelay);
        // Phase 2 runs with the state stored in the argument object when the round was played, not
        // with DramaProcess's local variables. Those may already belong to later rounds, because
        // DramaProcess does not wait for this callback.
        Main.Instance.StartCoroutine(RunEffectProcess(2,
                                                     objCallbackEffectArg.effPartAll,
                                                     objCallbackEffectArg.data,
                                                     objCallbackEffectArg.nAttTag,
                                                     objCallbackEffectArg.objAttTag,
                                                     objCallbackEffectArg.objDefTag,
                                                     objCallbackEffectArg.objAttPos,
                                                     objCallbackEffectArg.objDefPos,
                                                     tempObject,
                                                     false,
                                                     null
                                                    ));
        if (skillData != null)
            Main.Instance.StartCoroutine(HitEffect(objCallbackEffectArg.effPartAll, objCallbackEffectArg.data, objCallbackEffectArg.defSprite, skillData.baseSkillId));
        
        // This check guards the end rule.
        if (skillData != null)
        {
            // Here the end-rule table is indexed by the skill's formulaId. The entry receives the
            // stored attacker and defender data from the argument, together with both HP slider
            // arrays.
            _RuleEnd[skillData.formulaId](objCallbackEffectArg.data,
                                          skillData,
                                          objCallbackEffectArg.objAttTag,
                                          objCallbackEffectArg.objDefTag,
                                          objCallbackEffectArg.attData,
                                          objCallbackEffectArg.defData,
                                          objCallbackEffectArg.attHpSlider,
                                          objCallbackEffectArg.defHpSlider
                                         );
        } 
    }

    /// <summary>
    /// Requests an early stop. DramaProcess checks bReturn at the start of each round, leaves its
    /// loop before playing the next one and then runs its normal cleanup.
    /// </summary>
    public void ExitFight()
    {
        bReturn = true;
    }

    /// <summary>
    /// True from the start of DramaProcess until its cleanup resets it.
    /// </summary>
    public bool RetrunFighting()
    {
        return bFightProcessing;
    }

    /// <summary>
    /// Passing true stops DramaProcess at the next round boundary, as ExitFight does. It also makes
    /// the cleanup show the test panel, re-enable the play input and button and hide the stop
    /// button. The cleanup then sets the flag back to false.
    /// </summary>
    public void StopEffect(bool bStop)
    {
        bStopEffect = bStop;
    }
    
    public void ClearFightShowData()
    {
        if (_FightShowDatas != null && _FightShowDatas.Count > 0)
        {
            _FightShowDatas.Clear();
        }
    }

    /// <summary>
    /// Per-frame fade of the unite-skill cut-in, doing work only while _UniteEff is active. _fTime
    /// adds up frame time. Each active child whose Delay has passed raises its alpha by its alpha
    /// range per second, so a range of 2 at 0.02 s per frame adds 0.04. Once a child's alpha passes
    /// AlphaEnd, its sound flag is consumed and the cut-in sound plays once for that child.
    /// </summary>
    public void FightMgrUpdate()
    {
        if (_UniteEff != null && _UniteEff.activeSelf)
        {
			_fTime += Time.deltaTime;
			
			// The fixed count of six requires both _csChildsColor and _csChildsSound to hold at
			// least six entries.
			for (int i=0;i<6;i++)	
			{
				if (!_csChildsColor[i].gameObject.activeSelf)
					continue;
				
				// The two branches are exclusive per frame. A child still below its end keeps
				// fading and cannot trigger its sound until a later frame finds it above AlphaEnd.
				if (_csChildsColor[i].GetAlpha( ) <= _csChildsColor[i].AlphaEnd
				&& _fTime > _csChildsColor[i].Delay)
				{
					_fAlphaPerFrame = Time.deltaTime * _csChildsColor[i].GetAlphaRange( );
					_csChildsColor[i].SetAlpha( _csChildsColor[i].GetAlpha( ) + _fAlphaPerFrame );
				}
				else if (_csChildsSound[i] && _csChildsColor[i].GetAlpha( ) > _csChildsColor[i].AlphaEnd)
				{
					_csChildsSound[i] = false;
                    AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_UnitedSkillCutIn);
				}
			}
        }
    }

    public void SetWinnerID(int nId)
    {
        _nWinnerID = nId;
    }

    public void SetGoldNum(int nGold)
    {
		iTopPanelGoldNum = nGold;
    }

    public void SetCardNum(int nCard)
    {
        iTopPanelCardNum = nCard;
    }

    public void SetFlagPVP(bool bState)
    {
        _bFlagPVP = bState;

    }
    public void SetWaveID(int nWaveId)
    {
        _nWaveID = nWaveId;
    }

    public void SetTotalWave(int nWaveTotal)
    {
        _nWaveTotal = nWaveTotal;
    }

    public void SetBattleEventSwitch(bool isGetEvent)
    { 
        _settlementDisplay.IsGetFightEvent = isGetEvent;
    }
    /// <summary>
    /// Returns the live defender array itself, not a copy, so any change made by the caller affects
    /// the running fight.
    /// </summary>
    public FightCard[] GetDefendersData()
    {
        return _Defenders;
    }
    public System.Collections.ArrayList GetFightWaveRewardsData()
    {
        return _FightWaveRewardData;
    }
    /// <summary>
    /// DramaProcess divides the round index by this value to get the round number shown on the
    /// panel, so it counts actions per displayed round. LoadFightDrama sets it to the number of
    /// drama rows it loaded.
    /// </summary>
    public void SetActionCount(int iActionCount)
    {
        _iActionCount = iActionCount;
    }

    /// <summary>
    /// A speed of 2 selects the sprite named "X2". The text label is cleared so that only the
    /// sprite shows.
    /// </summary>
    public void SetFightSpeedLabel(int speedNum)
    {
        _fightSpeedSprite.spriteName = "X"+speedNum;
        _fightSpeedLabel.text = null;
    }

    /// <summary>
    /// A winner id of 0 asks the server for the next battle script. Any other id shows the defeat
    /// resurrection board: the settlement type and state object are set before Show is called.
    /// </summary>
    public void afterBattle(int winnerID)
    {
        if (winnerID == 0)
        {
            RequestNextBattleScript(DefConst.MsgBoxBtnID.BTN1);
        }
        else
        {
            Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.DEFEAT_RESURRECTION_BOARD;
            Main.Instance.fightMgr.settlementDisplay.SetState(new DefeatResurrectionBoardState());
            Main.Instance.fightMgr.settlementDisplay.Show(); 
        }
    }

    /// <summary>
    /// The request always uses the current subzone and deck from GlobalData; the button id argument
    /// does not change it.
    /// </summary>
    void RequestNextBattleScript(DefConst.MsgBoxBtnID clickBtnID = default(DefConst.MsgBoxBtnID))
    {
        NetRequest.instance.requestBattleScript(GlobalData.instance.enterSubzoneID, GlobalData.instance.useDeckID);
    }


    /// <summary>
    /// Resets all four top-panel counters. The round label shows the localized round word followed
    /// by "0/30", and the gold and card labels show 0.
    /// </summary>
    public void InitTopPanelInfo()
    {
        iTopPanelAtribNum = 0;
        iTopPanelRoundNum = 0;
        iTopPanelCardNum = 0;
        iTopPanelGoldNum = 0;
        _roundLabel.text = DefConst.DefString.Round + " " + iTopPanelRoundNum + "/30";
        _cardLabel.text = iTopPanelCardNum.ToString();
        _goldLabel.text = iTopPanelGoldNum.ToString();
    }

    /// <summary>
    /// Coroutine that plays all of _FightShowDatas; bFightProcessing stays true while it runs. It
    /// needs _Challengers, _Defenders, their card rows and the UI arrays already set up, and a
    /// nonzero _iActionCount because it divides by it. At the end it clears the round and reward
    /// lists and calls edu_BattleFinish.
    /// </summary>
    public IEnumerator DramaProcess()
    {
        iTopPanelRoundNum = 0;
        _roundLabel.text = iTopPanelRoundNum + "/30";
        bFightProcessing = true;

        var data = default(FightShow_Data);
        var CardData = default(CardRow);
        CardRow[] CardDatas = null;
        var skillData = default(SkillRow);
        var combinationData = default(CombinationRow);

        var attData = default(FightCard);
        FightCard[] attDataAll = null;
        FightCard[] defData = null;

        GameObject[] objAttTag = null, objDefTag = null, tempAttTag = null, objAttPos = null, objDefPos = null, attSprite = null, defSprite = null;
        UISlider[] attHpSlider = null, defHpSlider = null;
        GameObject[] attInfighterTag = null, defInfighterTag = null;
        GameObject attackFightTag = default(GameObject);

        int nAttTag = default(int);
        float fInfitghterDealy = 0;
        bool bInfight = false;
        GameObject TempAttSprite = default(GameObject);
        int nValue = default(int);
        AnimationState animationstate = null;

        // Downloads for every effect the rounds will use are requested up front. The loop below
        // polls once per frame until the effect pool reports an empty list and completion, and no
        // atlas textures are still being fetched.
        EffectObjectPoolMgr.instance.DownloadEffectFromFightData(_Challengers, _FightShowDatas);
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        while (true)
        {
            if (EffectObjectPoolMgr.instance.DownloadListSize <= 0 &&
                EffectObjectPoolMgr.instance.DownloadComplete &&
                AtlasFetcherMgr.Instance.FetchingTexSize <= 0)
                break;
            yield return 1;
        }
        MainBaseBehaviour.procMgr.HideLoadingCircle(false);

        // The entry sequence is skipped when _bPlayTestEff is set, so a test run starts straight
        // at the first round. The sequence is the background, challengers sliding in (1 s), an
        // optional wave banner (1 s plus its move time, or 2 s), then defenders (2 s).
        if (_bPlayTestEff == false)
        {
            Main.Instance.backgroundMgr.Show("map_01a");
            Main.Instance.StartCoroutine(this.OpenCardChallenger());
            Main.Instance.StartCoroutine(StartEffectBySelect(_PanelChallenge_Target, FightPositionType.Pos_Anchor_To));
            yield return new WaitForSeconds(1.0f);
            if (isNeedBattleWaveEff)
            {
                _BattleWaveEff.SetActive(true);
                // nowWave is zero-based, so the banner for the first wave shows 1 of _nWaveTotal.
                SetBattleWaveInfo(nowWave + 1, _nWaveTotal);
                yield return new WaitForSeconds(1.0f);
            
                // Without a move component the 2 second fallback is used.
                if (_csBattleWaveMove != null)
                {
                    Main.Instance.StartCoroutine(_csBattleWaveMove.Move());
                    yield return new WaitForSeconds(_csBattleWaveMove.fCurrentAnimatLift);
                }
                else
                    yield return new WaitForSeconds(2.0f);
            
                _BattleWaveEff.SetActive(false);
            }
            
            Main.Instance.StartCoroutine(StartEffectBySelect(_PanelDefend_Target, FightPositionType.Pos_Anchor_To));
            Main.Instance.StartCoroutine(this.OpenCardDefend());
            yield return new WaitForSeconds(2.0f);
        }

        //被攻防的表演順序
        var effPartAll = default(EffectPartAll);
        int nRound;

        for (nRound = 0; nRound < _FightShowDatas.Count; nRound++)
        {
            // Hides the previous round's attack icon before anything else happens in this round.
            if (attackFightTag != null)
                attackFightTag.SetActive(false);
            bInfight = false;

            // Stop requests are honored only here, between rounds. Coroutines already started by
            // the previous round are not cut short.
            if (bReturn || bStopEffect)
            {
                if (bStopEffect)
                    bActiveTestPanel = true;
                break;
            }

            effPartAll   = null;
            // Entries that are not FightShow_Data are skipped silently.
            data = _FightShowDatas[nRound] as gDefines.FightShow_Data;
            if (data == null)
                continue;

            // With _iActionCount 3, rounds 0 to 2 show 1/30 and round 3 shows 2/30.
            iTopPanelRoundNum = nRound / _iActionCount + 1;
            _roundLabel.text = iTopPanelRoundNum.ToString() + "/30";

            nAttTag = (int)(data.AttTag);

            // Slot indexes outside 0 to 5 carry no attacker. Such a row is kept only if it has a
            // dialog, and it jumps straight to the dialog handling after the attack block.
            if (nAttTag < 0 || nAttTag >= 6)
            {
                if (data.nDialogID <= 0)
                    continue;
            }
            else
            {
                // Both are cleared every round so a plain skill never sees the previous unite
                // skill's groups or skill row.
                _nCombinationGroups = null;
                skillData = null;
                if (data.act != FightAct.Dead)
                {
                    nValue = data.nValue;
                    // For a unite skill, nValue holds a combination id. Its row gives the real
                    // skill id and the group list. If the row is missing, the error is logged and
                    // the combination id itself is looked up as a skill id.
                    if (data.act == FightAct.UniteSkill)
                    {
                        combinationData = DesignTableMgr.Instance.GetCombinationData((uint)data.nValue);
                        if (combinationData != null)
                        {
                            nValue = (int)combinationData.skillId;
                            _nCombinationGroups = DesignTableMgr.Instance.GetCombinationGroupsToInt((uint)data.nValue);
                        }
                        else
                            Debug.LogError("unite skill, but skill id not found. id = " + data.nValue);
                    }

                    skillData = DesignTableMgr.Instance.GetSkillData((uint)nValue);
                }
                else
                {
                    continue;
                }

                // The align decides which side's arrays act as attacker and which as defender. All
                // arrays are swapped together, so one side's objects, anchors, sprites, melee tags
                // and HP sliders always travel as a set. Any other align value leaves the previous
                // round's assignments in place.
                switch (data.align)
                {
                    case FightAlign.Challenger:
                        attData = _Challengers[nAttTag];
                        attDataAll = _Challengers;
                        defData = _Defenders;

                        CardData = _Challeng_Card_Data[nAttTag];
                        CardDatas = _Challeng_Card_Data;
                        attackFightTag = _IconAttack_Challenge[nAttTag];
                                            
                        objAttTag = _Tag_Challenge;
                        objDefTag = _Tag_Defend;
                        objAttPos = _AnchorPos_Challenge;
                        objDefPos = _AnchorPos_Defend;
                        attSprite = _Obj_Challenge;
                        defSprite = _Obj_Defend;
                        attInfighterTag = _InfighterTag_Challenge;
                        defInfighterTag = _InfighterTag_Defend;
                        attHpSlider = _HpSlider_Challenge ;
                        defHpSlider = _HpSlider_Defend;
                        break;
                    case FightAlign.Defender:
                        attData = _Defenders[nAttTag];
                        attDataAll = _Defenders;
                        defData = _Challengers;

                        CardData = _Defend_Card_Data[nAttTag];
                        CardDatas = _Defend_Card_Data;
                        attackFightTag = _IconAttack_Defend[nAttTag];

                        objAttTag = _Tag_Defend;
                        objDefTag = _Tag_Challenge;
                        objAttPos = _AnchorPos_Defend;
                        objDefPos = _AnchorPos_Challenge;
                        attSprite = _Obj_Defend;
                        defSprite = _Obj_Challenge;
                        attInfighterTag = _InfighterTag_Defend ;
                        defInfighterTag = _InfighterTag_Challenge;
                        attHpSlider = _HpSlider_Defend;
                        defHpSlider = _HpSlider_Challenge;
                        break;
                }

                // For base skills 5 and 6, the target side is replaced by the attacker's own side,
                // so the rule and the effects aim at the same team.
                if (skillData.baseSkillId == 5 || skillData.baseSkillId == 6)
                {
                    defData = attDataAll;
                    objDefTag = objAttTag;
                    objDefPos = objAttPos;
                    defSprite = attSprite;
                    defInfighterTag = attInfighterTag;
                    defHpSlider = attHpSlider;
                }

                // An empty slot, a card id of 0 or a card with no HP left does not act.
                // ClearEnemyData zeroes card ids, so cleared defenders are skipped here when they
                // are due to attack.
                if (attData == null)
                {
                    continue;
                }

                if (attData.nCardID <= 0 || attData.nCurrentHp <= 0)
                {
                    continue;
                }

                if (CardData == null)
                {
                    Debug.LogError("Card data is null.");
                    continue;
                }

                {
                    // Dead rows were already skipped above, so only the three skill acts reach a
                    // body here. Any other act value falls out of the switch and goes on to the
                    // dialog handling.
                    switch (data.act)
                    {
                        case FightAct.Dead:
                            continue;

                        case FightAct.NormalSkill:
                        case FightAct.SpecialSkill:
                        case FightAct.UniteSkill:
                            {
                                // The unite cut-in is shown and held for the move component's
                                // animation time, or 2 s without one. It is hidden again before
                                // the skill plays, and FightMgrUpdate fades its children while it
                                // is active.
                                if (data.act == FightAct.UniteSkill)
                                {
                                    UniteEffect(CardDatas, attSprite, nAttTag, combinationData);
                                    if (_csUniteMove != null)
                                        yield return new WaitForSeconds(_csUniteMove.fCurrentAnimatLift);
                                    else
                                        yield return new WaitForSeconds(2.0f);

                                    _UniteEff.SetActive(false);
                                }

                                // A missing skill row ends the whole coroutine rather than just
                                // this round, so nothing after the loop runs.
                                if (skillData == null)
                                {
                                    yield break;
                                }

                                // A skill without a parsed effect is skipped entirely, before the
                                // attack icon is shown and before any rule runs.
                                effPartAll = DesignTableMgr.Instance.GetEffectShowParse((uint)skillData.effectId);
                                if (effPartAll == null)
                                {
                                    continue;
                                }

                                if (skillData.distance == 1)
                                {
                                    bInfight = true;
                                }
                                attackFightTag.SetActive(true);
                                
                                // The start rule is indexed by base skill id and gets no HP
                                // sliders. Only the matching end rule, applied later, is given the
                                // slider arrays.
                                _Rule[skillData.baseSkillId]
                                                (data,
                                                 skillData,
                                                 objAttTag,
                                                 objDefTag,
                                                 attData,
                                                 defData,
                                                 null,
                                                 null);
                                
                                TempAttSprite = null;
                                // A melee attacker moves first: infighterEff returns how long the
                                // move takes, the coroutine waits that long, and the moved sprite
                                // is passed to the effect phases. A ranged attacker plays the
                                // skill animation in place and waits a fixed second.
                                if (bInfight)
                                {
                                    fInfitghterDealy = infighterEff(data, (int)data.AttTag, objAttTag, defInfighterTag, objAttPos, objDefPos, attSprite);
                                    if(fInfitghterDealy > 0.0f)
                                        yield return new WaitForSeconds(fInfitghterDealy);
                                    TempAttSprite = attSprite[(int)data.AttTag];
                                }
                                else
                                {
                                    animationstate = null;
                                    if (data.align == FightAlign.Challenger)
                                    {
                                        PlayIdle_Challenge((int)data.AttTag, ANIMATION_SKILL);
                                    }
                                   else
                                    {
                                        PlayIdle_Defend((int)data.AttTag, ANIMATION_SKILL);
                                    }
                                    
                                    
                                    yield return new WaitForSeconds(1.0f);
                                }

                                // Phase 0 is started and not awaited. Only fBlockDelay_1 below
                                // holds back the defender's reaction.
                                Main.Instance.StartCoroutine(RunEffectProcess(
                                    0, effPartAll, data,
                                    (int)data.AttTag,
                                    objAttTag, objDefTag,
                                    objAttPos, objDefPos, TempAttSprite, false, null
                                    ));

                                //防禦者反應要等待前置特效表演結束後才開始
                                if (effPartAll.fBlockDelay_1 > 0.0f)
                                    yield return new WaitForSeconds(effPartAll.fBlockDelay_1);

                                //如果技能攻擊方式為爆寶珠或鎖魂，要採用回呼機制
                                if (effPartAll.parts[1].steps[0].nTarget == 9 //LockSoul
                                    || effPartAll.parts[1].steps[1].nTarget == 9
                                    || effPartAll.parts[1].steps[2].nTarget == 9
                                    || effPartAll.parts[1].steps[0].nTarget == 8 //Bomb
                                       || effPartAll.parts[1].steps[1].nTarget == 8
                                       || effPartAll.parts[1].steps[2].nTarget == 8
                                    || effPartAll.parts[1].steps[0].nTarget == 12 // arrowrain
                                       || effPartAll.parts[1].steps[1].nTarget == 12
                                       || effPartAll.parts[1].steps[2].nTarget == 12
                                    || effPartAll.parts[1].steps[0].nTarget == 13 // strawman
                                       || effPartAll.parts[1].steps[1].nTarget == 13
                                       || effPartAll.parts[1].steps[2].nTarget == 13
                                    )

                                {
                                    //收集回呼函式要收到的資料
                                    var objArg = new CallbackEffectArg();
                                    // The argument gathers everything CallBackEffectProcess reads
                                    // later: the effect, round data, tags, anchors, sprites and
                                    // sliders. It also holds CloneData results for the attacker
                                    // and for each defender.
                                    objArg.effPartAll = effPartAll;
                                    objArg.data = data;
                                    objArg.nAttTag = nAttTag;
                                    objArg.objAttTag = objAttTag;
                                    objArg.objDefTag = objDefTag;
                                    objArg.objAttPos = objAttPos;
                                    objArg.objDefPos = objDefPos;
                                    objArg.attSprite = attSprite;
                                    objArg.defSprite = defSprite;

                                    //clone對像
                                    objArg.attData = attData.CloneData();
                                    // Each defender entry goes through CloneData. A null defData
                                    // leaves objArg.defData unset.
                                    if (defData != null)
                                    {
                                        objArg.defData = new FightCard[defData.Length];
                                        for (int i = 0; i < defData.Length; ++i)
                                        {
                                            objArg.defData[i] = defData[i].CloneData();
                                        }
                                    }

                                    objArg.attHpSlider = attHpSlider;
                                    objArg.defHpSlider = defHpSlider;
                                    // Phase 1 starts with the callback flag set and the argument
                                    // attached. This branch waits for no delay, so the loop moves
                                    // on while the deferred steps are still pending.
                                    Main.Instance.StartCoroutine(RunEffectProcess(
                                            1, effPartAll, data,
                                            (int)data.AttTag,
                                            objAttTag, objDefTag,
                                            objAttPos, objDefPos,
                                            TempAttSprite, true,
                                            objArg
                                            ));

                                }
                                else
                                {
                                    // Plain path, all within this round: phase 1, a wait of
                                    // fBlockDelay_2, phase 2, then the melee attacker's fade, the
                                    // hit effect and the end rule.
                                    Main.Instance.StartCoroutine(RunEffectProcess(
                                            1, effPartAll, data,
                                            (int)data.AttTag,
                                            objAttTag, objDefTag,
                                            objAttPos, objDefPos,
                                            TempAttSprite, false, null
                                        ));

                                    //防禦者播放受傷動作需要在特效表演後至少等效果時間
                                    if (effPartAll.fBlockDelay_2 > 0.0f)
                                        yield return new WaitForSeconds(effPartAll.fBlockDelay_2);

                                    Main.Instance.StartCoroutine(RunEffectProcess(
                                            2, effPartAll, data,
                                            (int)data.AttTag,
                                            objAttTag, objDefTag,
                                            objAttPos, objDefPos,
                                            TempAttSprite, false, null
                                            ));

                                    if (bInfight)
                                    {
                                        Main.Instance.StartCoroutine(InfighterAlphaEff((int)data.AttTag, attSprite, objAttTag));
                                    }

                                    Main.Instance.StartCoroutine(HitEffect(effPartAll, data, defSprite, skillData.baseSkillId));
                                    // Unlike the callback path, the end rule here is indexed by
                                    // baseSkillId.
                                    _RuleEnd[skillData.baseSkillId]
                                                    (data,
                                                     skillData,
                                                     objAttTag,
                                                     objDefTag,
                                                     attData,
                                                     defData,
                                                     attHpSlider,
                                                     defHpSlider
                                                    ); 
                                }

                                break;
                            }
                    }
                }
            }

            // A dialog first restores normal time scale and waits 0.7 s. It then shows the dialog
            // with ContinueFightProcess as its callback.
            if (data.nDialogID > 0)
            {
                _bFightWaitFlag = true;
                Time.timeScale = 1.0f;
                yield return new WaitForSeconds(0.7f);
                EldaTor.MainBaseBehaviour.procMgr.ShowDialog(data.nDialogID,ContinueFightProcess);
            }
            // Polls every half second until _bFightWaitFlag is false. This runs for every round,
            // so a flag set anywhere pauses the show, not only a dialog in this round.
            while (_bFightWaitFlag)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // Every round that reaches this point, except a Dead one, gets a half-second gap
            // before the next.
            if (data.act != FightAct.Dead)
                yield return new WaitForSeconds(0.5f);
        }
        
        yield return new WaitForSeconds(1.5f);

        // After the last round, all tweens are killed and the defender panel is hidden and sent
        // back toward its From anchor.
        int nHOTweenKillCount = HOTween.Kill();
        _PanelDefend_Target.SetActive(false);
        Main.Instance.StartCoroutine(StartEffectBySelect(_PanelDefend_Target, FightPositionType.Pos_Anchor_From));

        yield return new WaitForSeconds(0.5f);


        // The round and reward lists are emptied so that a later DramaProcess starts from fresh
        // data. The stop, test, PVP and education flags are reset below.
        if (_FightShowDatas.Count > 0)
        {
            _FightShowDatas.Clear();
        }
        if (_FightWaveRewardData.Count > 0)
        {
            _FightWaveRewardData.Clear();
        }
        if (TestPanel != null && bActiveTestPanel)
        {
            TestPanel.SetActive(true);
        }
        if (bStopEffect)
        {
            PlayEffInput.SetActive(true);
            PlayEffBtn.SetActive(true);
            StopEffBtn.SetActive(false);
        }

        bFightProcessing = false;
        bStopEffect = false;
        _bPlayTestEff = false;
        _bFlagPVP = false;
        _bFightEducationMode = false;

        EffectObjectPoolMgr.instance.DeclineObject(true, 10);
        EffectObjectPoolMgr.instance.DestroyTempObject();
        UjUtils.MemFree(UjUtils.eMemFree.MEM_FREE_ALLOC_FIGHT);

        yield return new WaitForSeconds(1.0f);
        // Runs after every show. It either loads and starts the next tutorial wave, or, after the
        // last wave, sets eduDramaFlag so the block below shows the reward and leaves the battle.
        edu_BattleFinish();

		if(eduDramaFlag)
		{
            // Input stays locked through the 3 s victory display and is unlocked only after
            // LeaveBattle.
            MainBaseBehaviour.procMgr.LockInput("defaultKey");
            
			edu_ShowVictory();
			yield return new WaitForSeconds(3.0f);
			Main.Instance.fightMgr.settlementDisplay.InitValue();
			Main.Instance.fightMgr.HideAllSettlementDisplay();
			
			MainBaseBehaviour.procMgr.LeaveBattle();
            MainBaseBehaviour.procMgr.UnLockInput(null);
		}
        

    }

    /// <summary>
    /// Shows the tutorial reward after restoring normal time scale. With a card id above 0, only
    /// the card is granted: it gets the next uid (13 when 12 are owned) and becomes the single card
    /// prize. Otherwise evaluation is fixed at 3, and negative money or bean amounts become 0.
    /// </summary>
    public void SetFackVictoryReward(int addMoney, int addBean, int addCardID)
    {
        Time.timeScale = 1.0f;

        if (addCardID > 0)
        {
            int uid = PlayerData.instance.pcMgr.GetPCCount() + 1;
            var pcData = new PC();
            PlayerData.instance.educationMgr.CreatNewCard((uint)uid , (uint)addCardID, ref pcData);
            _settlementData.cardPrizeDataList.Clear();
            _settlementData.cardPrizeDataList.Add(pcData);
            _settlementDisplay.FightSettlementType = DefConst.FightSettlementType.EDUCATION_GET_CARD_INFO;
            Main.Instance.fightMgr.settlementDisplay.SetState(new EducationGetCardState());
        }
        else
        {
            _settlementData.evaluation = 3;
            _settlementData.goldPrize = ((addMoney > 0) ? addMoney : 0);
            _settlementData.beanPrize = ((addBean > 0) ? addBean : 0);
            _settlementDisplay.FightSettlementType = DefConst.FightSettlementType.EDUCATION_SETTLEMENTINFO;
            Main.Instance.fightMgr.settlementDisplay.SetState(new EducationSettlementState());
        }

        // Both branches show one card page and hand the filled settlement data to the display
        // before Show is called.
        _settlementDisplay.CardTotalPage = 1;
        _settlementDisplay.SettlementData = _settlementData;
        Main.Instance.fightMgr.settlementDisplay.Show();
    }
    /// <summary>
    /// Order matters. InitFightData runs first, then SetBattleWave fills the team and drama id
    /// arrays and sets nowWave to 0, and only then can SetBattleData read them. The input locked
    /// here is unlocked again in FadeOut.
    /// </summary>
    public void InitFightEducation(int waveID)
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _bFightEducationMode = true;
        InitFightData();
        SetBattleWave((uint)waveID);
        SetBattleData(nowWave);
    }

    /// <summary>
    /// Loads the player team, enemy team and drama chains for one wave. index must be valid in all
    /// three arrays.
    /// </summary>
    public void SetBattleData(int index)
    {
        LoadFightUnit((uint)playerTeam[index]);
        LoadFightUnit((uint)enemyTeam[index]);
        LoadFightDrama((uint)battleWave[index]);
    }

    /// <summary>
    /// A missing wave row returns at once and leaves nowWave, totalWave and the arrays from any
    /// earlier wave unchanged.
    /// </summary>
    public void SetBattleWave(uint waveID)
    {
        dataWave
            = DesignTableMgr.Instance.GetFightWaveData(waveID);
        if (dataWave == null)
        {
            return;
        }

        nowWave = 0;
        totalWave = (int)dataWave.wave;
        transStringArray(dataWave.player, ref playerTeam);
        transStringArray(dataWave.enemy, ref enemyTeam);
        transStringArray(dataWave.dramaID, ref battleWave);

        SetTotalWave(totalWave);
    }

    /// <summary>
    /// Splits on commas and converts each piece, so "4,7,12" becomes {4, 7, 12}. The array is
    /// always replaced with a new one. An empty piece or non-numeric text makes Convert.ToInt32
    /// throw.
    /// </summary>
    public void transStringArray(string strData, ref int[] intArray)
    {
        string[] saData;
        saData = strData.Split(',');
        intArray = new int[saData.Length];
        for (int i = 0; i < intArray.Length; ++i)
        {
            intArray[i] = Convert.ToInt32(saData[i]);
        }
    }

    public void ClearEnemyData()
    {
        for (int i = 0; i < 6; ++i)
        {
            _Defenders[i].nAtt = 0;
            _Defenders[i].nCardID = 0;
            _Defenders[i].nHp = 0;
            _Defenders[i].nLevel = 0;
            _Defenders[i].nSkill_LV_1 = 0;
            _Defenders[i].nSkill_LV_2 = 0;
            for (int n = 0; n < _Defenders[i].nAttribute.Length; ++n)
            {
                _Defenders[i].nAttribute[n] = 0;
            }
        }
    }
    /// <summary>
    /// Follows a chain of unit rows from teamID, each row naming the next through nextID, until an
    /// id of 0 or a missing row. member is 1-based, so member 1 fills slot 0, and camps gives the
    /// side. All units share one zeroed attribute array.
    /// </summary>
    public void LoadFightUnit(uint teamID)
    {
        int[] cardAttribute = new int[6];
        while (teamID > 0)
        {
            var newdata = DesignTableMgr.Instance.GetFightUnitData(teamID);
            if (newdata == null)
            {
                return;
            }

            AddCardData(
                (int)(newdata.member - 1),
                (FightAlign)newdata.camps,
                (uint)newdata.cardID,
                (int)newdata.cardLV,
                (int)newdata.maxHP,
                (int)newdata.hp,
                (int)newdata.attack,
                cardAttribute,
                (int)newdata.skillLV_1,
                (int)newdata.skillLV_2,
                (int)newdata.rarity
                );
            teamID = (uint)newdata.nextID;
        }
    }
    /// <summary>
    /// Follows a chain of drama rows the same way and numbers them from 0 in load order. At the end
    /// it sets the action count to the number of rows loaded.
    /// </summary>
    public void LoadFightDrama(uint dramaID)
    {
        int rowIndex = 0;
        int attack_team = 0;
        int cri_team = 0;
        string defend_team = "";
        
        while (dramaID > 0)
        {
            var newdata = DesignTableMgr.Instance.GetFightDramaData(dramaID);
            if (newdata == null)
            {
                return;
            }
            // The six victim fields are joined into a string of binary digits and read as a base-2
            // number, so "101000" gives 40. Any other digit in the text makes Convert throw.
            defend_team = newdata.victim_1 + newdata.victim_2
                            + newdata.victim_3 + newdata.victim_4
                            + newdata.victim_5 + newdata.victim_6;

            attack_team = Convert.ToInt32(defend_team, 2);
            // A critical row marks the same targets as critical; otherwise the critical mask is 0.
            if (newdata.isCri > 0)
            {
                cri_team = attack_team;
            }
            else
            {
                cri_team = 0;
            }
            
            AddFightData(
                    newdata.skillType,
                    (int)newdata.atkCamps,
                    (int)newdata.atkID,
                    attack_team,
                    cri_team,
                    (int)newdata.skillID,
                    rowIndex,
                    (int)newdata.dailogID
                    );
            dramaID = (uint)newdata.nextID;
            rowIndex++;
        }
        SetActionCount(rowIndex);
    }
    /// <summary>
    /// The first wave fades in through a black mask before it starts. Later waves start at once.
    /// </summary>
    public void StartEducationFight()
    {
        if (nowWave == 0)
        {
            FadeIn();
        }
        else
        {
            edu_StartFight();
        }
    }
    /// <summary>
    /// Start of the fade chain. FadeIn locks input and fades to black, and FadeOut builds the fight
    /// window behind the mask. CheckLoadBackgroundFinish then waits for the atlas downloads, fades
    /// the mask away and calls edu_StartFight.
    /// </summary>
    void FadeIn()
    {
        
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        MainBaseBehaviour.procMgr.SetBlackMask(true, 0.5f, FadeOut);

    }
    void FadeOut()
    {
        MainBaseBehaviour.procMgr.switchToProc(eProcID.None);
        Main.Instance.backgroundMgr.Show("map_01a", "a2d_ms1002");
        MainBaseBehaviour.procMgr.fightWnd.visible = true;
        MainBaseBehaviour.procMgr.mainWnd.Hide();
        MainBaseBehaviour.procMgr.fightWnd.InitFightWnd();
        MainBaseBehaviour.procMgr.UnLockInput();
        Main.Instance.StartCoroutine(CheckLoadBackgroundFinish());
    }
    /// <summary>
    /// Polls once per frame until the atlas download list is empty.
    /// </summary>
    IEnumerator CheckLoadBackgroundFinish()
    {
        while (true)
        {
            if (AtlasFetcherMgr.Instance.DownloadListSize <= 0)
                break;
            yield return 0;
        }
        MainBaseBehaviour.procMgr.HideLoadingCircle(false); 
        MainBaseBehaviour.procMgr.SetBlackMask(false, 0.5f, edu_StartFight);
    }

    /// <summary>
    /// eduDramaFlag is cleared so that only the final wave's edu_BattleFinish sets it again.
    /// </summary>
    void edu_StartFight()
    {
        
        _settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_SETTLEMENTINFO;
        eduDramaFlag = false;
        CreateFightObject();
        Main.Instance.StartCoroutine(DramaProcess());
    }
    /// <summary>
    /// nowWave is increased first. With totalWave 3, the shows for waves 0 and 1 each zero the
    /// defenders, load the next wave and start it. After wave 2, nowWave is 3, so the function only
    /// sets the subzone type and eduDramaFlag.
    /// </summary>
    public void edu_BattleFinish()
    {
        nowWave++;
        if (nowWave >= totalWave)
        {
            GlobalData.instance.enterSubzoneType = 3;
            eduDramaFlag = true;
            return;
        }
        ClearEnemyData();
        SetBattleData(nowWave);
        StartEducationFight();
    }

    /// <summary>
    /// Must run before its own resets, because the reward reads dataWave's money, bean and card. It
    /// then clears the wave state so a new tutorial has to start again from InitFightEducation.
    /// </summary>
    public void edu_ShowVictory()
    {
        SetFackVictoryReward(dataWave.money, dataWave.bean, (int)dataWave.card);
        dataWave = null;
        nowWave = 0;
        totalWave = 0;
        battleWave = null;
        playerTeam = null;
        enemyTeam = null;
    }
	
    #region 教學戰鬥
	/********教學戰鬥寫死方法*********/
    public void EducationStep1()
    {
        Main.Instance.fightMgr.InitFightData();
        _bFightEducationMode = true;
        int att = 0;
        int hp = 0;
        int[] cardAttribute = new int[] { 0, 0, 0, 0, 0, 0 };
        AddCardData(0, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(1, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(2, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(3, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(4, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(5, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);

        AddCardData(0, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(1, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(2, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(3, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(4, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(5, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);

        att = 40;
        hp = 40;
        // Reading the arguments in the order LoadFightDrama uses, they are skill type, camp,
        // attacker id, target mask, critical mask, skill id, row and dialog. att and hp feed the
        // two masks, and hp keeps DEFENDER_TARGET_2 from row 1 onward.
        AddFightData(1, 0, 1, att, hp, 1, 0, 0); //攻擊
        att = DEFENDER_TARGET_2;
        hp = DEFENDER_TARGET_2;
        AddFightData(1, 1, 6, att, hp, 1, 1, 1001); //攻擊
        att = 20;
        AddFightData(1, 0, 3, att, hp, 1, 2, 1002); //攻擊
        att = 8;
        AddFightData(1, 1, 6, att, hp, 1, 3, 0); //攻擊
        att = 3;
        AddFightData(1, 0, 5, att, hp, 1, 4, 1003); //攻擊

        MainBaseBehaviour.procMgr.fightWnd.InitFightWnd();

        Main.Instance.StartCoroutine(FightProcess());
    }

    /// <summary>
    /// Second tutorial. The challengers use six different card ids, the defenders stay identical
    /// and _bPlayFightStart is set. A single skill-type-3 action with skill 61 is played through
    /// FightProcess.
    /// </summary>
    public void EducationStep2()
    {
        Main.Instance.fightMgr.InitFightData();
        _bFightEducationMode = true;
        _bPlayFightStart = true;
        int att = 0;
        int hp = 0;
        int[] cardAttribute = new int[] { 0, 0, 0, 0, 0, 0 };
        AddCardData(0, FightAlign.Challenger, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(1, FightAlign.Challenger, 5, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(2, FightAlign.Challenger, 8, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(3, FightAlign.Challenger, 10, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(4, FightAlign.Challenger, 12, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(5, FightAlign.Challenger, 14, 10, 100, 50, 36, cardAttribute, 1, 1, 1);

        AddCardData(0, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(1, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(2, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(3, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(4, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);
        AddCardData(5, FightAlign.Defender, 1, 10, 100, 50, 36, cardAttribute, 1, 1, 1);

        att = 63;
        hp = 63;
        AddFightData(3, 0, 1, att, hp, 61, 0, 0);

        MainBaseBehaviour.procMgr.fightWnd.InitFightWnd();

        Main.Instance.StartCoroutine(FightProcess());
    }
    #endregion
}
