/*
 * Hosts the main vertical scroll list, which is a DCatScrollViewUI registered with the parent
 * proc, and turns raw presses on it into click and horizontal-swipe callbacks. V_Create finds the
 * item template and corner markers and builds the scroll view. V_Create_End records the offset
 * object's resting position plus two positions 1000 units left and right of it, then parks the
 * object off screen. While OnDragEnable(true) is in effect, MainUpdate records press and release
 * positions, and V_OnNguiWndEvent uses them to tell a tap from a swipe. The transition methods
 * slide the offset over 0.5 seconds and fire a one-shot callback at the end.
 */
using System;
using UnityEngine;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Main_Top_ScorllView
/// </summary>
public class MainScrollViewWnd : WndBase
{
    //========
    // Define
    //========
    private ProcMain _parentProc;

    // component
    private GameObject _mainItemObj;
    /// <summary>
    /// The scroll view's draggable camera. Its local y at press and at release shows how far the
    /// list scrolled.
    /// </summary>
    private GameObject _scrollViewCamera;
    private GameObject _scrollObj;
    private GameObject _verticalOffSet;
    public GameObject _bottomRightPoint;
    public GameObject _topLeftPoint;

    private CB_OnClick _cb_OnClick;
    private CB_OnDrag _cb_OnDrag;
    private CB_ScrollViewTransform _cb_TransformIn;
    private CB_ScrollViewTransform _cb_TransformOut;

    /// <summary>
    /// MainUpdate fills these at press and release. They stay zero until OnDragEnable(true)
    /// registers MainUpdate, and are zeroed again when it is disabled.
    /// </summary>
    private float _dragCamera_StartPosY;
    private float _dragCamera_EndPosY;
    private Vector2 _satrtMousePos = Vector2.zero;
    private Vector2 _endMousePos = Vector2.zero;

    /// <summary>
    /// One parameter set shared by both slide directions. The three positions below are filled in
    /// V_Create_End from the offset's layout position.
    /// </summary>
    private TweenParms _tweenOffset;
    private Vector3 _startOffsetPosition = Vector3.zero;
    private Vector3 _endOffsetLeftPosition = Vector3.zero;
    private Vector3 _endOffsetRightPosition = Vector3.zero;
    /// <summary>
    /// The last slide direction, "Left" or "Right". InitTransformSceneIn reads it to choose the
    /// off-screen side.
    /// </summary>
    private string _ChangePageOffsetDirection = "Right";

    private DCatScrollViewUI _scrollViewUI;

    /// <summary>
    /// code-behind method
    /// </summary>
    public delegate void CB_OnClick(GameObject fromGameObject);
    public delegate void CB_OnDrag(float deltaX);
    public delegate void CB_ScrollViewTransform();

    //==========
    // Public
    //==========
    public MainScrollViewWnd(ProcBase proc) :
        base(proc)
    {
        _prefabName = "Main_Top_ScorllView";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;

        _parentProc = _proc as ProcMain;
    }

    protected override void V_Create()
    {
        _mainItemObj = _panelGameObj.transform.FindChild("ScrollPanel/Item").gameObject;
        // The template item is kept hidden itself and handed to the scroll view in
        // CreateScrollViewUI.
        _mainItemObj.SetActive(false);
        _scrollObj = _panelGameObj.transform.Find("ScrollPanel").gameObject;
        _bottomRightPoint = _scrollObj.transform.Find("Background_V/$1_BottomRight").gameObject;
        _topLeftPoint = _scrollObj.transform.Find("Background_V/$2_TopLeft").gameObject;
        // The corner markers are placed from GlobalData before CreateScrollViewUI runs.
        _topLeftPoint.transform.localPosition = GlobalData.instance.TopLeftLocalPos;
        _bottomRightPoint.transform.localPosition = GlobalData.instance.BottomRightLocalPos;

        _tweenOffset = new TweenParms();

        // CreateScrollViewUI assigns _verticalOffSet, which V_Create_End needs, so it must run
        // here in V_Create.
        CreateScrollViewUI();
    }

