/*
 * Fills and animates the top ribbon of a card info screen. V_Create finds the name label, lock
 * sprite and star sprite in the prefab, registers the prefab's tweeners with the parent proc, and
 * records two panel positions 1000 units apart on x. setRibbonData writes the card's name, rarity
 * and lock state. transformSceneIn and transformSceneOut slide the panel between the two positions
 * over 0.5 seconds with HOTween, then run a stored callback once. V_Create must run first, since
 * the other methods use the fields it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using Holoville.HOTween; 
using Holoville.HOTween.Core;

public class CardInfoTopWnd : WndBase 
{
    public delegate void FuncPtr();

    ProcCardInfo _parentProc;

    FuncPtr _callBackFunc = null;

    GameObject ribbon_Panel = null;
    UILabel label_CardName = null;
    UISprite sprite_Lock = null;
    public UISprite sprite_StarNum = null;

    public GameObject _performStarObject = null;
    public GameObject _performStarAnimationObject = null;

    TweenParms tweenTitleName;
    Vector3 _startRightTitleNamePosition = Vector3.zero;
    Vector3 _endTitleNamePosition = Vector3.zero;

    public CardInfoTopWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CardInfo_Top_Name";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;

        _parentProc = _proc as ProcCardInfo;
    }

    PC showData
    {
        get { return _parentProc.showData; }
        set { _parentProc.showData = value; }
    }

    List<UITweener> upgradeCard_tweens
    {
        get { return _parentProc.upgradeCard_tweens; }
    }

    protected override void V_Create()
    {
        ribbon_Panel       = _panelGameObj.transform.Find("Ribbon_Panel").gameObject;                       
        label_CardName     = ribbon_Panel.transform.Find("Label_CardName/Text").GetComponent<UILabel>();    
        sprite_Lock        = ribbon_Panel.transform.Find("Sprite_Lock").GetComponent<UISprite>();           
        sprite_StarNum     = ribbon_Panel.transform.Find("StarObject/StarNum").GetComponent<UISprite>();      
        
        // Passing true includes tweeners on inactive children, so hidden parts of the prefab are
        // handed to the parent proc as well.
        UITweener[] ientArray = _panelGameObj.GetComponentsInChildren<UITweener>(true);
        _parentProc.AddUpgradeCardTweens(ientArray);


        _performStarObject = ribbon_Panel.transform.FindChild("Perform_StarObject").gameObject;
        _performStarObject.SetActive(false);

        _performStarAnimationObject = ribbon_Panel.transform.FindChild("StarObject_anim").gameObject;

        // The start position is the panel's placement in the prefab, and the end is shifted 1000
        // units right; a start x of 0 gives an end x of 1000.
        if(_panelGameObj != null)
        {
            tweenTitleName = new TweenParms();            
            _startRightTitleNamePosition = _panelGameObj.transform.localPosition;            
            _endTitleNamePosition        = new Vector3(_panelGameObj.transform.localPosition.x + 1000, _panelGameObj.transform.localPosition.y, _panelGameObj.transform.localPosition.z);
        }
    }

    protected override void V_Destroy()
    {        
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    public void setRibbonData(string cardName, int nowRare, bool isLock)
    {
        if(cardName != null)
            label_CardName.text = cardName;
        else
        {
            label_CardName.text = "NO NAME";
            // cardName is null on this branch, so the logged text ends right after "cardName=".
            NetRequest.instance.requestErrorLog("get cardName Error : cardName=" + cardName, string.Empty, LogType.Error);
        }
        // The sprite name comes from the rarity suffix, so nowRare 3 gives "small_red_num3". Zero
        // or a negative value falls back to suffix 5, and there is no upper bound check.
        if (nowRare > 0)
        {
            sprite_StarNum.spriteName = "small_red_num" + nowRare.ToString();
        }
        else
        {
            sprite_StarNum.spriteName = "small_red_num5";
        }

        // Either branch leaves the lock sprite enabled exactly when isLock is true.
        if (isLock)
        {
            sprite_Lock.enabled = isLock;
        }
        else
        {
            sprite_Lock.enabled = false;
        }
    }

    public void initTransformSceneIn()
    {
        // Jumps to the end position without animating, so a later transformSceneIn slides in from
        // there.
        if(_panelGameObj != null && tweenTitleName != null)
        {            
            _panelGameObj.transform.localPosition = _endTitleNamePosition;
        }
    }

    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        // The callback is shared by both directions, so a new transition replaces any callback
        // still pending. If the tween is not started, the callback stays stored until some later
        // transition completes.
        _callBackFunc = cbFunc;
        
        if(_panelGameObj != null && tweenTitleName != null)
        {
            // Snaps to the start first, so the slide-out always begins from the resting position.
            _panelGameObj.transform.localPosition = _startRightTitleNamePosition;
            
            tweenTitleName.Prop("localPosition", _endTitleNamePosition).OnComplete(finishTransformSceneOut);
            HOTween.To(_panelGameObj.transform, 0.5f, tweenTitleName);
        }
        else
        {
            Debug.LogError("WndCardInfo -> TransformSceneOut Error");
        }
    }

    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;

        if (_panelGameObj != null && tweenTitleName != null)
        {
            _panelGameObj.transform.localPosition = _endTitleNamePosition;

            tweenTitleName.Prop("localPosition", _startRightTitleNamePosition).OnComplete(finishTransformSceneIn);
            HOTween.To(_panelGameObj.transform, 0.5f, tweenTitleName);
        }
        else
        {
            Debug.LogError("WndCardInfo -> TransformSceneIn Error");
        }
    }

    void finishTransformSceneIn()
    {
        if(_callBackFunc != null)
        {
            // The field is cleared before the call, so a callback that starts another transition
            // keeps that transition's new callback.
            FuncPtr cb = _callBackFunc;
            _callBackFunc = null;
            cb();
        }
    }

    void finishTransformSceneOut()
    {
        if(_callBackFunc != null)
        {
            FuncPtr cb = _callBackFunc;
            _callBackFunc = null;
            cb();
        }
    }
}
