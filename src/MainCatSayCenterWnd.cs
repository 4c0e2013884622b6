/*
 * Shows a centred popup with a card sprite, a message label and an accessory group, and scales it
 * in and out. V_Create finds the child objects and creates two tween parameter sets that are
 * reused for every transition. The Set methods fill in the content. TransformSceneIn grows the
 * panel from zero to full scale over 0.3 seconds, and TransformSceneOut shrinks it. Both end in
 * one shared callback, which reads a bool passed with the tween to decide whether the panel stays
 * active.
 */
using UnityEngine;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Main_Center_CatSay
/// </summary>
public class MainCatSayCenterWnd : WndBase
{
    //========
    // Define
    //========
    private ProcMain _parentProc;

    private TweenParms tweenParamsIn;
    private TweenParms tweenParamsOut;

    //component
    private GameObject _accessorys;
    private UISprite _catSprite;
    private UILabel _msgLabel;

    //==========
    // Public
    //==========
    public MainCatSayCenterWnd(ProcBase proc) :
        base(proc)
    {
        _prefabName = "Main_Center_CatSay";
        _bUIRoot = false;
        _pixelPerfect = false;

        _parentProc = _proc as ProcMain;
    }



    //=================================================================
    // impl
    //=================================================================
    protected override void V_Create()
    {
        _panelGameObj.SetActive(false);				 	//一開始 不顯示

        tweenParamsIn = new TweenParms();
        tweenParamsOut = new TweenParms();
		
		_accessorys = _panelGameObj.transform.FindChild("Accessorys").gameObject;
        _catSprite = _panelGameObj.transform.FindChild("Card").GetComponent<UISprite>();
        _msgLabel = _panelGameObj.transform.FindChild("ChatFrame/Text").GetComponent<UILabel>();
    }
    protected override void V_Create_End()
    {
        // The bool after the callback reaches CB_TransformSceneFinish through TweenEvent.parms.
        // The scale-in finish keeps the panel active, and the scale-out finish deactivates it.
        tweenParamsIn.Prop("localScale", new Vector3(1, 1, 1)).OnComplete(CB_TransformSceneFinish,true);
        tweenParamsOut.Prop("localScale", new Vector3(0, 0, 0)).OnComplete(CB_TransformSceneFinish, false);
    }
    protected override void V_Destroy()
    {

    }
    protected override void V_postVisible(bool bVisible)
    {

    }

    public void SetAccessorysVisible(bool bVisible)
    {
        _accessorys.SetActive(bVisible);
    }
    public void SetMessage(string message)
    {
         _msgLabel.text = message;
    }
    public void SetCard(string spriteName)
    {
        AssignUISpriteAtlas(gDefines.GetAtlasName(spriteName), "Card", _catSprite, true);
    }

    //=================================================================
    // 動畫效果
    //=================================================================
    public void TransformSceneIn()
    {
        // The scale is reset to zero before activation, so the grow tween always starts from
        // nothing, even if an earlier transition was cut short.
        _panelGameObj.transform.localScale = new Vector3(0, 0, 0);
        _panelGameObj.SetActive(true);

        tweenParamsIn.Prop("localScale", new Vector3(1, 1, 1)).OnComplete(CB_TransformSceneFinish, true);
        HOTween.To(_panelGameObj.transform, 0.3f, tweenParamsIn);
    }
    public void TransformSceneOut()
    {
        _panelGameObj.transform.localScale = new Vector3(1, 1, 1);
        // The panel is activated here because it must be active to be seen shrinking; the finish
        // callback then hides it with false.
        _panelGameObj.SetActive(true);

        tweenParamsOut.Prop("localScale", new Vector3(0, 0, 0)).OnComplete(CB_TransformSceneFinish, false);
        HOTween.To(_panelGameObj.transform, 0.3f, tweenParamsOut);
    }

    //離開與進入的Callback,會由離開或進入參數傳進來
    private void CB_TransformSceneFinish(TweenEvent e)
    {
        // Unity's == also reports a destroyed GameObject as null, so this catches a panel that was
        // destroyed while its tween was still running.
        if (_panelGameObj == null)
        {//因為instant可能會馬上被刪掉
            return;
        }
        // parms holds the extra arguments given to OnComplete. Index 0 is the bool: true for the
        // scale-in and false for the scale-out.
        bool state = (bool)((object[])e.parms)[0];
        _panelGameObj.SetActive(state);
    }
}
