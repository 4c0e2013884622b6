/*
 * Plays back a precomputed fight entry by entry and prepares the board it plays on. FightProcess
 * is a coroutine that first waits for effect and texture downloads and plays the intro. It then
 * walks _FightShowDatas: for each entry it picks the attacker and target arrays for that side,
 * applies the rule handler for the skill, and starts effect parts 0 to 2 as separate coroutines on
 * Main.Instance, pausing between them by the parsed delays. Other code steers playback through
 * flags such as bReturn, bStopEffect, _bStopFight and _bFightWaitFlag, which the loop reads
 * between entries. The CreateChallengerAndLoadData and CreateDefenderAndLoadData methods set up
 * six slots per side and refresh the HP bars.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using EldaTor;
using static gDefines;

public partial class FightManager {
	/// <summary>
	/// Coroutine that plays the whole fight. Every effect part, hit effect and card-open animation
	/// is started as its own coroutine on Main.Instance, so those keep running while this one waits
	/// on its own timers. Ending through the loop or a break always reaches the cleanup block,
	/// which resets the playback flags, clears the show and reward lists and releases pooled
	/// effects.
	/// </summary>
	public System.Collections.IEnumerator FightProcess() {
		iTopPanelRoundNum = 0;
		_roundLabel.text = DefConst.DefString.Round + " " + iTopPanelRoundNum + "/30";

		_now_BattleWave = _nWaveID;
		_battle_TotalWave = _nWaveTotal;

		// Clamps the wave shown in the banner so the current wave never reads higher than the
		// total.
		if (_now_BattleWave > _battle_TotalWave) {
			Debug.LogWarning ("目前的波數數值 > 總波數數值");
			_now_BattleWave = _battle_TotalWave;
		}

		// Stays true until the cleanup at the end; the early yield break on _bStopFight returns
		// before that reset.
		bFightProcessing = true;
		FightShow_Data data = null;

		CardRow CardData = null;
		CardRow[] CardDatas = null;

		SkillRow skillData = null;
		CombinationRow combinationData = null;

		FightCard attData = null;
		FightCard[] attDataAll = null;
		FightCard[] defData = null;

		GameObject[] objAttTag = null;
		GameObject[] objDefTag = null;
		GameObject[] tempAttTag = null;
		GameObject[] objAttPos = null;
		GameObject[] objDefPos = null;

		GameObject[] attSprite = null;
		GameObject[] defSprite = null;
		UISlider[] attHpSlider = null;
		UISlider[] defHpSlider = null;
		GameObject[] attInfighterTag = null;
		GameObject[] defInfighterTag = null;
		GameObject attackFightTag = null;
		int nAttTag = 0;
		float fInfitghterDealy = 0.0f;
		bool bInfight = false;
		GameObject TempAttSprite = null;
		
		int nValue = 0;
		AnimationState animationstate = null;
		// 下載 Effect
		EffectObjectPoolMgr.instance.DownloadEffectFromFightData(_Challengers, _FightShowDatas);
		EldaTor.MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading);
		while (true) {
			// 當下載清單為空時並且 Ready 後關掉 Loading 畫面
			if( EffectObjectPoolMgr.instance.DownloadListSize <= 0 && EffectObjectPoolMgr.instance.DownloadComplete && AtlasFetcherMgr.Instance.FetchingTexSize <= 0) {
				yield return 1;
				break;
			}
			yield return 1;
		}

		EldaTor.MainBaseBehaviour.procMgr.HideLoadingCircle();
		// The card-open and anchor intro runs only for a normal fight, not for test-effect
		// playback or when _bPlayFightStart is set.
		if(_bPlayTestEff == false && _bPlayFightStart == false) {
			Main.Instance.StartCoroutine(this.OpenCardChallenger());
			Main.Instance.StartCoroutine(this.OpenCardDefend());
			Main.Instance.StartCoroutine(StartEffectBySelect(_PanelChallenge_Target, FightPositionType.Pos_Anchor_To));
			Main.Instance.StartCoroutine(StartEffectBySelect(_PanelDefend_Target, FightPositionType.Pos_Anchor_To));

			yield return new WaitForSeconds(0.7f);
			if(this.isNeedBattleWaveEff){
				_BattleWaveEff.SetActive(true);
				SetBattleWaveInfo(_now_BattleWave, _battle_TotalWave);
				yield return new WaitForSeconds(0.3f);
				Main.Instance.StartCoroutine(_csBattleWaveMove.Move());
				// Holds for the wave move's animation length, falling back to 2 seconds, before
				// hiding the wave banner again.
				if(_csBattleWaveMove != null){
					yield return new WaitForSeconds(_csBattleWaveMove.fCurrentAnimatLift);
				}else{
					yield return new WaitForSeconds(2.0f);
				}
				
				_BattleWaveEff.SetActive(false);
			}
		}

		EffectPartAll effPartAll = null;
		int nRound = 0;
		for (nRound = 0; nRound < _FightShowDatas.Count; nRound++) {
			// Hides the attack icon left on by the previous entry before anything else, so at most
			// one attacker is highlighted.
			if (attackFightTag != null) {
				attackFightTag.SetActive(false);
			}
			
			// Unlike the breaks below, this ends the coroutine at once and skips the cleanup after
			// the loop, so bFightProcessing and the other playback flags keep their values.
			if(_bStopFight) {
				yield break;
			}

			bInfight = false;
			
			// bReturn or bStopEffect stops playback and goes to the cleanup. A stop also marks the
			// test panel to be reopened there.
			if(bReturn == true || bStopEffect == true) {
				if(bStopEffect == true) {
					bActiveTestPanel = true;
				}
				break;
			}
			
			effPartAll = null;
			data = _FightShowDatas[nRound] as FightShow_Data;

			if (data == null)
				continue;
			
			// Integer division groups _iActionCount entries into one displayed round. For example,
			// with _iActionCount 6, entry 13 gives 13/6 = 2, so the label shows round 3.
			iTopPanelRoundNum = nRound/_iActionCount + 1;
			
			_roundLabel.text = DefConst.DefString.Round + " " + iTopPanelRoundNum.ToString() + "/30";

			nAttTag = (int)data.AttTag;
			// Each side has six slots, so an attacker tag outside 0 to 5 cannot index the side
			// arrays and the entry is skipped.
			if (nAttTag < 0 || nAttTag >= 6)
				continue;
			
			_nCombinationGroups = null;
			skillData = null;
			if (data.act == FightAct.Dead) {
				continue;
			} else {
				nValue = data.nValue;
				// A unite skill stores a combination id in nValue. The combination row supplies
				// the real skill id, and its groups are kept in _nCombinationGroups for later
				// effect handling. If the combination is missing, nValue stays the raw id and is
				// looked up as a skill directly.
				if (data.act == FightAct.UniteSkill) {
					combinationData = DesignTableMgr.Instance.GetCombinationData((uint)data.nValue);
					if (combinationData != null) {
						nValue = combinationData.skillId;
						_nCombinationGroups = DesignTableMgr.Instance.GetCombinationGroupsToInt((uint)data.nValue);
					} else {
						Debug.LogError("unite skill, but skill id not found. id = " + data.nValue);
					}
				}

				skillData = DesignTableMgr.Instance.GetSkillData((uint)nValue);
			}
			
			// Every per-side array is bound once here, so the rest of the loop works through "att"
			// and "def" names whichever side acts. Defender entries swap every pairing used for
			// challengers.
			switch(data.align) {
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
				attHpSlider = _HpSlider_Challenge;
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
				attInfighterTag = _InfighterTag_Defend;
				defInfighterTag = _InfighterTag_Challenge;
				attHpSlider = _HpSlider_Defend;
				defHpSlider = _HpSlider_Challenge;
				break;
			}

			if (skillData != null && (skillData.baseSkillId == 5 || skillData.baseSkillId == 6)) {
				// 自己斷自己正值/負值，只要從自己陣營中挑選即可，如果執行在防守陣營的範圍
				defData = attDataAll;
				objDefTag = objAttTag;
				objDefPos = objAttPos;
				defSprite = attSprite;
				defInfighterTag = attInfighterTag;
				defHpSlider = attHpSlider;
			}
			
			if (attData == null) {
				continue;
			}
			
			// Skips slots with no card or a card that is already at zero HP, so a card killed
			// earlier in the list does not act.
			if (attData.nCardID <= 0 || attData.nCurrentHp <= 0) {
				continue;
			}
			
			if (CardData == null) {
				Debug.LogError("Card data is null.");
				continue;
			}
			
			if (data.act == FightAct.Dead) {
				continue;
			} else if (data.act == FightAct.UniteSkill) {
				// Plays the combination effect and then waits for its move animation, or 2 seconds
				// without one, before the normal skill playback of this same entry.
				UniteEffect(CardDatas, attSprite, nAttTag, combinationData);

				if (_csUniteMove != null){
					yield return new WaitForSeconds(_csUniteMove.fCurrentAnimatLift);
				}else{
					yield return new WaitForSeconds(2.0f);
				}
				
				_UniteEff.SetActive(false);

			}
			
			// With no skill or no effect data the whole playback stops, and the cleanup after the
			// loop still runs.
			if (skillData == null) {
				break;
			}
			
			effPartAll = DesignTableMgr.Instance.GetEffectShowParse((uint)skillData.effectId);
			if (effPartAll == null) {
				break;
			}

			// Distance 1 selects the close-combat path: the attacker sprite moves in through
			// infighterEff and is later faded back by InfighterAlphaEff. Any other distance plays
			// the skill animation in place.
			if (skillData.distance == 1) {
				bInfight = true;
			}

			attackFightTag.SetActive(true);
			// Dispatches on baseSkillId to the rule handler before any effect plays. The matching
			// _RuleEnd handler runs further down, and only in the non-callback branch.
			_Rule[skillData.baseSkillId](data, skillData, objAttTag, objDefTag, attData, defData);

			TempAttSprite = null;
			if(bInfight) {
					// infighterEff returns how long its approach takes. Playback waits that long
					// so part 0 starts once the attacker has arrived. TempAttSprite is set only on
					// this path and stays null for ranged attacks.
					fInfitghterDealy = infighterEff(data, (int)data.AttTag, objAttTag, defInfighterTag, objAttPos, objDefPos, attSprite);
				if (fInfitghterDealy > 0.0f) {
					yield return new WaitForSeconds(fInfitghterDealy);
				}
				
				TempAttSprite = attSprite[(int)data.AttTag];
			}	else {
				animationstate = null;
				
				// Ranged attacks play the skill animation on the acting slot and then wait a fixed
				// second before the effects start.
				if (data.align == FightAlign.Challenger) {
					PlayIdle_Challenge((int)data.AttTag, ANIMATION_SKILL);
				} else {
					PlayIdle_Defend((int)data.AttTag, ANIMATION_SKILL);
				}
				
				yield return new WaitForSeconds(1.0f);
			}
			// 執行特效
			Main.Instance.StartCoroutine(RunEffectProcess(0, effPartAll, data, (int)data.AttTag, objAttTag, objDefTag, objAttPos, objDefPos, TempAttSprite));
			
			if (effPartAll.fBlockDelay_1 > 0.0f) {
				yield return new WaitForSeconds(effPartAll.fBlockDelay_1);
			}

			// The branch is chosen by whether any of the three steps of part 1 has target 8, 9, 12
			// or 13. Both sides of this check read parts[1] and steps 0 to 2 directly, so every
			// parsed effect reaching this point needs a part 1 with three step slots.
			if(effPartAll.parts[1].steps[0].nTarget == 9 || effPartAll.parts[1].steps[1].nTarget == 9 || effPartAll.parts[1].steps[2].nTarget == 9 ||
					effPartAll.parts[1].steps[0].nTarget == 8 || effPartAll.parts[1].steps[1].nTarget == 8 || effPartAll.parts[1].steps[2].nTarget == 8 ||
					effPartAll.parts[1].steps[0].nTarget == 12 || effPartAll.parts[1].steps[1].nTarget == 12 || effPartAll.parts[1].steps[2].nTarget == 12 ||
					effPartAll.parts[1].steps[0].nTarget == 13 || effPartAll.parts[1].steps[1].nTarget == 13 || effPartAll.parts[1].steps[2].nTarget == 13) {
				CallbackEffectArg objArg = new CallbackEffectArg();
				objArg.effPartAll = effPartAll;
				objArg.data = data;
				objArg.nAttTag = nAttTag;
				objArg.objAttTag = objAttTag;
				objArg.objDefTag = objDefTag;
				objArg.objAttPos = objAttPos;
				objArg.objDefPos = objDefPos;
				objArg.attSprite = attSprite;
				objArg.defSprite = defSprite;

				// The callback argument gets the results of CloneData for the attacker and for
				// each defender instead of the live arrays, together with both HP slider sets. In
				// this branch, part 2, the hit effect and _RuleEnd are not started from here.
				objArg.attData = attData.CloneData();
				if (defData != null) {
					objArg.defData = new FightCard[defData.Length];
					for(int i = 0; i < defData.Length; i++) {
						objArg.defData[i] = defData[i].CloneData();
					}
				}
				objArg.attHpSlider = attHpSlider;
				objArg.defHpSlider = defHpSlider;

				Main.Instance.StartCoroutine(RunEffectProcess(1, effPartAll, data, (int)data.AttTag, objAttTag, objDefTag, objAttPos, objDefPos, TempAttSprite, true, objArg));

			}else {
				// Non-callback branch: part 1 starts, then after fBlockDelay_2 part 2, the melee
				// fade-back, the hit effect and the end rule all start in this order without
				// further waits.
				Main.Instance.StartCoroutine(RunEffectProcess(1, effPartAll, data, (int)data.AttTag, objAttTag, objDefTag, objAttPos, objDefPos, TempAttSprite));
				
				if (effPartAll.fBlockDelay_2 > 0.0f) {
					yield return new WaitForSeconds(effPartAll.fBlockDelay_2);
				}
			
				Main.Instance.StartCoroutine(RunEffectProcess(2, effPartAll, data, (int)data.AttTag, objAttTag, objDefTag, objAttPos, objDefPos, TempAttSprite));
				
				if(bInfight) {
					Main.Instance.StartCoroutine(InfighterAlphaEff((int)data.AttTag, attSprite, objAttTag));
				}
				
				Main.Instance.StartCoroutine(HitEffect(effPartAll, data, defSprite, skillData.baseSkillId));
				_RuleEnd[skillData.baseSkillId](data, skillData, objAttTag, objDefTag, attData, defData, attHpSlider, defHpSlider);
			}
			yield return new WaitForSeconds(0.5f);
			
			// A dialog pauses playback: normal time scale is forced while it is shown, and
			// ContinueFightProcess clears the wait flag and restores the fight speed. The loop
			// below polls that flag every half second.
			if(data.nDialogID > 0)
			{
				_bFightWaitFlag = true;
				UnityEngine.Time.timeScale = 1.0f;
				EldaTor.MainBaseBehaviour.procMgr.ShowDialog(data.nDialogID, ContinueFightProcess);
			}
				
			while(_bFightWaitFlag == true)
			{
				yield return new WaitForSeconds(0.5f);	
			}
			
			if(data.act != FightAct.Dead)
				yield return new WaitForSeconds(0.5f);
			
		}
		yield return new WaitForSeconds(1.5f);
		
				
		
		// The defend panel's leave effect plays only when a normal fight ends with _nWinnerID
		// equal to 0.
		if(!bReturn && !bStopEffect && !_bPlayTestEff)
		{
			bool toDoLeaveEff = true;
			if(_nWinnerID != 0)
				toDoLeaveEff = false;
			
			if(toDoLeaveEff)
			{
				_PanelDefend_Target.SetActive(false);
				Main.Instance.StartCoroutine(StartEffectBySelect(_PanelDefend_Target, FightPositionType.Pos_Anchor_From));
			}
		}
		
		// Kills every active HOTween tween and removes every effect, so nothing from the finished
		// fight keeps animating into what follows.
		int nHOTweenKillCount = HOTween.Kill();
		EffectManager.RemoveAllEffect();
		
		// afterBattle runs on a normal finish outside test and education modes, or whenever
		// bReturn is set. A stop from the test panel restores the play and stop buttons instead.
		if(!bReturn && !bStopEffect && _bPlayTestEff == false && _bFightEducationMode == false)
			afterBattle(_nWinnerID);
		
		if(bStopEffect == true)
		{
			// 開啟播放按鈕 & 繼續戰鬥測試按鈕 | 關閉停止播放按鈕
			PlayEffInput.SetActive(true);
			PlayEffBtn.SetActive(true);
			StopEffBtn.SetActive(false);
		}
		else if(bReturn == true)
			afterBattle(_nWinnerID);

		// Free memory
		bFightProcessing = false;
		// These flags configure a single run. They are reset here so the next FightProcess starts
		// in normal mode unless the caller sets them again.
		bStopEffect = false;
		_bPlayTestEff = false;
		_bFlagPVP = false;
		_bFightEducationMode = false;
		_bPlayFightStart = false;

		// 如果特效清單大於0則清空特效
		if(_FightShowDatas.Count > 0)
			_FightShowDatas.Clear();

		if(_FightWaveRewardData.Count > 0)
			_FightWaveRewardData.Clear();

		if(TestPanel != null && bActiveTestPanel == true)
			TestPanel.SetActive(true);

		// Releases pooled effect objects and temporary objects, then frees every cached memory
		// category through UjUtils.
		EffectObjectPoolMgr.instance.DeclineObject(true, 10);
		EffectObjectPoolMgr.instance.DestroyTempObject();
		UjUtils.MemFree(UjUtils.eMemFree.All_MemoryCache);

		yield return new WaitForSeconds(1.0f);
	}
	//戰鬥結束繼續播放流程
	public void ContinueFightProcess()
	{
		// Passed as the dialog callback in FightProcess. Clearing the flag ends its polling loop,
		// and the time scale goes back from 1 to the chosen fight speed.
		_bFightWaitFlag = false;
		Time.timeScale = (float)Main.Instance.fightMgr.fightSpeed;
	}

	/// <summary>
	/// Adds nHurt to current HP, so a negative nHurt is damage, then clamps to the range 0 to nHp.
	/// For example, 50 HP with nHurt -70 gives -20, which clamps to 0.
	/// </summary>
	public void AddHP(FightCard cardData) {
		cardData.nCurrentHp += cardData.nHurt;
		if (cardData.nCurrentHp < 0)
			cardData.nCurrentHp = 0;
		// 還是保留血量上限封頂
		if (cardData.nCurrentHp > cardData.nHp)
			cardData.nCurrentHp = cardData.nHp;
	}
	
	/// <summary>
	/// abilityId is 1-based, so ability 1 maps to nAttribute[0]. The sum is clamped to -400 to 100.
	/// For example, 90 plus a resistance change of 20 gives 110, which is stored as 100.
	/// </summary>
	public void AddResistance(int abilityId, FightCard cardData) {
		cardData.nAttribute[abilityId - 1] += (int)cardData.nResistanceHurt;
		
		if (cardData.nAttribute[abilityId - 1] >= 100)
			cardData.nAttribute[abilityId - 1] = 100;
		
		if (cardData.nAttribute[abilityId - 1] <= -400)
			cardData.nAttribute[abilityId - 1] = -400;
	}
	
	public void SetBackgroundAndMusic() {
		
		// Runs only once while _bSettingBgAndMusic stays true. The background and sound names come
		// from the sub-zone type and id stored in GlobalData.
		if(_bSettingBgAndMusic == true)
			return;
		
		_bSettingBgAndMusic = true;
		int enterSubZoneType = GlobalData.instance.enterSubzoneType;
		uint EnterSubZoneID = (uint)GlobalData.instance.enterSubzoneID;
		
		string bgSpriteName = DesignTableMgr.Instance.GetSubZoneBackgroundPicture(enterSubZoneType, EnterSubZoneID);
		string bgSoundName = DesignTableMgr.Instance.GetSubZoneSound(enterSubZoneType, EnterSubZoneID);
		
		Main.Instance.backgroundMgr.Show(bgSpriteName, bgSoundName);
	}
	
	public void StopFight(bool direct) {
		// FightProcess reads this flag at the start of each entry, so a running fight stops at the
		// next entry boundary, not mid-effect.
		_bStopFight = direct;
	}
	
	public void CreateChallengerAndLoadData() {
		string bigFileName = string.Empty;
		string smallFileName = string.Empty;
		
		UISprite tText = null;
		UISprite itText = null;
		
		GameObject objTag = null;
		Transform tempTransform = null;
		
		if (_PanelChallenge_Target == null) {
			Debug.LogError("Challenge panel not found.");
			return;
		}
		
		// Resets all six challenger slots. A slot with a card but no table row falls back to the
		// default icon names. An empty slot gets empty names, which hides its shadow and shows the
		// empty-icon placeholder.
		for (int i = 0; i < 6; i++) {
			_TombObj_Challenge[i].SetActive(false);
			
			if (_Challengers[i].nCardID > 0) {
				// load card name
				_Challeng_Card_Data[i] = DesignTableMgr.Instance.GetCardData(_Challengers[i].nCardID);
				
				if (_Challeng_Card_Data[i] == null) {
					bigFileName = "c001a";
					smallFileName = "cp001a";
				} else {
					bigFileName = _Challeng_Card_Data[i].bigIcon;
					smallFileName = _Challeng_Card_Data[i].smallIcon;
				}

			} else {
				// empty, no name
				_Challeng_Card_Data[i] = null;
				bigFileName = string.Empty;
				smallFileName = string.Empty;
			}

			// Card Texture 1
			if (_Obj_Challenge[i]) {
				tText = _Obj_Challenge[i].transform.GetComponent<UISprite>();
				// The sprite first shows the default card and then gets the card's atlas, so a
				// missing atlas still leaves a visible card. The body is shown only for a present
				// card with HP above 0.
				if (tText) {
					// default icon 
					tText.atlas = defaultCardAtlas;
					tText.spriteName = "c001a";
					tText.alpha = 1.0f;
					if (bigFileName != string.Empty) {
						EldaTor.WndBase.AssignUISpriteAtlas( gDefines.GetAtlasName(bigFileName), "Card", tText);
					}
					_Obj_Challenge[i].SetActive(_Challengers[i].nCardID > 0 && _Challengers[i].nCurrentHp > 0);
					
					TweenAlpha ta = tText.gameObject.GetComponent<TweenAlpha>();
					if (ta != null) {
						ta.enabled = false;
					}
				}

				// Update avatar position to default
				_Obj_Challenge[i].transform.localPosition = new Vector3(0, 0, 0);
				tempTransform = _Tag_Challenge[i].transform;
				if (tempTransform != null) {
					// The slot's "shadow" child is shown only when a small icon name exists, so
					// empty slots show no shadow.
					objTag = tempTransform.FindChild("shadow").gameObject;
				}
				
				if (objTag != null) {
					objTag.SetActive(true);
					if (smallFileName == string.Empty) {
						objTag.SetActive(false);
					}
				}

				// Hide Icon and EmptyIcon
				_Icon_Challenge[i].SetActive(false);
				_IconEmpty_Challenge[i].SetActive(false);
				
				itText = _Icon_Challenge[i].transform.GetComponent<UISprite>();
				UISprite tEmptyIcon = _IconEmpty_Challenge[i].transform.GetComponent<UISprite>();
				if (itText) {
					// A card row or a small icon name gets the real icon and hides the
					// placeholder. An empty slot clears the atlas and shows the placeholder
					// instead.
					if(smallFileName != string.Empty || _Challeng_Card_Data[i] != null) {
						tEmptyIcon.enabled = false;
						Main.SetIconUISprite(gDefines.GetAtlasName(smallFileName), itText);
					}else {
						tEmptyIcon.enabled = true;
						itText.atlas = null;
					}	
				}

				_IconDead_Challenge[i].SetActive(false);
				_IconHurt_Challenge[i].SetActive(false);
				_IconAttack_Challenge[i].SetActive(false);
			}
			
			// Cards that exist but have no HP left show the dead icon and a tomb sprite. The tomb
			// atlas is assigned only when the sprite has none, so repeated setup loads it once.
			if (_TombObj_Challenge[i] != null && _Challengers[i].nCardID > 0 && _Challengers[i].nCurrentHp <= 0) {
				_IconDead_Challenge[i].SetActive(true);
				_IconHurt_Challenge[i].SetActive(false);
				_TombObj_Challenge[i].SetActive(true);
				
				UISprite tText2 = _TombObj_Challenge[i].transform.GetComponent<UISprite>();
				
				if(tText2.atlas == null)
					EldaTor.WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(strTombSpriteName), "Card", tText2, true);	// 掉入 0 為必須
				
				
				tText2.alpha = 1.0f;
				TweenAlpha ta = tText2.gameObject.GetComponent<TweenAlpha>();
				if (ta != null) {
					ta.enabled = false;
				}
			}
		}
		
		SetHpSlider();
	}
	
	/// <summary>
	/// Mirrors CreateChallengerAndLoadData for the defender side, slot for slot, and also ends by
	/// refreshing the HP bars of both sides.
	/// </summary>
	public void CreateDefenderAndLoadData() {
		if (_PanelDefend_Target == null) {
			Debug.LogError("Defender panel not found.");
			return;
		}
		
		string bigFileName = string.Empty;
		string smallFileName = string.Empty;
		
		UISprite tText = null;
		UISprite itText = null;
		
		GameObject objTag = null;
		Transform tempTransform = null;
		
		for (int i = 0; i < 6; i++) {
			_TombObj_Defend[i].SetActive(false);
			
			if (_Defenders[i].nCardID > 0) {
				// load card name
				_Defend_Card_Data[i] = DesignTableMgr.Instance.GetCardData(_Defenders[i].nCardID);
				if (_Defend_Card_Data[i] == null) {
					bigFileName = "c001a";
					smallFileName = "cp001a";
				} else {
					bigFileName = _Defend_Card_Data[i].bigIcon;
					smallFileName = _Defend_Card_Data[i].smallIcon;
				}

			} else {
				// empty, no name
				_Defend_Card_Data[i] = null;
				bigFileName = string.Empty;
				smallFileName = string.Empty;
			}

			// Card Texture 1
			if (_Obj_Defend[i]) {
				tText = _Obj_Defend[i].transform.GetComponent<UISprite>();
				if (tText) {
					// default icon 
					tText.atlas = defaultCardAtlas;
					tText.spriteName = "c001a";
					tText.alpha = 1.0f;
					if (bigFileName != string.Empty) {
						EldaTor.WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(bigFileName), "Card", tText);
					}
					_Obj_Defend[i].SetActive(_Defenders[i].nCardID > 0 && _Defenders[i].nCurrentHp > 0);
					
					TweenAlpha ta = tText.gameObject.GetComponent<TweenAlpha>();
					if (ta != null) {
						ta.enabled = false;
					}
				}

				_Obj_Defend[i].transform.localPosition = new Vector3(0, 0, 0);
				tempTransform = _Tag_Defend[i].transform;
				if (tempTransform != null) {
					objTag = tempTransform.FindChild("shadow").gameObject;
				}
				
				if (objTag != null) {
					objTag.SetActive(true);
					if (smallFileName == string.Empty) {
						objTag.SetActive(false);
					}
				}

				// Hide Icon and EmptyIcon
				_Icon_Defend[i].SetActive(false);
				_IconEmpty_Defend[i].SetActive(false);
				
				itText = _Icon_Defend[i].transform.GetComponent<UISprite>();
				UISprite tEmptyIcon = _IconEmpty_Defend[i].transform.GetComponent<UISprite>();
				if (itText) {
					if(smallFileName != string.Empty || _Defend_Card_Data[i] != null) {
						tEmptyIcon.enabled = false;
						Main.SetIconUISprite(gDefines.GetAtlasName(smallFileName), itText);
					}else {
						tEmptyIcon.enabled = true;
						itText.atlas = null;
					}	
				}

				_IconDead_Defend[i].SetActive(false);
				_IconHurt_Defend[i].SetActive(false);
				_IconAttack_Defend[i].SetActive(false);
			}
			
			if (_TombObj_Defend[i] != null && _Defenders[i].nCardID > 0 && _Defenders[i].nCurrentHp <= 0) {
				_IconDead_Defend[i].SetActive(true);
				_IconHurt_Defend[i].SetActive(false);
				_TombObj_Defend[i].SetActive(true);
				
				UISprite tText2 = _TombObj_Defend[i].transform.GetComponent<UISprite>();
				
				if(tText2.atlas == null)
					EldaTor.WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(strTombSpriteName), "Card", tText2, true);	// 掉入 0 為必須
				
				tText2.alpha = 1.0f;
				TweenAlpha ta = tText2.gameObject.GetComponent<TweenAlpha>();
				if (ta != null) {
					ta.enabled = false;
				}
			}
		}
		
		SetHpSlider();
	}
	
	/// <summary>
	/// Sets each bar to current HP divided by max HP, for example 30 of 120 gives 0.25. A ratio
	/// outside 0 to 1, including NaN from 0/0, leaves the bar unchanged unless the slot has card id
	/// 0, which empties it.
	/// </summary>
	public void SetHpSlider() {
		float fValue = 0.0f;
		
		for(int i = 0; i < 6; i++) {
			fValue = (float)_Challengers[i].nCurrentHp / (float)_Challengers[i].nHp;
			if (fValue >= 0.0f && fValue <= 1.0f) {
				_HpSlider_Challenge[i].value = fValue;
			} else {
				if (_Challengers[i].nCardID == 0) {
					_HpSlider_Challenge[i].value = 0.0f;
				}
			}
			
			fValue = (float)_Defenders[i].nCurrentHp / (float)_Defenders[i].nHp;
			if (fValue >= 0.0f && fValue <= 1.0f) {
				_HpSlider_Defend[i].value = fValue;
			} else {
				if (_Defenders[i].nCardID == 0) {
					_HpSlider_Defend[i].value = 0.0f;
				}
			}
		}
	}
	
	// 根據加成屬性變更圖示與數字
	private void SetTopBonusEffectInfo() {
		string iconName = string.Empty;

		// The sub-zone bonus string is split on commas: the first field picks the attribute bonus
		// icon and the second sets the number shown. If the string is empty, iTopPanelAtribNum
		// keeps its earlier value.
		string subZoneBonusEffect = DesignTableMgr.Instance.GetSubZoneBonusEffect(GlobalData.instance.enterSubzoneType, (uint)GlobalData.instance.enterSubzoneID);
		
		if (!string.IsNullOrEmpty(subZoneBonusEffect)) {
			string[] aaEffect = subZoneBonusEffect.Split(',');
			if (aaEffect[0] != string.Empty) {
				iconName = DefConst.GetAttributeBonusIcon(int.Parse(aaEffect[0]));
			}
			
			if (aaEffect[1] != string.Empty) {
				iTopPanelAtribNum = int.Parse(aaEffect[1]);
			}
		}
		
		if (iTopPanelAtribNum != 0) {
			_atribLabel.text = "+" + iTopPanelAtribNum.ToString();
		} else {
			_atribLabel.text = string.Empty;
		}
		
		_atribIcon.spriteName = iconName;
	}

	//新增顯示戰鬥於第幾波戰鬥
	public void SetBattleWaveInfo(int _now_BattleWave, int totalBattleWave){
		
		int ten = 0;
		int single = 0;

		// Splits the wave numbers into digit sprites. For example, wave 12 shows "1" and "2",
		// while wave 7 hides the tens sprite and shows only "7".
		ten = _now_BattleWave / 10;
		single = _now_BattleWave % 10;

		sprite_NowWave_TenDigit.enabled	= ten == 0 ? false : true;
		sprite_NowWave_SingleDigit.enabled = single >= 0 ? true : false;

		if(sprite_NowWave_TenDigit.enabled)
			sprite_NowWave_TenDigit.spriteName = ten.ToString();

		if(sprite_NowWave_SingleDigit.enabled)
			sprite_NowWave_SingleDigit.spriteName = single.ToString();

		ten = totalBattleWave / 10;
		single = totalBattleWave % 10;

		if(ten != 0){
			sprite_TotalWave_TenDigit.enabled = ten == 0 ? false : true;
			sprite_TotalWave_SingleDigit.enabled = single >= 0 ? true : false;

			if(sprite_TotalWave_TenDigit.enabled)
				sprite_TotalWave_TenDigit.spriteName = ten.ToString();
			
			if(sprite_TotalWave_SingleDigit.enabled)
				sprite_TotalWave_SingleDigit.spriteName = single.ToString();
		}else{	
			sprite_TotalWave_TenDigit.enabled = true;
			sprite_TotalWave_SingleDigit.enabled = false;

			if(sprite_TotalWave_TenDigit.enabled)
				sprite_TotalWave_TenDigit.spriteName = single.ToString();
		}
	}
	
	public IEnumerator OpenCardChallenger() {
		Transform tempTransform = null;
		Animation animate = null;
		
		for (int i = 0; i < 6; i++) {
			_Icon_Challenge[i].SetActive(true);
			_IconEmpty_Challenge[i].SetActive(true);
			
			// The dead icon is shown for empty slots as well as for cards with no HP left. For
			// example, card id 0 turns it on.
			_IconDead_Challenge[i].SetActive((_Challengers[i].nCardID > 0 && _Challengers[i].nCurrentHp > 0) ? false : true);
			_IconHurt_Challenge[i].SetActive(false);
			_IconAttack_Challenge[i].SetActive(false);
		}
		yield return new WaitForSeconds(0.1f);
	}
	
	public IEnumerator OpenCardDefend() {
		Transform tempTransform = null;
		Animation animate = null;
		for (int i = 0; i < 6; i++) {
			_Icon_Defend[i].SetActive(true);
			_IconEmpty_Defend[i].SetActive(true);
			_IconDead_Defend[i].SetActive((_Defenders[i].nCardID > 0 && _Defenders[i].nCurrentHp > 0) ? false : true);
			_IconHurt_Defend[i].SetActive(false);
			_IconAttack_Defend[i].SetActive(false);
		}
		yield return new WaitForSeconds(0.1f);
	}
	
	public void ParseBitData(bool[] data, int nValue) {
		int nPos = 0;
		int nTemp = 0;
		
		// Writes six flags from the low six bits of nValue, most significant of those bits first,
		// and ignores any higher bits. For example, 37 (binary 100101) gives true, false, false,
		// true, false, true. data needs at least six entries.
		for (int i = 5; i >= 0; i--) {
			nTemp = nValue >> i;
			nTemp &= 1;
			data[nPos] = (nTemp > 0) ? true : false;
			nPos++;
		}
	}
	

	/// <summary>
	/// Runs the up to three steps of one effect part in order, dispatching each on its nTarget to
	/// an _EffectRule handler and waiting its fDelay before the next step. With bCallBack set, the
	/// parsed effect and the callback argument are passed on as well. A missing part or step is
	/// skipped without error.
	/// </summary>
	public IEnumerator RunEffectProcess(int nPart, EffectPartAll effPartAll, FightShow_Data data, int nAttTag,
		GameObject[] objAttTag, GameObject[] objDefTag, GameObject[] objAttPos, GameObject[] objDefPos, 
		GameObject attSprite = null, bool bCallBack = false, CallbackEffectArg objArg = null) {
			
		if (effPartAll == null)
			yield break;
		
		if(!effPartAll.parts.ContainsKey(nPart))
			yield break;
		
		EffectPart effPart = effPartAll.parts[nPart];
		if (effPart == null)
			yield break;
		
		EffectStep step = null;
		for(int nStep = 0; nStep < 3; nStep++) {
			step = effPart.steps[nStep];
			if (step == null) {
				continue;
			}

			if (bCallBack) {
				_EffectRule[step.nTarget](step, data, nAttTag, objAttTag, objDefTag, objAttPos, objDefPos, attSprite, effPartAll, objArg);
			} else {
				_EffectRule[step.nTarget](step, data, nAttTag, objAttTag, objDefTag, objAttPos, objDefPos, attSprite);
			}
			
			if (step.fDelay > 0.0f) {
				yield return new WaitForSeconds(step.fDelay);
			}
		}
		
		// When part 1 ends, the attacking slot goes back to its idle animation. FightProcess does
		// not wait for this, since every part runs as its own coroutine.
		if (nPart == 1) {
			if( data.align == FightAlign.Challenger )
				PlayIdle_Challenge(nAttTag, ANIMATION_IDLE);
			else			
				PlayIdle_Defend(nAttTag, ANIMATION_IDLE);	
		}
		
		yield return new WaitForSeconds(0.1f);
	}
	
}