    protected override void V_Create_End()
    {
        if (_verticalOffSet != null)
        {
            _startOffsetPosition = _verticalOffSet.transform.localPosition;
            // The off-screen targets are the resting position shifted by 1000 units on x; only x
            // changes. For example, a resting x of 20 gives -980 for left and 1020 for right.
            _endOffsetLeftPosition = new Vector3(_verticalOffSet.transform.localPosition.x - 1000.0f, _verticalOffSet.transform.localPosition.y, _verticalOffSet.transform.localPosition.z);
            _endOffsetRightPosition = new Vector3(_verticalOffSet.transform.localPosition.x + 1000.0f, _verticalOffSet.transform.localPosition.y, _verticalOffSet.transform.localPosition.z);
        }

        // With the default direction "Right", this parks the offset at the left position, so the
        // first TransformSceneIn slides it in from the left.
        InitTransformSceneIn();
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // Input is ignored while the proc manager locks input or while education is active, and
        // the event is not consumed.
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        if (PlayerData.instance.educationMgr.NowHasEducation)
        {
            return false;
        }

        // deltaY is how far the list camera scrolled between press and release. deltaX keeps its
        // sign, so the drag callback learns which way the finger moved.
        float deltaY = Mathf.Abs(_dragCamera_EndPosY - _dragCamera_StartPosY);
        float deltaX = _endMousePos.x - _satrtMousePos.x;
        float deltaMouseY = _endMousePos.y - _satrtMousePos.y;
        float absDX = Mathf.Abs(deltaX);
        float absDY = Mathf.Abs(deltaMouseY);
        // slope stays 0 when either axis moved by 0, so a perfectly horizontal move counts as
        // flat. For example, 100 units on x and 30 on y give 0.3.
        float slope = 0f; //deltaMouse.y / deltaMouse.x
        if (absDX > 0 && absDY > 0)
        {
            slope = absDY / absDX;
        }        
        // Events are handled only when the list scrolled less than 200 units, so a vertical scroll
        // is not also read as a tap or a swipe.
        if (deltaY < 200.0f && e.fromGameObj != null)
        {
            // A click counts only if the pointer moved less than 10 units on x between press and
            // release.
            if (e.eventType == NguiEventType.onClick && absDX < 10)
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                if (_cb_OnClick != null)
                {
                    _cb_OnClick(e.fromGameObj);
                }
            }
            else if (e.eventType == NguiEventType.onPress)
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                if (!(bool)e.value)  // 拖曳釋放
                {
                    // A swipe needs more than 10 units of x travel and a slope under 0.5, that is,
                    // at least twice as far across as up or down. For example, deltaX -150 with 40
                    // on y gives a slope of about 0.27 and reports -150.
                    if (slope < 0.5f && absDX > 10 && _cb_OnDrag != null)
                    {
                        _cb_OnDrag(deltaX);
                    }
                }
            }
        }
        return false;
    }
    private void MainUpdate()
    {
        // On devices only the first touch is tracked. In the editor the left mouse button is read
        // instead.
        if (!Application.isEditor)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // These samples are taken before the NGUI event for the same press arrives.
                    // Without them the deltas in V_OnNguiWndEvent would be zero.
                    _dragCamera_StartPosY = _scrollViewCamera.transform.localPosition.y;
                    _satrtMousePos = Input.GetTouch(0).position;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    _dragCamera_EndPosY = _scrollViewCamera.transform.localPosition.y;
                     _endMousePos = Input.GetTouch(0).position;
                }
            }
        }
        else
        {

            if (Input.GetMouseButtonDown(0))
            {
                _dragCamera_StartPosY = _scrollViewCamera.transform.localPosition.y;
                _satrtMousePos = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _dragCamera_EndPosY = _scrollViewCamera.transform.localPosition.y;
                 _endMousePos = Input.mousePosition;
            }

        }
    }

    /// <summary>
    /// 建立ScrollView,需要使用靜態的ScrollView元件
    /// </summary>
    private void CreateScrollViewUI()
    {
        GameObject scrollViewPanel = _panelGameObj.transform.Find("ScrollPanel/Background_V").gameObject;
        // The new scroll view is registered with the parent proc under the key "MainScrollViewUI".
        _scrollViewUI = new DCatScrollViewUI(_parentProc, scrollViewPanel, "MainViewUI_V", _mainItemObj, string.Empty, 0, 100, _panelGameObj);
        _parentProc.AddWnd("MainScrollViewUI", _scrollViewUI);
        _scrollViewCamera = _scrollViewUI.GetUIDraggableCamera().gameObject;
        UIRoot uiRoot = _scrollViewUI.GetPanelGameObj().GetComponent<UIRoot>();
        // The nested UIRoot gets the same manual height as GameProcMgr uses, so it scales with the
        // same reference height as the rest of the UI.
        uiRoot.manualHeight = GameProcMgr.ManualHeight;

        _verticalOffSet = _scrollViewUI.GetPanelGameObj();
        // _verticalOffSet is the object the slide transitions move: the offset child under the
        // anchor of the scroll view's panel.
        _verticalOffSet = _verticalOffSet.transform.Find("$1_Anchor/$1_Offset").gameObject;
        UjAddon_ForwardEvents addon = _verticalOffSet.GetComponent<UjAddon_ForwardEvents>();
        // A panel already assigned on the addon is kept; only an empty slot is filled with this
        // window's panel.
        if (addon.panelGameobj == null)
        {
            addon.panelGameobj = _panelGameObj;
        }

        // Resets the drag camera, then hides the scroll view until it is shown again.
        MoveToTop();
        _scrollViewUI.visible = false;
    }

    //========================
    // Transform Animation
    //========================>
    /// <summary>
    /// OnInit呼叫,將UI Offset位置定在入場前
    /// </summary>
    public void InitTransformSceneIn()
    {
        Vector3 initPosition = Vector3.zero;
        // Nothing happens before V_Create has set the offset object and tween parameters. An empty
        // direction also leaves the offset where it is.
        if (_ChangePageOffsetDirection != string.Empty && _verticalOffSet != null && _tweenOffset != null)
        {
            // Entering toward the left starts from the right position, and the reverse for
            // "Right". Any other string is logged and treated like "Right".
            if (_ChangePageOffsetDirection == "Left")
            {
                initPosition = _endOffsetRightPosition;
            }
            else if (_ChangePageOffsetDirection == "Right")
            {
                initPosition = _endOffsetLeftPosition;
            }
            else
            {
                Debug.LogError("MainScrollView Animation Error");
                initPosition = _endOffsetLeftPosition;
            }
            _verticalOffSet.transform.localPosition = initPosition;
        }
    }
    /// <summary>
    /// OnInit呼叫,將UI Offset位置定在入場後
    /// </summary>
    public void InitTransformSceneOut()
    {
        if (_ChangePageOffsetDirection != string.Empty && _verticalOffSet != null && _tweenOffset != null)
        {
            _verticalOffSet.transform.localPosition = _startOffsetPosition;
        }
    }
    /// <summary>
    /// 產生入場動畫效果,使用方向和callback function定義回合動作
    /// </summary>
    /// <param name="direction">動態方向,只有兩種方向Left Right</param>
    public void TransformSceneIn(string direction = "Right", CB_ScrollViewTransform cbFunc = null)
    {
        // This replaces any pending in-callback. It runs once, when the slide finishes.
        _cb_TransformIn = cbFunc;
        _ChangePageOffsetDirection = direction;
        Vector3 initPosition = Vector3.zero;
        if (_ChangePageOffsetDirection != string.Empty && _verticalOffSet != null && _tweenOffset != null)
        {
            if (_ChangePageOffsetDirection == "Left")
            {
                initPosition = _endOffsetRightPosition;
            }
            else if (_ChangePageOffsetDirection == "Right")
            {
                initPosition = _endOffsetLeftPosition;
            }
            // A direction that is neither "Left" nor "Right" leaves initPosition at Vector3.zero,
            // so the slide starts from the local origin.
            _verticalOffSet.transform.localPosition = initPosition;
            // The shared parameter set gets the resting position as its target and
            // FinishTransformSceneIn as its finish handler before each tween.
            _tweenOffset.Prop("localPosition", _startOffsetPosition).OnComplete(FinishTransformSceneIn);
            HOTween.To(_verticalOffSet.transform, 0.5f, _tweenOffset);
        }
        else
        {
            Debug.LogError("MainScrollView -> TransformSceneIn Error");
        }
    }
    /// <summary>
    /// 產生退場動畫效果,使用方向和callback function定義回合動作
    /// </summary>
    /// <param name="direction">動態方向,只有兩種方向Left Right</param>
    public void TransformSceneOut(string direction = "Right", CB_ScrollViewTransform cbFunc = null)
    {
        _scrollViewUI.GetUIDraggableCamera().Press(true);
        _cb_TransformOut = cbFunc;
        _ChangePageOffsetDirection = direction;
        Vector3 endPosition = Vector3.zero;
        if (_ChangePageOffsetDirection != string.Empty && _verticalOffSet != null && _tweenOffset != null)
        {
            // Leaving toward "Right" ends at the right position, and "Left" ends at the left one.
            // Any other value ends at Vector3.zero.
            if (_ChangePageOffsetDirection == "Right")
            {
                endPosition = _endOffsetRightPosition;
            }
            else if (_ChangePageOffsetDirection == "Left")
            {
                endPosition = _endOffsetLeftPosition;
            }
            // The offset snaps to its resting position first, so the slide always covers the full
            // 1000 units.
            _verticalOffSet.transform.localPosition = _startOffsetPosition;
            _tweenOffset.Prop("localPosition", endPosition).OnComplete(FinishTransformSceneOut);
            HOTween.To(_verticalOffSet.transform, 0.5f, _tweenOffset);
        }
        else
        {
            Debug.LogError("MainScrollView -> TransformSceneOut Error");
        }
    }
    private void FinishTransformSceneIn()
    {
        if (_cb_TransformIn != null)
        {
            // The field is cleared before the callback runs, so a callback that starts another
            // transition can store a new callback without it being wiped.
            CB_ScrollViewTransform temp = _cb_TransformIn;
            _cb_TransformIn = null;
            temp();
        }
    }
    /// <summary>
    /// 將temp方法傳送給動畫引擎,並執行下一場景
    /// </summary>
    private void FinishTransformSceneOut()
    {
        if (_cb_TransformOut != null)
        {
            // Same one-shot pattern as FinishTransformSceneIn, for the out-callback.
            CB_ScrollViewTransform temp = _cb_TransformOut;
            _cb_TransformOut = null;
            temp();
        }
    }
    //========================<

    // @interface : 初始化所有物件,每次OnInit時呼叫
    public void InitScrollView()
    {
        // Both handlers are cleared, so a page that registers none does not inherit the previous
        // page's handlers.
        _cb_OnClick = null;
        _cb_OnDrag = null;
        _scrollViewUI.removeAll();
    }
    // @interface : 將畫面拉至頂端
    public void MoveToTop()
    {
        // The scroll view moves its draggable camera back to the start, then the camera is
        // pressed.
        _scrollViewUI.Init_DragCameraPos(_scrollViewCamera);
        UIDraggableCamera tempUiCamera = _scrollViewUI.GetUIDraggableCamera();
        tempUiCamera.Press(true);
    }

    /// <summary>
    /// 由此獲取ScrollViewUI並進行ScrollView,同時可設定ScrollView內容總數目
    /// </summary>
    /// <param name="maxItemAmount"></param>
    public DCatScrollViewUI GetScrollViewUI(int maxItemAmount)
    {
        if (_scrollViewUI != null)
        {
            // The item count is set before returning. A null scroll view is returned as it is.
            _scrollViewUI.MaxItemAmount = maxItemAmount;
        }
        return _scrollViewUI;
    }

    
    // @interface : 點擊ScrollView,將觸發runtime callback function
    public void OnClickEvent(CB_OnClick _cb_OnClick)
    {
        // A null argument is ignored, so this cannot clear a handler; InitScrollView does that.
        if (_cb_OnClick != null)
        {
            this._cb_OnClick = _cb_OnClick;
        }
    }
    // @interface : 拖曳ScrollView,將觸發OnDrag runtime callback function
    public void OnDragEvent(CB_OnDrag _cb_OnDrag)
    {
        if (_cb_OnDrag != null)
        {
            // Same rule as OnClickEvent: a null handler leaves the current one in place.
            this._cb_OnDrag = _cb_OnDrag;
        }
    }

    /// <summary>
    /// Interface for UI OnDrag callback
    /// from CatStyleListProc
    /// </summary>
    /// <param name="state"></param>
    // @interface : 將開啟/關閉 OnDrag runtime callback function
   public void OnDragEnable(bool state)
    {
        if (state)
        {
            // MainUpdate is registered with Main under the key "MainScrollViewWnd". The contains
            // check stops it from being registered twice.
            if (!Main.Instance.FuContain("MainScrollViewWnd"))
            {
                Main.Instance.FuRegCb("MainScrollViewWnd", MainUpdate);
            }
        }
        else
        {
            if (Main.Instance.FuContain("MainScrollViewWnd"))
            {
                // The samples are zeroed on disable so stale press and release positions cannot
                // decide the next event.
                _satrtMousePos = Vector2.zero;
                _endMousePos = Vector2.zero;
                _dragCamera_StartPosY = 0f;
                _dragCamera_EndPosY = 0f;
                Main.Instance.FuUnRegCb("MainScrollViewWnd");
            }
        }
    }

    /// <summary>
    /// 如果ScrollView類的itemheight不由itemwnd產生需要手動設定, 以全域方式設定itemwnd高度
    /// </summary>
    public void SetScrolLViewDragAmount(float itemHeight)
    {
        if (itemHeight > 0)
        {
            // Items that fit after the first = (ScrollViewHeight - (first background height +
            // padding)) / (padding + itemHeight). For example, 1000, 200, 10 and 90 give 790 / 100
            // = 7.9, which Convert.ToInt32 rounds to 8. The child A_Item0/Background must exist
            // under the offset.
            float paddingHeight = ((_verticalOffSet.transform).GetComponent<UITable>()).padding.y;
            float currentDragAmount = (GlobalData.instance.ScrollViewHeight - (((_verticalOffSet.transform.FindChild("A_Item0/Background")).GetComponent<UISprite>()).height + paddingHeight)) / (paddingHeight + itemHeight);
            _scrollViewUI.dragableItemAmount = Convert.ToInt32(currentDragAmount);
        }
        else
        {
            Debug.LogError("MainScrollView SetScrolLViewDragAmount Error");
        }
    }
}
