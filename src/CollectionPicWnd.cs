/*
 * Centre card-picture window for a ProcCollectionInfo that sets the large card art and a glow
 * colour chosen by rarity. It slides in and out the same way as the ribbon panel, and it also
 * animates the main title bar on every transition. V_Create records the start position and an end
 * point 1000 units to the right. Each transition snaps the panel to one end, tweens it for 0.5
 * seconds to the other, and then invokes the stored one-shot callback. setTitleText shows a title
 * from the string table with a return button.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using EldaTor;

// 暠屢斤口
public class CollectionPicWnd : WndBase
{
    
    private ProcCollectionInfo _parentProc = null;
    private FuncPtr _callBackFunc = null;

    #region [[ 暠쌈슥빳 ]]
    public UISprite sprite_Card = null;
    private UISprite sprite_Light = null;
    private UISprite sprite_Glow = null;
    private UISprite sprite_Magic = null;
    #endregion

    
    private Holoville.HOTween.TweenParms tweenCardIcon = null;

    private Vector3 _startCardIconPosition = Vector3.zero;
    private Vector3 _endCardIconPosition = Vector3.zero;
    public CollectionPicWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CollectionInfo_Center_Card";
        _anchor = UIAnchor.Side.Center;

        _bUIRoot = false;
        _pixelPerfect = false;

        this._parentProc = _proc as ProcCollectionInfo;

    }

    #region [[ UI쏭 ]]
    protected override void V_Create()
    {
        // Find results are used before the null check below, so a missing child throws here.
        sprite_Card = _panelGameObj.transform.Find("Sprite_Card").GetComponent<UISprite>();
        sprite_Light = _panelGameObj.transform.Find("Sprite_Light").GetComponent<UISprite>();
        sprite_Glow = _panelGameObj.transform.Find("Sprite_Glow").GetComponent<UISprite>();
        sprite_Magic = _panelGameObj.transform.Find("Sprite_Magic").GetComponent<UISprite>();

        if (_panelGameObj != null)
        {
            this.tweenCardIcon = new Holoville.HOTween.TweenParms();

            // The start is the panel's current position, and the end is 1000 units to the right,
            // off-screen.
            this._startCardIconPosition = this._panelGameObj.transform.localPosition;
            this._endCardIconPosition = new Vector3(this._panelGameObj.transform.localPosition.x + 1000, this._panelGameObj.transform.localPosition.y, this._panelGameObj.transform.localPosition.z);
        }
    }
    #endregion //UI쏭

    #region [[ UI訝令 ]]

    public void setCardIconData(string bigIcon, int nowRare)
    {
        #region [[ 槨품몽綠鑒돨앎綾 ]]
        // An empty icon name leaves the current card art in place; a null name throws, because
        // Equals is called on it.
        if (!bigIcon.Equals(string.Empty))
        {
            string atlasName = string.Empty;
            atlasName = gDefines.GetAtlasName(bigIcon);
            // The atlas name is derived from the icon name before the sprite is assigned to it.
            AssignUISpriteAtlas(atlasName, "Card", sprite_Card, true );
        }
        #endregion

        #region [[ 槨품몽락欽槨품돨屢행됴 ]]
        // 롸방굌綠,max=10
        // 1-2(glow_blue)
        // 3-5(glow_green)
        // 6-8(glow_red)
        // 9-10(glow_yellow)


        if (nowRare > 0)
        {
            // Glow thresholds: 1–2 blue, 3–5 green, 6–8 red, 9 and above yellow, with no upper
            // cap; for example, 7 gives red. Zero or a negative rarity clears the sprite name.
            if (nowRare >= 3)
            {
                if (nowRare >= 6)
                {
                    if (nowRare >= 9)
                    // nowRare >= 9
                    {
                        sprite_Glow.spriteName = "glow_yellow";
                    }
                    else
                    // nowRare>= 6 && nowRare < 9
                    {
                        sprite_Glow.spriteName = "glow_red";
                    }
                }
                else
                // nowRare >= 3 && nowRare < 6
                {
                    sprite_Glow.spriteName = "glow_green";
                }
            }
            else
            // nowRare < 3
            {
                sprite_Glow.spriteName = "glow_blue";
            }
        }
        else
        {
            sprite_Glow.spriteName = string.Empty;
        }

        #endregion
    }

    // 맨즈撚
    public void setTitleText()
    {
        // Reads a fixed entry from the string table and wires the return button to the parent's
        // onClickBack.
        string nowTitle = DesignTableMgr.Instance.GetOthersStrData(6u).stringName;
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(nowTitle, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.onClickBack);
    }
    #endregion

    #region [[ 땍굶딧痰 ]]

    public void initTransformSceneIn()
    {
        // Parks the panel off-screen at the end position, once V_Create has set up the tween.
        if (this._panelGameObj != null && this.tweenCardIcon != null)
        {
            this._panelGameObj.transform.localPosition = this._endCardIconPosition;
        }
    }

    // 땍凞敲令
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        // Unlike the book window, the title bar always slides out here, with no flag to gate it.
        MainBaseBehaviour.procMgr.MainTitleTransformOut();

        this._callBackFunc = cbFunc;

        if (this._panelGameObj != null && this.tweenCardIcon != null)
        {
            this._panelGameObj.transform.localPosition = this._startCardIconPosition;
            this.tweenCardIcon.Prop("localPosition", this._endCardIconPosition).OnComplete(new TweenDelegate.TweenCallback(this.finishTransformSceneOut));
            HOTween.To(this._panelGameObj.transform, 0.5F, this.tweenCardIcon);
        }
        else
        {
            UnityEngine.Debug.LogError("WndCollectionInfo -> TransformSceneOut Error");
        }
        
    }

    // 땍훨蛟
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        // The title bar slides in together with the card on every call.
        MainBaseBehaviour.procMgr.MainTitleTransformIn();
        
        this._callBackFunc = cbFunc;

        if (this._panelGameObj != null && this.tweenCardIcon != null)
        {
            // Snaps the panel off-screen, then tweens it back to its start position over 0.5
            // seconds.
            this._panelGameObj.transform.localPosition = this._endCardIconPosition;
            this.tweenCardIcon.Prop("localPosition", this._startCardIconPosition).OnComplete(new TweenDelegate.TweenCallback(this.finishTransformSceneIn));
            HOTween.To(this._panelGameObj.transform, 0.5F, this.tweenCardIcon);
        }
        else
        {
            UnityEngine.Debug.LogError("WndCollectionInfo -> TransformSceneIn Error");
        }
        
    }
    #region [[ 땍굶楷俚 訝곎慤숭 ]]
    public delegate void FuncPtr();
    #endregion
    private void finishTransformSceneIn()
    {
        if (this._callBackFunc != null)
        {
            // The callback is cleared before the call, so a callback that starts another
            // transition keeps its own new callback.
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
