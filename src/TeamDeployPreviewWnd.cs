/*
 * Shows large card art for the six team slots at the bottom of the team deploy screen. V_Create
 * moves the TeamPanel to a height derived from the screen layout, then builds a BigIconTeam over
 * its six tag children. updatePreviewUI needs V_Create to have run, and it redraws one slot at a
 * time. The slot's content is chosen by the sign of the card UID: positive is an owned card,
 * negative is the given friend PC, zero is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

// -----------------------------------------------------------
// file : PreviewWnd.cs
// desc : 角色装备大图
// -----------------------------------------------------------
internal class TeamDeployPreviewWnd : WndBase
{
	#region Constant Number
	
	#endregion
	
	#region Member Variable

    private GameObject              _teamPanel;

    private BigIconTeam             _bigIconTeam;

    #endregion

	#region Main Methods

	/** 构造&析构 */
    public TeamDeployPreviewWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "TeamDeploy_Bottom_BigCard";
        _anchor = UIAnchor.Side.Bottom;
        _bUIRoot = false;
        _pixelPerfect = false;
    }

	/** 成员变数初始化状态(继承基类) */
    protected override void V_Create()
    {
        _teamPanel  = _panelGameObj.transform.Find("TeamPanel").gameObject;

        // 底板Panel座标
        float manualHeight = GameProcMgr.ManualHeight;
        // Free height is the manual height less the title, bottom and top backgrounds, e.g. 960 -
        // (80 + 100 + 120) = 660.
        float nowHeight = manualHeight - (GlobalData.instance.TitleBackgroundScaleY + GlobalData.instance.BottomBackgroundScaleY + GlobalData.instance.TopBackgroundScaleY);

        // The panel sits three quarters of the way up the free area above the bottom background:
        // 100 + 330 + 165 = 595 with the numbers above.
        float previewPanelPosY = GlobalData.instance.BottomBackgroundScaleY + (nowHeight * 0.5f) + (nowHeight * 0.25f);

        _teamPanel.transform.localPosition = new Vector3(_teamPanel.transform.localPosition.x,
                                                        previewPanelPosY,
                                                        _teamPanel.transform.localPosition.z);

        _bigIconTeam  = new BigIconTeam(_teamPanel);
    }

    /// <summary>
    /// Previewの詳細情報更新
    /// </summary>
    public  void    updatePreviewUI( PC friendPC, int cardUID, int iconPos)
    {
        _bigIconTeam.setTeamMemberInfo(friendPC, cardUID, iconPos);
    }
    #endregion

    /// <summary>
    /// 子クラス　大アイコングループ
    /// </summary>
    public class BigIconTeam
    {
        public GameObject gameObj;

        public UISprite[] _sprite_BigIcon;
        public UISprite[] _sprite_Shadow;

        public BigIconTeam(GameObject _gameObj)
        {
            gameObj = _gameObj;

            _sprite_BigIcon  = new UISprite[6];
            _sprite_Shadow   = new UISprite[6];

            // Child names are 1-based, tag_1 to tag_6, while the arrays are 0-based, so tag_1
            // fills index 0.
            for (int i = 1; i < 7; i++)
            {
                _sprite_BigIcon[i-1] = gameObj.transform.Find("tag_" + i.ToString() + "/Card").GetComponent<UISprite>();
                _sprite_Shadow[i-1]  = gameObj.transform.Find("tag_" + i.ToString() + "/shadow").GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// UIオブジェクトに情報割り当て
        /// </summary>
        public void setTeamMemberInfo(PC friendPC, int cardUID, int iconPos)
        {
            // iconPos must be 0 to 5; any other value throws on this index.
            UISprite sprite = _sprite_BigIcon[iconPos];

            // エラー管理
            if (sprite == null)
            {
                string errorMsg = string.Format("sprite_bigIcon is null.(iconPos:{0})", iconPos);
                // The null sprite is only logged; the method goes on to the branches below.
                Debug.LogError(errorMsg);
            }

            if (cardUID > 0)
            {
                // 角色UIDから ID ステータス取得
                PC pc = PlayerData.instance.pcMgr.GetPC(Convert.ToUInt32(cardUID));

                // エラー管理
                if (pc == null)
                {
                    string errorMsg = string.Format("CardPC is null.(cardUID:{0})", cardUID);

                    // The log lists every owned card UID in rarity order with a trailing comma,
                    // e.g. PlayerCardUID: 12,7, so the missing UID can be compared against them.
                    string pcStr = "PlayerCardUID: ";
                    List<PC> playerCard = PlayerData.instance.pcMgr.getCardListByOrder(PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
                    foreach (PC _pc in playerCard)
                    {
                        pcStr += _pc.UID + ",";
                    }

                    Debug.LogError(errorMsg + " , " + pcStr);

                    // An unknown UID leaves the slot blank with no shadow, like an empty one.
                    sprite.atlas = null;
                    sprite.spriteName = string.Empty;
                    _sprite_Shadow[iconPos].enabled = false;
                    return;
                }

                AssignUISpriteAtlas(pc.bigIconID, "Card", sprite, true);

                _sprite_Shadow[iconPos].enabled = true;
            }
            else if (cardUID < 0)
            {
                // 角色UIDから ID ステータス取得
                if (friendPC != null)
                {
                    // A negative UID marks the friend slot. Its art comes from friendPC, or the
                    // slot is cleared when there is no friend.
                    AssignUISpriteAtlas(friendPC.bigIconID, "Card", sprite, true);
                    _sprite_Shadow[iconPos].enabled = true;
                }
                else
                {
                    sprite.atlas = null;
                    sprite.spriteName = string.Empty;
                    _sprite_Shadow[iconPos].enabled = false;
                }
            }
            else
            {
                // Zero means an empty slot: no sprite and no shadow.
                sprite.atlas = null;
                sprite.spriteName = string.Empty;
                _sprite_Shadow[iconPos].enabled = false;
            }
        }
    }        
}
