/*
 * Draws the helper card slot at the top of the team deploy screen and turns its input into two
 * actions. A short click on the slot asks the parent proc to open helper selection. A press held
 * for 0.5 seconds fires LongPressOpenCardInfo, which opens card info for the parent's helperPC.
 * OnOpenCardInfo links the two: the long press sets it, and the next click only clears it.
 * setHelperData fills the sprites and level label found by V_Create, or shows a placeholder when
 * there is no helper.
 */
using UnityEngine;
using EldaTor;
using System.Collections;
using System.Collections.Generic;

internal class HelperWnd : WndBase
{
    #region Member Variable

    /// <summary>
    /// Set by LongPressOpenCardInfo; cleared by the next click, or at once when no helper exists.
    /// </summary>
    public  bool                    OnOpenCardInfo;

    private ProcTeamDeploy          _parentProc;

    private  GameObject             _btnHelpFriend;
    private  UISprite               sprite_HelpCard;

    private  UISprite               sprite_RareNum;
    private  UISprite               sprite_Star;
    private  UILabel                label_CardLV;

    private  UILabel                helpFriendsTitle;

    UISprite                        sprite_IconBg;

    private  UIAtlas                teamDeployAtlas
    {
        // Reads and writes the atlas kept on the parent proc; this window stores no copy.
        get { return _parentProc.teamDeployAtlas; }
        set { _parentProc.teamDeployAtlas = value; }
    }



    #endregion

    #region Main Methods

    // 構造&析構
    public HelperWnd(ProcBase proc) : base(proc) 
    {
        _prefabName = "TeamDeploy_Top_HelpFriend";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcTeamDeploy;
    }

    /** 成員變數初始化狀態(繼承基類) */
    protected override void V_Create()
    {
        _btnHelpFriend = _panelGameObj.transform.Find("Botton_HelpFriendIcon").gameObject;
        sprite_HelpCard = _btnHelpFriend.transform.Find("Sprite_Icon").GetComponent<UISprite>();
        // Rarity, star, level and background live under the panel root, not under the button, so
        // they are looked up from _panelGameObj.
        sprite_RareNum = _panelGameObj.transform.Find("Sprite_RareNum").GetComponent<UISprite>();
        sprite_Star = _panelGameObj.transform.Find("Sprite_Star").GetComponent<UISprite>();
        label_CardLV = _panelGameObj.transform.Find("Label_Lv/Text").GetComponent<UILabel>();
        sprite_IconBg = _panelGameObj.transform.Find("Sprite_IconBg").GetComponent<UISprite>();

        helpFriendsTitle = _panelGameObj.transform.Find("Label_Title/Text").GetComponent<UILabel>();
        helpFriendsTitle.text = DefConst.DefString.HelpFriends;
    }

    protected override void V_Destroy() {}

    /** 命令事件(繼承基類)
     *  @param [in] msg : 事件對象 
     */
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        // ---------------------------------
        // OnClick事件
        if (e.eventType == NguiEventType.onClick)
        {
            // The first click after a long press only resets the flag, so lifting the finger that
            // opened card info does not also open helper selection.
            if (OnOpenCardInfo)
            {
                OnOpenCardInfo = false;
            }
            else
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

                if (_btnHelpFriend != null && e.fromGameObj.Equals(_btnHelpFriend))
                {
                    _parentProc.OpenCardList_SelectHelper();
                }
            }
        }

        // ---------------------------------
        // onDrag事件
        if (e.eventType == NguiEventType.onDrag)
        {
            // IK，拖拽事件時，解除長壓判斷
            if (Main.Instance.IkContain("OpenCardInfo"))
            {
                // A drag cancels the pending timer, so dragging across the slot never opens card
                // info.
                Main.Instance.IkUnRegInvoke("OpenCardInfo");
            }
        }

        // ---------------------------------
        // OnPress事件
        if (e.eventType == NguiEventType.onPress)
        {
            // For onPress, e.value holds whether the pointer went down. A release before 0.5
            // seconds unregisters the timer, so only a full hold reaches the callback.
            if (e.value.Equals(true))
            {
                // IK，判斷長壓事件，長壓時間0.5秒
                Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("OpenCardInfo", 0.5f, LongPressOpenCardInfo));
            }
            else
            {
                if (Main.Instance.IkContain("OpenCardInfo"))
                {
                    Main.Instance.IkUnRegInvoke("OpenCardInfo");
                }
            }
        }

        // ---------------------------------
        return true;
    }
    
    // 記算開啟Card Info
    private void LongPressOpenCardInfo(object args)
    {
        // The flag is set before any check so that the click following this press is swallowed.
        // The key is removed so the callback runs once per press.
        OnOpenCardInfo = true;
        Main.Instance.IkUnRegInvoke("OpenCardInfo");

        if (_parentProc.helperPC == null)
        {
            // With no helper nothing opens, so the flag is cleared to let the next click act
            // normally.
            OnOpenCardInfo = false;
            return;
        }
        

        List<PC> pcs = new List<PC>();

        // 設定參數，打開CardInfo
        pcs.Add(_parentProc.helperPC);
        ArrayList paramAl;
        // The card to show and the list given are both the helper alone.
        paramAl = new ArrayList()
        {
            DefConst.CardInfoParamType.CHECKLIST,
            pcs[0],
            pcs,
            DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE,
            DefConst.CardInfoOpenWndType.CARDINFO,
        };
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CardInfo_IconLongPress, paramAl);
    }


    public void setHelperData(PC helpPC)
    {
        if(helpPC != null)
        {
            // Sprite_Icon
            string Spritename = helpPC.smallIconID;
            Main.SetIconUISprite(Spritename, sprite_HelpCard);

            // Label_Lv
            label_CardLV.text = DefConst.DefString.LV + helpPC.level.ToString();
            // Sprite_RareNum
            sprite_RareNum.enabled = true;
            // Rarity picks the sprite by name, e.g. nowRare 4 gives small_red_num4. The level
            // label is the LV text followed by the number.
            sprite_RareNum.spriteName = "small_red_num" + helpPC.nowRare.ToString();

            sprite_Star.enabled = true;
            sprite_IconBg.enabled = true;
        }
        else
        {
            // The placeholder sprite comes from the team deploy atlas, so the atlas is set back
            // before the name. The rarity, star and background sprites are hidden.
            sprite_HelpCard.atlas = teamDeployAtlas;
            sprite_HelpCard.spriteName = "friend_support";
            label_CardLV.text = string.Empty;
            sprite_RareNum.enabled = false;
            sprite_Star.enabled = false;
            sprite_IconBg.enabled = false;
        }

    }
    #endregion
}
