/*
 * Runs one tutorial step in a single education window. ReadParamater takes the step type and an
 * optional target button, hides the main UI and tells the window which mode to show. InitSetting
 * starts the proc's background music unless it is already playing.
 */
using UnityEngine;
using System.Collections;
using EldaTor;


public class ProcEducation : ProcBase
{

    #region 宣告區

    /// <summary>
    /// Step types read from the first parameter; TYPE_NONE makes SetNowWndMode do nothing.
    /// </summary>
    public enum WndType
    {
        TYPE_NONE = 0,      // 沒有任何教學
        TYPE_STORY,
        TYPE_SELECT,
        TYPE_NAME
    }
    #endregion

    #region 欄位區

    private EducationWnd _educationWnd;     //教學介面

    public WndType nowWndType;      // 目前教學段落
    public GameObject targetBtn;    // 目前教學通知對象
    #endregion

    #region 方法區

    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;

        _educationWnd = new EducationWnd(this);
        AddWnd("aEducationWnd", _educationWnd);

        bEnableAddWnd = false;
    }

    /// <summary>
    /// Resets the step once creation ends; ReadParamater then sets the real one.
    /// </summary>
    protected override void V_Create_End()
    {
        nowWndType = WndType.TYPE_NONE;
    }

    /// <summary>
    /// The list must be non-null with at least one entry: [0] is the step as an int, and an
    /// optional [1] is a GameObject kept in targetBtn.
    /// </summary>
    public override void ReadParamater(ArrayList tmpParList)
    {
        MainBaseBehaviour.procMgr.HideUserInfo();
        MainBaseBehaviour.procMgr.HideMainButton();
        nowWndType = (WndType)(int)tmpParList[0];

        if (tmpParList.Count > 1)
        {
            targetBtn = (GameObject)tmpParList[1];            
        }


        SetNowWndMode();
    }

    public override void InitSetting()
    {
        // Comparing names first avoids restarting the same track when arriving from a proc that
        // already plays it.
        if (!AudioMgr.Instance.GetMusicName(AudioMgr.eMusic.music).Equals(DefMusic.MusicOnProc[procID]))
        {
            //背景音樂
            AudioMgr.Instance.PlayMusic(DefMusic.MusicOnProc[procID], true);
        }
    }

    public override void Show()
    {
        _educationWnd.visible = true;

        ObserverLinker_Destroy();
    }

    public override void Hide()
    {
        _educationWnd.visible = false;

        ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {

    }

    protected override void V_postVisible(bool bVisible)
    {

    }

    protected override void V_onNetReplySubjectNotify(EldaTor.UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {

    }

    public void SetNowWndMode()
    {
        switch (nowWndType)
        {
            case WndType.TYPE_STORY:
                _educationWnd.SetWndStory();
                break;

            case WndType.TYPE_SELECT:
                _educationWnd.SetCharacter();
                break;

            case WndType.TYPE_NAME:
                _educationWnd.SetWndName();
                break;

            default:
                break;
        }
    }

    #region panel被呼叫的callback

    /// <summary>
    /// Only _educationWnd animates, so a start count of 1 means its single finish callback
    /// completes the transition.
    /// </summary>
    int transformSceneCounter = 0;

    protected override void V_TransformSceneOut()
    {
        transformSceneCounter = 1; // 共用panel使用裡面數量
        _educationWnd.transformSceneOut(finishTransformSceneOut);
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
        transformSceneCounter = 1; // 共用panel使用裡面數量
        _educationWnd.transformSceneIn(finishTransformSceneIn);
    }

    private void finishTransformSceneIn()
    {
        transformSceneCounter--;
        if (transformSceneCounter != 0)
            return;

        MainBaseBehaviour.procMgr.finishTransformSceneIn();
        afterTransformSceneIn();
    }

    private void afterTransformSceneIn()
    {

    }

    protected override void V_LockInput()
    {
        _educationWnd.LockInput();
    }

    protected override void V_UnlockInput()
    {
        _educationWnd.UnlockInput();
    }
    #endregion
    #endregion
}
