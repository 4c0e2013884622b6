/*
 * Ribbon panel for a ProcCollectionInfo that shows a card's name and star sprite and slides
 * horizontally in and out. V_Create finds the label and star sprite, then records the panel's
 * current position as the start and a point 1000 units to the right as the end. transformSceneIn
 * and transformSceneOut snap the panel to one end, tween it for 0.5 seconds to the other, and on
 * completion invoke the stored one-shot callback. The event handler returns false on every path.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using EldaTor;

// 품놔榴檸륩蛟돨츰冷訝覩
public class CollectionEquipmentWnd : WndBase
{
    private ProcCollectionInfo _parentProc = null;
    /// <summary>
    /// One-shot callback; it is overwritten by each transition and cleared before it is invoked.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    #region [[ 츰냔UI쌈왯 ]]
    private GameObject ribbon_Panel = null;
    private GameObject btn_Armor = null;
    private GameObject btn_Weapon = null;
    private GameObject btn_Accessory = null;
    private UILabel label_CardName = null;
    public UISprite sprite_StarNum = null;
    private UISprite sprite_Weapon = null;
    private UISprite sprite_Armor = null;
    private UISprite sprite_Accessory = null;
    #endregion

    #region [[ 퓌듐UI쌈왯 ]]
    private GameObject _upgradeMaterialGrp = null;
    private GameObject _upgradeLeftMaterialPanel = null;
    private GameObject _upgradeRightMaterialPanel = null;
    
    private GameObject[] _upgradeMaterialIcon = null;
    private GameObject[] _upgradeMaterialBtn = null;
    private GameObject[] _upgradeStarIcon = null;

    private KeyDataScript[] _upgradeKeyData = null;
    private UISprite[] _upgradeMaterialSprite = null;
    private UILabel[] _upgradeMaterialLevel = null;
    private UISprite[] _upgradeMaterialIconBg = null;
    private UISprite[] _upgradeMaterialRare = null;
    #endregion

    // 品왯東/چ黎
    private Holoville.HOTween.TweenParms tweenTitleName = null;

    public GameObject _performStarObject = null;

    private Vector3 _startRightTitleNamePosition = Vector3.zero;
    private Vector3 _endTitleNamePosition = Vector3.zero;
    private bool ButtonState = false;
    public CollectionEquipmentWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CollectionInfo_Top_Name";
        _anchor = UIAnchor.Side.Top;

        _bUIRoot = false;
        _pixelPerfect = false;

        this._parentProc = _proc as ProcCollectionInfo;
    }

    protected override void V_Create()
    {
        // Find results are used before the null check below, so a missing child throws here.
        ribbon_Panel = _panelGameObj.transform.Find("Ribbon_Panel").gameObject;
        label_CardName = ribbon_Panel.transform.Find("Label_CardName/Text").GetComponent<UILabel>();
        sprite_StarNum = ribbon_Panel.transform.Find("Sprite_StarNum").GetComponent<UISprite>();

        if (_panelGameObj != null)
        {
            this.tweenTitleName = new Holoville.HOTween.TweenParms();

            // The start is the panel's current position, and the end is the same point shifted
            // 1000 units right, off-screen.
            this._startRightTitleNamePosition = this._panelGameObj.transform.localPosition;
            this._endTitleNamePosition = new Vector3(this._panelGameObj.transform.localPosition.x + 1000, this._panelGameObj.transform.localPosition.y, this._panelGameObj.transform.localPosition.z);

        }
    }

    protected override void V_Destroy() //촥땅뚤HdlWnd
    {
    }
    
    protected override void V_postVisible(bool bVisible)
    {
    }

    /// <summary>
    /// Returns false on every path, including clicks while input is unlocked.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // 촥땅渴흙경워돨렷刻뗍혤惡瞳
        if (MainBaseBehaviour.procMgr.IsLockInput()) return false;
        NguiEventType type = e.eventType;

        if (type == NguiEventType.onClick)
        {
            if (e.fromGameObj)
            {
            }
        }

        return false;
    }

    #region [[ UI訝令 ]]
    
    public void setRibbonData(string cardName, int nowRare, bool isLock)
    {
        if (cardName != null)
        {
            // A null name shows "NO NAME" and sends an error log through NetRequest.
            this.label_CardName.text = cardName;
        }
        else
        {
            this.label_CardName.text = "NO NAME";
            NetRequest.instance.requestErrorLog("get cardName Error : cardName="+cardName, string.Empty, LogType.Error);
        }
        // The star sprite is set to the same fixed name on every call.
        this.sprite_StarNum.spriteName = "1";
    }
    #endregion //UI訝令

    #region [[ UI Áö぀ÍÏò]]
    
    /// <summary>
    /// Returns the stored array field itself, not a copy.
    /// </summary>
    public GameObject[] GetUpgradeMaterialIcon() { return this._upgradeMaterialIcon; }
    #endregion

    #region [[ 땍굶딧痰 ]]

    public void initTransformSceneIn()
    {
        // Parks the panel at the off-screen end position, once V_Create has created the tween
        // parameters.
        if (this._panelGameObj != null && this.tweenTitleName != null)
        {
            this._panelGameObj.transform.localPosition = this._endTitleNamePosition;
        }
    }
    #region [[ 땍굶楷俚 訝곎慤숭 ]]
    public delegate void FuncPtr();
    #endregion

    // 땍凞敲令
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        // Snaps the panel to its start position, then tweens it off-screen to the right;
        // finishTransformSceneOut runs the callback.
        this._callBackFunc = cbFunc;

        if (this._panelGameObj != null && this.tweenTitleName != null)
        {
            this._panelGameObj.transform.localPosition = this._startRightTitleNamePosition;
            this.tweenTitleName.Prop("localPosition", this._endTitleNamePosition).OnComplete(new TweenDelegate.TweenCallback(this.finishTransformSceneOut));
            HOTween.To(this._panelGameObj.transform, 0.5F, this.tweenTitleName);
        }
        else
        {
            UnityEngine.Debug.LogError("WndCollectionInfo -> TransformSceneOut Error");
        }
        
    }

    // 땍훨蛟
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        // Mirror of the slide-out: snaps the panel off-screen, then tweens it back to its start
        // position over 0.5 seconds.
        this._callBackFunc = cbFunc;

        if (this._panelGameObj != null && this.tweenTitleName != null)
        {
            this._panelGameObj.transform.localPosition = this._endTitleNamePosition;
            this.tweenTitleName.Prop("localPosition", this._startRightTitleNamePosition).OnComplete(new TweenDelegate.TweenCallback(this.finishTransformSceneIn));
            HOTween.To(this._panelGameObj.transform, 0.5F, this.tweenTitleName);
        }
        else
        {
            UnityEngine.Debug.LogError("WndCollectionInfo -> TransformSceneIn Error");
        }
        
    }

    private void finishTransformSceneIn()
    {
        // The callback is cleared before the call, so it may start a new transition with its own
        // callback.
        if (this._callBackFunc != null)
        {
            FuncPtr cb = this._callBackFunc;
            this._callBackFunc = null;
            cb();
        }
    }

    private void finishTransformSceneOut()
    {
        if (this._callBackFunc != null)
        {
            FuncPtr cb = this._callBackFunc;
            this._callBackFunc = null;
            cb();
        }
    }
    #endregion //땍굶딧痰

}
