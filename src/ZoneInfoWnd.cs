/*
 * Runs a zone info window that shows one of two views. The adventure view shows a zone or sub-zone
 * name and description. The activity view shows time, content, up to three rewards and go-to
 * buttons. The view is picked by a type and an ID held on the owning ProcZoneInfo. V_Create looks
 * up every child reference, and SetZoneInfo and the transitions dereference those references, so
 * it must run first. SetZoneInfo resizes the board, fills the chosen view and sets the main title
 * bar. transformSceneIn and transformSceneOut slide the board 1000 units on x with HOTween while
 * the title bar animates, and the title bar's finish hands off to a one-shot stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using EldaTor;
using Holoville.HOTween;

public class ZoneInfoWnd : WndBase
{
    public delegate void FuncPtr();
    #region data members
    private ProcZoneInfo _parentProc = null;
    /// <summary>
    /// A single slot: a new transition call overwrites a callback that has not fired yet.
    /// </summary>
    private FuncPtr _callBackFunc;
    private GameObject _activityZone = null;
    private GameObject _adventureZone = null;
    private GameObject _infoBoard = null;
    private GameObject _goToBtnTop = null;
    private GameObject _goToBtnBottom = null;
    private GameObject _contentPanel = null;
    private GameObject _contentInfo = null;
    private GameObject _rewardInfo = null;
    private GameObject _timeInfo = null;
    private GameObject _zoneName = null;
    private GameObject _zoneDescription = null;
    private GameObject _closeBtnBottom = null;
    private GameObject _reward1 = null;
    private GameObject _reward2 = null;
    private GameObject _reward3 = null;
    private GameObject _clippingController = null;
    private UISprite _background = null;
    private UISprite _frame = null;
    private UILabel _timeDescription = null;
    private UILabel _contentDescription = null;
    private Vector3 _goToBtnBottomPosition = Vector3.zero;
    /// <summary>
    /// The bottom go-to button's sprite height, used as extra gap when placing that button under
    /// the content text.
    /// </summary>
    private float bottomHeight;
    
    private Vector3 _startTitlePosition = Vector3.zero;
    private Vector3 _endTitlePosition = Vector3.zero;
    private Vector3 _startBoardPosition = Vector3.zero;
    private Vector3 _endBoardPosition = Vector3.zero;

    private UILabel _zoneNameLabel = null;
    private UILabel _zoneDescriptionLabel = null;
    private UILabel _smalltitleLabel1 = null;
    private UILabel _smalltitleLabel2 = null;
    private TweenParms tweenTitle;
    private TweenParms tweenOffset;
    #endregion // data members

    #region base override
    public ZoneInfoWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "ZoneInfo_Top";
        _anchor = UIAnchor.Side.Top;
        // The cast uses 'as', so a proc of another type leaves this null, and WndType, ZoneID and
        // the close handler all read through it.
        _parentProc = _proc as ProcZoneInfo;
    }

    /// <summary>
    /// Reads and writes go straight to the proc, so the window keeps no copy of the type or the ID.
    /// </summary>
    private DefConst.ZoneInfoType WndType
    {
        get { return _parentProc.wndType; }
        set { _parentProc.wndType = value; }
    }

    private int ZoneID
    {
        get { return _parentProc.zoneID; }
        set { _parentProc.zoneID = value; }
    }

    protected override void V_Create()
    {
        // Every path must match the prefab hierarchy; a missing child makes FindChild return null
        // and the following .gameObject throws.
        _infoBoard = _panelGameObj.transform.FindChild("InfoBoard").gameObject;
        _contentPanel = _infoBoard.transform.FindChild("ContentPanel").gameObject;

        _background = _infoBoard.transform.FindChild("Bg/Background").gameObject.GetComponent<UISprite>();
        _frame = _infoBoard.transform.FindChild("Frame").gameObject.GetComponent<UISprite>();

        _clippingController = _contentPanel.transform.FindChild("ClippingController").gameObject;
        _activityZone = _contentPanel.transform.FindChild("ActivityZone").gameObject;
        _adventureZone = _contentPanel.transform.FindChild("AdventureZone").gameObject;

        _contentInfo = _activityZone.transform.FindChild("ContentInfo").gameObject;
        _rewardInfo = _activityZone.transform.FindChild("RewardInfo").gameObject;
        _timeInfo = _activityZone.transform.FindChild("TimeInfo").gameObject;
        _goToBtnTop = _activityZone.transform.FindChild("GoTo_Btn_Top").gameObject;
        _goToBtnBottom = _activityZone.transform.FindChild("GoTo_Btn_Bottom").gameObject;
        _reward1 = _rewardInfo.transform.FindChild("Reward1").gameObject;
        _reward2 = _rewardInfo.transform.FindChild("Reward2").gameObject;
        _reward3 = _rewardInfo.transform.FindChild("Reward3").gameObject;

        // Captured once, so each SetZoneInfo places the button from the prefab's x and z rather
        // than from its last moved position.
        _goToBtnBottomPosition = _goToBtnBottom.transform.localPosition;
        bottomHeight = _goToBtnBottom.GetComponentInChildren<UISprite>().height;

        _timeDescription = _timeInfo.transform.FindChild("TimeDescriptionLabel").GetComponent<UILabel>();
        _contentDescription = _contentInfo.transform.FindChild("ContentDescriptionLabel").GetComponent<UILabel>();

        _timeInfo.transform.FindChild("Label").GetComponent<UILabel>().text=DefConst.DefString.ActiveTime;
        _rewardInfo.transform.FindChild("Label").GetComponent<UILabel>().text=DefConst.DefString.ActiveReward;
        _contentInfo.transform.FindChild("Label").GetComponent<UILabel>().text=DefConst.DefString.ActiveContent;
        _goToBtnTop.transform.FindChild("Text").GetComponent<UILabel>().text=DefConst.DefString.GoToActive;
        _goToBtnBottom.transform.FindChild("Text").GetComponent<UILabel>().text=DefConst.DefString.GoToActive;
        
        _zoneName = _adventureZone.transform.FindChild("ZoneName").gameObject;
        _zoneDescription = _adventureZone.transform.FindChild("ZoneDescription").gameObject;
        _closeBtnBottom = _adventureZone.transform.FindChild("Close_Btn").gameObject;

        _smalltitleLabel1 = _zoneName.transform.FindChild("Label").GetComponent<UILabel>();
        _smalltitleLabel2 = _zoneDescription.transform.FindChild("Label").GetComponent<UILabel>();
        
        _closeBtnBottom.transform.FindChild("Text").GetComponent<UILabel>().text=DefConst.DefString.Close;
        
        _zoneNameLabel = _zoneName.transform.FindChild("ZoneNameLabel").GetComponent<UILabel>();
        _zoneDescriptionLabel = _zoneDescription.transform.FindChild("ZoneDescriptionLabel").GetComponent<UILabel>();

        // Both views stay hidden until SetZoneInfo switches one on.
        _activityZone.SetActive(false);
        _adventureZone.SetActive(false);

        SetZoneInfoSize();

        if (_infoBoard != null)
        {
            // Taken after SetZoneInfoSize has set the board's y, so the start point includes that
            // offset; the end point is the same spot moved 1000 units along x.
            _startBoardPosition = _infoBoard.transform.localPosition;
            _endBoardPosition = new Vector3(_infoBoard.transform.localPosition.x + 1000, _infoBoard.transform.localPosition.y, _infoBoard.transform.localPosition.z);
        }

        tweenTitle = new TweenParms();
        // tweenOffset is created once and both transitions reuse it, each setting its
        // localPosition target before starting a tween.
        tweenOffset = new TweenParms();
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {

        // Returns true only while procMgr reports input locked, and false otherwise; no event is
        // handled here.
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return true;
        }
        return false;
    }

    #endregion // base override

    #region public
    /// <summary>
    /// Sizes the board to 600 wide and 586 shown high by scaling the background's parent. For
    /// example, a sprite 293 high gives newScaleY 2: the background stays 293 high and displays as
    /// 586, the frame becomes 630 by 616, and the clip widget and clip range become 536. With a
    /// ScrollViewHeight of 800, boardHeight is 780, so the board's y becomes (586 - 780) / 2 = -97.
    /// </summary>
    private void SetZoneInfoSize()
    {
        var boardHeight = GlobalData.instance.ScrollViewHeight - 20;//設置board可視區域高度
        int[] boardSize = { 600, 586 };
        string nSpriteName = "popupBg_tiled";
        // Height is kept at the sprite's own height and the parent is stretched instead, so the
        // tiled sprite is scaled rather than re-tiled.
        var newScaleY = boardSize[1] / ((float)_background.atlas.GetSprite(nSpriteName).height);
        //scale background
        _background.width = boardSize[0];
        _background.height = _background.atlas.GetSprite(nSpriteName).height;
        _background.gameObject.transform.parent.localScale = new Vector3(1, newScaleY, 1);

        // The frame is 30 larger than the displayed background in each dimension.
        _frame.width = _background.width +30;
        _frame.height = (int)(_background.height *newScaleY +30);
        //為了讓裡面的 logo 之類的塞到 panel 外不會被顯示出來，所以需要一個 widget 
        _clippingController.GetComponent<UIWidget>().height = (int)(_background.height * newScaleY - 50);
        //scale content panel
        var cpBoxCollider = _contentPanel.GetComponent<BoxCollider>();
        // The two-argument Vector3 constructor sets z to 0, so the collider's depth becomes 0.
        cpBoxCollider.size = new Vector3(cpBoxCollider.size.x, boardHeight);
        var cpUIPanel = _contentPanel.GetComponent<UIPanel>();
        // The clip centre y is set to 0 and the height matches the clipping widget, 50 less than
        // the displayed background.
        cpUIPanel.clipRange = new Vector4(cpUIPanel.clipRange.x, 0, cpUIPanel.clipRange.z, (_background.height * newScaleY - 50));
        
        float offset = (_background.height * newScaleY - boardHeight) / 2;//讓board適應可視區域
        // set board position
        _infoBoard.transform.localPosition = new Vector3(_infoBoard.transform.localPosition.x, offset, _infoBoard.transform.localPosition.z);
    }

    /// <summary>
    /// Maps rewardTip1 to 3 onto Reward1 to 3 in order. A tip with a comma, such as "1001,5", is
    /// parsed as integers, and its first two values go to ItemManager.CreateItem as uints to draw
    /// the slot's icon. A tip with no comma, such as "0", hides its slot. Every part is parsed, so
    /// any non-numeric part makes int.Parse throw.
    /// </summary>
    private void SetZoneRewardIcon(EventInfoRow activityInfoData)
    {
        List<string> rewards = new List<string>();
        List<GameObject> rewardsIcons = new List<GameObject>();
        rewards.Add(activityInfoData.rewardTip1);
        rewards.Add(activityInfoData.rewardTip2);
        rewards.Add(activityInfoData.rewardTip3);
        rewardsIcons.Add(_reward1);
        rewardsIcons.Add(_reward2);
        rewardsIcons.Add(_reward3);
        for(int i = 0; i < rewards.Count; i++)
        {
            string[] reward = rewards[i].Split(new char[] { ',' });
            if (reward.Length > 1)
            {
                int[] intReward = System.Array.ConvertAll(reward, int.Parse);
                Item item = ItemManager.CreateItem((uint)intReward[0], (uint)intReward[1]);
                rewardsIcons[i].SetActive(true);
                UISprite icon = rewardsIcons[i].transform.FindChild("Icon").GetComponent<UISprite>();
                item.GetSprite(icon);
            }
            else
            {
                rewardsIcons[i].SetActive(false);
            }
        }
    }

    public void SetZoneInfo() {

        // Resets the content panel's drag amount to 0,0 before refilling it, so a reused window
        // does not keep the previous scroll offset.
        _contentPanel.GetComponent<UIDraggablePanel>().SetDragAmount(0, 0, false);
        SetZoneInfoSize();
        // A type outside these three cases leaves both views as they were and sets no title.
        switch(WndType)
        {
            // Each case switches its own view on and the other view off, so a reused window shows
            // only the view for the current type.
            case DefConst.ZoneInfoType.ZONE_INFO_TYPE_ADVENTRUE:
                _activityZone.SetActive(false);
                _adventureZone.SetActive(true);
                StrZoneRow zoneStrData = DesignTableMgr.Instance.GetZoneStrData((uint)ZoneID);
                _smalltitleLabel1.text = DefConst.DefString.ZoneName;
                _smalltitleLabel2.text = DefConst.DefString.ZoneDescription;
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(zoneStrData.name, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnClickBackOrClose);
                _zoneNameLabel.text = zoneStrData.name;
                _zoneDescriptionLabel.text = zoneStrData.describe;
                break;
            case DefConst.ZoneInfoType.SUBZONE_INFO_TYPE_ADVENTRUE:
                _activityZone.SetActive(false);
                _adventureZone.SetActive(true);
                StrSubZoneRow subZoneStrData = DesignTableMgr.Instance.GetSubZoneStrData((uint)ZoneID);
                _smalltitleLabel1.text = DefConst.DefString.SceneName;
                _smalltitleLabel2.text = DefConst.DefString.SceneDescription;
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(subZoneStrData.name, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnClickBackOrClose);
                _zoneNameLabel.text = subZoneStrData.name;
                _zoneDescriptionLabel.text = subZoneStrData.describe;
                break;
            case DefConst.ZoneInfoType.ZONE_INFO_TYPE_ACTIVITY:
                _adventureZone.SetActive(false);
                _activityZone.SetActive(true);
                // The event row is found by ZoneID, and its eventInfoId keys both the info row,
                // which holds the rewards, and the string row, which holds the title and texts.
                EventRow eventData = Main.Instance.activityDataMgr.GetActivityMainData(ZoneID);
                EventInfoRow eventInfoData = Main.Instance.activityDataMgr.GetActivityInfoData(eventData.eventInfoId);
                StrEventInfoRow strEventInfoData = DesignTableMgr.Instance.GetEventInfoStrData((uint)eventData.eventInfoId);
                
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(strEventInfoData.title, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnClickBackOrClose);

                _timeDescription.text = strEventInfoData.timeDescription;
                _contentDescription.text = strEventInfoData.contentDescription;
                
                SetZoneRewardIcon(eventInfoData);

                // The bounds are measured after the new description text is set, so they reflect
                // this event's text.
                Bounds contentBound = _contentDescription.CalculateBounds();

                // Places the bottom button below the description by the text height plus the
                // button's sprite height. For example, a label y of -100, a text height of 240 and
                // a bottomHeight of 60 give y = -400.
                float y = _contentDescription.transform.localPosition.y - contentBound.size.y - bottomHeight;
                _goToBtnBottom.transform.localPosition = new Vector3(_goToBtnBottomPosition.x, y, _goToBtnBottomPosition.z);

                // Both go-to buttons are shown only when the player has an active zone for this
                // ID.
                if (PlayerData.instance.activityZoneMgr.GetActiveZoneByMainID(ZoneID) != null)
                {
                    _goToBtnTop.SetActive(true);
                    _goToBtnBottom.SetActive(true);
                }
                else
                {
                    _goToBtnTop.SetActive(false);
                    _goToBtnBottom.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// The callback is run by the title bar's finish handler, not by the board tween. The board is
    /// snapped to its start point and then moved to the end point over 0.5 seconds.
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformOut(finishTransformSceneOut);
        if ((_infoBoard != null) && (tweenOffset != null))
        {
            _infoBoard.transform.localPosition = _startBoardPosition;
            tweenOffset.Prop("localPosition", _endBoardPosition);
            HOTween.To(_infoBoard.transform, 0.5f, tweenOffset);
        }
        else { Debug.LogError("ProcConfig TransformSceneOut Error"); }
    }

    /// <summary>
    /// The mirror of transformSceneOut: the board is snapped to the end point and tweened back to
    /// the start point over 0.5 seconds.
    /// </summary>
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformIn(finishTransformSceneIn);
        if ((_infoBoard != null) && (tweenOffset != null))
        {
            _infoBoard.transform.localPosition = _endBoardPosition;
            tweenOffset.Prop("localPosition", _startBoardPosition);
            HOTween.To(_infoBoard.transform, 0.5f, tweenOffset);
        }
        else { Debug.LogError("ProcConfig TransformSceneIn Error"); }
    }

    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            // The field is cleared before the call, so each stored callback runs at most once. A
            // callback that starts another transition can also store a new callback without it
            // being wiped afterwards.
            var tempFunc = _callBackFunc;
            _callBackFunc = null;
            tempFunc();
        }
    }

    private void finishTransformSceneOut()
    {
        if (_callBackFunc != null)
        {
            // Same one-shot handoff as finishTransformSceneIn.
            var tempFunc = _callBackFunc;
            _callBackFunc = null;
            tempFunc();
        }
    }


    #endregion //public
}
