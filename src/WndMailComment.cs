/*
 * Shows a single mail in a popup for the ProcMailSys proc. After V_Create caches the nodes under
 * "InfoBoard", the proc fills the popup through SetName, SetComment, SetFuncText, SetItemIcon,
 * SetItemInfo or SetItemZip. SetComment also resets the text scroll and raises a full-screen black
 * cover. The Leave and Func buttons forward to the parent proc and hide that cover again.
 */
using UnityEngine;
using EldaTor;

public class WndMailComment : WndBase
{
	#region instance

	ProcMailSys _parentProc;
	int _itemID;
	int _itemNum;
	string _itemName;
	string _itemIcon;
	#endregion

	#region compoments
	private UISprite	_spriteIcon;

	// buttons
	private GameObject 	_btn_Func;
	private GameObject 	_btn_Leave;
	private GameObject 	_btn_Remove;

	// panels
	private GameObject 	_dataComment;
	private GameObject 	_dataName;
	private GameObject 	_dataIcon;
    private GameObject  _dragPanel;

    private UILabel 	_label_Name;
	private UILabel 	_label_Comment;
	private UILabel 	_label_ItemInfo;

	private UILabel 	_label_FuncText;
    private UILabel 	_label_LeaveText;

	
    private UISprite    _dragSprite;

    private UIDraggablePanel    _dragScript;

    private UISprite    _bg;
	#endregion


	#region override

	public WndMailComment(ProcBase proc) : base(proc)
	{
		_prefabName = "Mail_Center_PopUp";
		_anchor = UIAnchor.Side.Top; 
		_bUIRoot = false;
		_pixelPerfect = false;

		// The as cast leaves _parentProc null when the window is created for a proc other than
		// ProcMailSys.
		_parentProc = _proc as ProcMailSys;
	}
	protected override void V_Create()
	{
		// contents
		_btn_Func 			=	_panelGameObj.transform.Find("InfoBoard/BtnFunc").gameObject;
		_btn_Leave			=	_panelGameObj.transform.Find("InfoBoard/BtnLeave").gameObject;
        _dataName           =   _panelGameObj.transform.Find("InfoBoard/MailName").gameObject;
        _dataComment        =   _panelGameObj.transform.Find("InfoBoard/MailTextPanel/MailComment").gameObject;
        _dataIcon           =   _panelGameObj.transform.Find("InfoBoard/ItemIcon").gameObject;
        _spriteIcon         =   _dataIcon.transform.Find("Icon").gameObject.GetComponent<UISprite>();

		_label_Name			=	_dataName.GetComponent<UILabel>();
		_label_Comment		=	_dataComment.GetComponent<UILabel>();

        _label_ItemInfo     =   _panelGameObj.transform.Find("InfoBoard/ItemInfo").gameObject.GetComponent<UILabel>();

		_label_FuncText		=	_btn_Func.transform.Find("Label").GetComponent<UILabel>();
        _label_LeaveText    =   _btn_Leave.transform.Find("Label").GetComponent<UILabel>();
        // The Leave caption is fixed at creation, while the function button's caption is set per
        // mail through SetFuncText.
        _label_LeaveText.text = DefConst.DefString.Leave;

        _dragSprite         =   _panelGameObj.transform.Find("InfoBoard/MailSlider").gameObject.GetComponent<UISprite>();
        _dragPanel          =   _panelGameObj.transform.Find("InfoBoard/MailTextPanel").gameObject;
		_dragScript			=	_dragPanel.GetComponent<UIDraggablePanel>();

        _bg                 =   _panelGameObj.transform.Find("InfoBoard/Background").GetComponent<UISprite>();
	}
	protected override void V_postVisible(bool bVisible)
	{
		
	}
	
	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		switch(e.eventType)
		{
		case NguiEventType.onClick:
			// Clicks are dispatched by GameObject name, so the buttons must stay named "BtnLeave"
			// and "BtnFunc"; clicks on other objects pass through untouched.
			switch( e.fromGameObj.name )
			{
			case("BtnLeave"):
				_parentProc.OnClickMailLeave();
                MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
				break;
            case ("BtnFunc"):
                _parentProc.OnClickMailFunction();
                MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
                break;
			}
			break;
		}
		// Every event reports true, including ones no case handled.
		return true;
	}
	#endregion

	

	#region public



	public UISprite ItemIcon
	{
		get { return _spriteIcon; }
		set { _spriteIcon = value; }

	}
	public void SetName(string name)
	{
		_label_Name.text = name;
	}
	
	public void SetComment(string comment)
	{
		_label_Comment.text = comment;
        // Each new comment moves the text panel back to local position (0, 37.6) and clamps it
        // within its bounds, so a scroll left over from a previous mail does not carry over.
        _dragPanel.transform.localPosition = new Vector3(0, 37.6f);
        _dragScript.RestrictWithinBounds(true);
        _dragScript.repositionClipping = true;
        // The cover is shown for the background object with arguments 0.5 and true, and both
        // button cases hide it.
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_bg.gameObject, 0.5f, true); 
	}
	
	public void SetFuncText(string text)
	{
		_label_FuncText.text = text;
	}
	public void SetItemIcon(string icon)
	{
		// An empty icon name hides the whole icon holder and leaves the sprite untouched.
		if(icon == string.Empty)
		{
            _dataIcon.SetActive(false);
			return;
		}

		_dataIcon.SetActive(true);
		AssignUISpriteAtlas(icon, "Icon", _spriteIcon, true);
	}
	
	public void SetItemInfo(string name, int amount)
	{
		// For example, "Potion" with 3 shows "Potion * 3".
		_label_ItemInfo.text = name + " * " + amount.ToString();
	}

    public void SetItemZip()
    {
        // This clears both the icon and the item line, for mails that show no single item.
        _dataIcon.SetActive(false);
        _label_ItemInfo.text = string.Empty;
    }
	#endregion
}
