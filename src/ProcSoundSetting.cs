/*
 * Builds and toggles the two audio switches on the sound settings screen. V_Create_End loads the
 * on and off labels. InitSetting builds SoundList with entries 1 and 2, whose flags reflect
 * AudioMgr soundVolume and musicVolume, and the window redraws from it when setPage runs.
 * onSelectFunctionItem flips one switch, updating the flag, AudioMgr and the stored preference
 * together before redrawing. Scene transitions run through the window and report back to the proc
 * manager through a counter shared by both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

public class ProcSoundSetting : ProcBase
{
	
	/// <summary>
	/// These labels are copied into each SoundInfo.flag, so they must be loaded before InitSetting
	/// builds SoundList, or the flags end up null.
	/// </summary>
	public String switchON;
	public String switchOFF;
	
	private WndSoundSetting _soundWnd;
	
	/// <summary>
	/// Keyed by SoundInfo.id and rebuilt from scratch on every InitSetting. onSelectFunctionItem
	/// indexes keys 1 and 2 directly, so InitSetting must have run first.
	/// </summary>
	public Dictionary<int,SoundInfo> SoundList = null;
   public class SoundInfo
    {
		public Int32 id;
        public String name;
        public String flag;
		public String icon;
    }
	
    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;
        _soundWnd = new WndSoundSetting(this);
        AddWnd("aSoundSettingWnd", _soundWnd);
        bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
        switchON = DesignTableMgr.Instance.GetOthersStrData(251).stringName;
        switchOFF = DesignTableMgr.Instance.GetOthersStrData(252).stringName;
    }

    public override void ReadParamater(ArrayList tmpParList)
    {

    }

    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        _soundWnd.setConfigScrollView();
		
		
		
		SoundList = new  Dictionary<Int32,SoundInfo>();
		
		SoundInfo info = new SoundInfo();
		info.id = 1;
        info.name = DesignTableMgr.Instance.GetOthersStrData(250).stringName;
		info.icon = "music_icon";
		
		// Any positive volume counts as on; for example, 0.3 shows switchON.
		if(AudioMgr.Instance.soundVolume > 0 ){
			info.flag = switchON;
		}else{
			info.flag = switchOFF;
		}
		
        SoundList.Add(	info.id, info);		
		
		info = new SoundInfo();
		info.id = 2;
        info.name = DesignTableMgr.Instance.GetOthersStrData(249).stringName;
		info.icon = "sound_icon";
		
		if(AudioMgr.Instance.musicVolume > 0 ){
			info.flag = switchON;
		}else{
			info.flag = switchOFF;
		}
		
        SoundList.Add(	info.id, info);
		
		
    }

    public override void Show()
    {
        _soundWnd.visible = true;
        _soundWnd.setPage();
        ObserverLinker_Destroy();
    }

    public override void Hide()
    {
        _soundWnd.visible = false;
        ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
    }


    protected override void V_OnNguiEvent(aNguiEvent e)
    {
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
    }

    private void RefreshUIData()
    {
		_soundWnd.setPage();
    }
	
	
	
	/* function ID setting */
    public void onSelectFunctionItem(int iFunctionID_)
    {  
        // Each case tests the current volume, not the stored flag, to choose the direction. With
        // soundVolume 0.4, case 1 turns sound off and stores "0"; with 0, it enables sound, raises
        // the volume to 1 and stores "1". Any other id only logs an error, and setPage still
        // redraws.
        switch (iFunctionID_)
        {
            case 1: //music
                if (AudioMgr.Instance.soundVolume > 0)
				{
					SoundList[1].flag = switchOFF;
                    AudioMgr.Instance.SoundEnable(false);
                    PlayerPrefsManager.SetPlayerPrefsData("0", "_dev/sound");
                }
				else
				{
                    SoundList[1].flag = switchON;
                    AudioMgr.Instance.SoundEnable(true);
                    // Forcing the volume to 1 makes the next toggle, which tests volume > 0, see
                    // this switch as on.
                    AudioMgr.Instance.soundVolume = 1F;
                    PlayerPrefsManager.SetPlayerPrefsData("1", "_dev/sound");
                }
                break;
            case 2:
				if (AudioMgr.Instance.musicVolume > 0)
				{
					SoundList[2].flag = switchOFF;
                    AudioMgr.Instance.MusicEnable(false);
                    PlayerPrefsManager.SetPlayerPrefsData("0", "_dev/music");
                }
				else
				{
                    SoundList[2].flag = switchON;
                    AudioMgr.Instance.MusicEnable(true);
                    AudioMgr.Instance.musicVolume = 1F;
                    PlayerPrefsManager.SetPlayerPrefsData("1", "_dev/music");
                }
				break;
            default:
                Debug.LogError("沒有編號" + iFunctionID_ + "可以設定");
                break;
        }
		_soundWnd.setPage();
    }
	
	
    public void onSelectBackBtn( )
    {
        MainBaseBehaviour.procMgr.switchToProc(eProcID.Config,null);
    }

    int transformSceneCounter;
    protected override void V_TransformSceneOut()
    {
        // The window callback decrements this counter, and only the call that brings it to zero
        // reports completion to the proc manager.
        transformSceneCounter = 1;
        _soundWnd.transformSceneOut(finishTransformSceneOut);
    }

    private void finishTransformSceneOut()
    {
        transformSceneCounter--;
        if (transformSceneCounter != 0)
            return;
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }

    protected override void V_TransformSceneIn()
    {
        transformSceneCounter = 1;
        _soundWnd.transformSceneIn(finishTransformSceneIn);
    }

    private void finishTransformSceneIn()
    {
        transformSceneCounter--;
        if (transformSceneCounter != 0)
            return;
        MainBaseBehaviour.procMgr.finishTransformSceneIn();
    }

    protected override void V_LockInput()
    {
		_soundWnd.LockInput();
    }

    protected override void V_UnlockInput()
    {
		_soundWnd.UnlockInput();
    }
}
