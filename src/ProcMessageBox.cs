using System.Collections;
using UnityEngine;
using EldaTor;

/// <summary>
/// Regular proc of everything laid over the screens: the message box with its buttons, the black
/// mask (scene fades and the dimming behind popups), the full-screen receiver and black cover, the
/// loading circle and bar, the card / equipment info popup and the achievement announcement.
/// </summary>
public class ProcMessageBox : ProcBase
{
	public delegate void CB_loadingScreen();
	public delegate void CB_messageBoxBtn(DefConst.MsgBoxBtnID clickID);

	/// <summary>
	/// How a message box is shown; callers pass null for the plain box.
	/// </summary>
	public class ShowMsgType
	{
	}

	private const string IK_AUTO_CLOSE_KEY = "ProcMessageBox_AutoClose";

	aMsgBoxWnd _msgBoxWnd;
	DialogReceiveEventPanelWnd _receiveEventPanelWnd;
	aLoadingBarWnd _loadingBarWnd;
	aLoadingCircleWnd _loadingCircleWnd;
	CardSimpleInfoWnd _cardSimpleInfoWnd;
	AchievementCompleteWnd _achievementCompleteWnd;

	CB_messageBoxBtn _msgBoxCB = null;
	bool _msgBoxWithMask = false;
	CB_messageBoxBtn _cardSimpleInfoCB = null;
	bool _bShowEquipmentInfo = false;
	bool _loadingBarCanShow = true;

	public ProcMessageBox()
	{
	}

	/// <summary>
	/// The message box window comes first: the popups created after it put their panels beside its
	/// popup, and the card info buttons report to the receive-event panel.
	/// </summary>
	protected override void V_Proc_Create()
	{
		bEnableAddWnd = true;

		_msgBoxWnd = new aMsgBoxWnd(this);
		AddWnd(DefConst.ScreenName.MsgBoxName, _msgBoxWnd);

		_receiveEventPanelWnd = new DialogReceiveEventPanelWnd(this);
		AddWnd(DefConst.ScreenName.A2dGUIMsgBoxName, _receiveEventPanelWnd);

		_loadingBarWnd = new aLoadingBarWnd(this);
		AddWnd(DefConst.ScreenName.LoadingBar, _loadingBarWnd);
		_loadingBarWnd.visible = false;

		_loadingCircleWnd = new aLoadingCircleWnd(this);
		AddWnd(DefConst.ScreenName.LoadingCircle, _loadingCircleWnd);
		_loadingCircleWnd.visible = false;

		_cardSimpleInfoWnd = new CardSimpleInfoWnd(this);
		AddWnd(DefConst.ScreenName.CardSimpleInfo, _cardSimpleInfoWnd);

		_achievementCompleteWnd = new AchievementCompleteWnd(this);
		AddWnd(DefConst.ScreenName.AchievementComplete, _achievementCompleteWnd);

		bEnableAddWnd = false;
	}

	protected override void V_Proc_Destroy()
	{
	}

	public aMsgBoxWnd GetMsgBoxWnd()
	{
		return _msgBoxWnd;
	}

	public DialogReceiveEventPanelWnd GetReceiveEventPanelWnd()
	{
		return _receiveEventPanelWnd;
	}

	/// <summary>
	/// Taps on the card info buttons arrive here through the receive-event panel: the popup closes,
	/// then the caller hears which button it was.
	/// </summary>
	protected override void V_OnNguiEvent(aNguiEvent e)
	{
		if (e.eventType != NguiEventType.onClick)
		{
			return;
		}

		DefConst.MsgBoxBtnID clickID;
		if (e.fromGameObj == _cardSimpleInfoWnd.btn1)
		{
			clickID = DefConst.MsgBoxBtnID.BTN1;
		}
		else if (e.fromGameObj == _cardSimpleInfoWnd.btn2)
		{
			clickID = DefConst.MsgBoxBtnID.BTN2;
		}
		else if (e.fromGameObj == _cardSimpleInfoWnd.btn3)
		{
			clickID = DefConst.MsgBoxBtnID.BTN3;
		}
		else
		{
			return;
		}

		AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
		CB_messageBoxBtn cb = _cardSimpleInfoCB;
		_cardSimpleInfoCB = null;
		if (_bShowEquipmentInfo)
		{
			CloseEquipmentInfo();
		}
		else
		{
			CloseCardSimpleInfo();
		}
		if (cb != null)
		{
			cb(clickID);
		}
	}

	#region message box
	/// <summary>
	/// One button per text in btn (none for null); a tap closes the box and then calls funcPtr with
	/// the button's id. With closeTime above 0 the box closes by itself after that many seconds.
	/// </summary>
	public void ShowMsgBox(string title, string content, string[] btn = null, CB_messageBoxBtn funcPtr = null,
	                       ShowMsgType showType = null, int closeTime = 0)
	{
		_msgBoxCB = funcPtr;
		_msgBoxWithMask = false;
		_msgBoxWnd.ShowMsgBox(title, content, btn);

		StopAutoClose();
		if (closeTime > 0)
		{
			Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(IK_AUTO_CLOSE_KEY, closeTime, IK_AutoClose));
		}
	}

	/// <summary>
	/// As ShowMsgBox, over the black mask; the mask goes when a button closes the box.
	/// </summary>
	public void ShowMsgBoxWithMask(string title, string content, string[] btn = null, CB_messageBoxBtn funcPtr = null,
	                               ShowMsgType showType = null, int closeTime = 0)
	{
		ShowMsgBox(title, content, btn, funcPtr, showType, closeTime);
		_msgBoxWithMask = true;
		SetBlackMask(true, 0f, null);
	}

	public void CloseMsgBox(bool colseMask = false)
	{
		StopAutoClose();
		_msgBoxCB = null;
		_msgBoxWithMask = false;
		_msgBoxWnd.CloseMsgBox();
		if (colseMask)
		{
			SetBlackMask(false, 0f, null);
		}
	}

	private void OnClickMsgBoxBtn(DefConst.MsgBoxBtnID clickID)
	{
		CB_messageBoxBtn cb = _msgBoxCB;
		CloseMsgBox(_msgBoxWithMask);
		if (cb != null)
		{
			cb(clickID);
		}
	}

	private void IK_AutoClose(object args)
	{
		CloseMsgBox(_msgBoxWithMask);
	}

	private void StopAutoClose()
	{
		if (Main.Instance.IkContain(IK_AUTO_CLOSE_KEY))
		{
			Main.Instance.IkUnRegInvoke(IK_AUTO_CLOSE_KEY);
		}
	}
	#endregion

	#region mask, receiver, cover
	/// <summary>
	/// Fades the black mask in (true) or out (false) over fadeTime seconds, at once for 0 or less,
	/// then calls cbLoadingScreen.
	/// </summary>
	public void SetBlackMask(bool state, float fadeTime = 0f, CB_loadingScreen cbLoadingScreen = null)
	{
		_msgBoxWnd.SetBlackMask(state, fadeTime, cbLoadingScreen);
	}

	/// <summary>
	/// Shows the full-screen receiver; its touches go to the window whose panel is addonPanel.
	/// </summary>
	public void ShowFullScreenReceiver(GameObject addonPanel)
	{
		_msgBoxWnd.ShowFullScreenReceiver(addonPanel);
	}

	public void CloseFullScreenReceiver()
	{
		_msgBoxWnd.CloseFullScreenReceiver();
	}

	/// <summary>
	/// A black cover at alphaValue drawn just under minDepthObj.
	/// </summary>
	public void ShowFullScreenBlackCover(GameObject minDepthObj, float alphaValue)
	{
		_msgBoxWnd.ShowFullScreenBlackCover(minDepthObj, alphaValue);
	}

	public void HideFullScreenBlackCover()
	{
		_msgBoxWnd.HideFullScreenBlackCover();
	}
	#endregion

	#region loading circle and bar
	public void ShowLoadingCircle(string content, bool maskState = false)
	{
		_loadingCircleWnd.ShowContent(content);
		if (maskState)
		{
			SetBlackMask(true, 0f, null);
		}
	}

	public void CloseLoadingCircle(bool closeMask = false)
	{
		_loadingCircleWnd.visible = false;
		if (closeMask)
		{
			SetBlackMask(false, 0f, null);
		}
	}

	public bool GetLoadingCircleStatus()
	{
		return _loadingCircleWnd.visible;
	}

	/// <summary>
	/// While the flag is off, ShowLoadingBar shows nothing.
	/// </summary>
	public void SetLoadingBarCanShowFlag(bool bValue)
	{
		_loadingBarCanShow = bValue;
	}

	/// <summary>
	/// person is the percentage done, 0 to 100.
	/// </summary>
	public void ShowLoadingBar(string title, int person, bool maskState = false)
	{
		if (!_loadingBarCanShow)
		{
			return;
		}
		_loadingBarWnd.ShowProgress(title, person);
		if (maskState)
		{
			SetBlackMask(true, 0f, null);
		}
	}

	public void ColseLoadingBar(bool closeMask = false)
	{
		_loadingBarWnd.visible = false;
		if (closeMask)
		{
			SetBlackMask(false, 0f, null);
		}
	}
	#endregion

	#region card and equipment info, achievements
	public void ShowCardSimpleInfo(string iconName, string cardName, string cardLevel, string cardRare, string attackNum, string hpNum,
	                               string[] arrayBtn, CB_messageBoxBtn funcPtr)
	{
		_cardSimpleInfoCB = funcPtr;
		_bShowEquipmentInfo = false;
		_cardSimpleInfoWnd.ShowMsgBox(iconName, cardName, cardLevel, cardRare, attackNum, hpNum, arrayBtn);
	}

	public void CloseCardSimpleInfo()
	{
		_cardSimpleInfoWnd.CloseMsgBox();
	}

	public void ShowEquipmentInfo(Equipment equipmentData, string[] arrayBtn, CB_messageBoxBtn funcPtr)
	{
		_cardSimpleInfoCB = funcPtr;
		_bShowEquipmentInfo = true;
		_cardSimpleInfoWnd.ShowEquipmentInfo(equipmentData, arrayBtn);
	}

	public void CloseEquipmentInfo()
	{
		if (!_bShowEquipmentInfo)
		{
			return;
		}
		_bShowEquipmentInfo = false;
		_cardSimpleInfoWnd.CloseMsgBox();
	}

	/// <summary>
	/// Announces the achievements completed since the last call, one after another, then calls
	/// callBackFunc (at once when there are none).
	/// </summary>
	public void ShowAchievementComplete(CB_loadingScreen callBackFunc)
	{
		Main.Instance.StartCoroutine(_achievementCompleteWnd.ShowAchievementComplete(callBackFunc));
	}
	#endregion

	//==================================================================
	// Message box, black mask, full-screen receiver and black cover. The window is a UI root of its
	// own with its own camera, which LockInput leaves alone: what is laid over the screens (and the
	// popups put beside the box) still takes touches while the screens' input is locked.
	public sealed class aMsgBoxWnd : WndBase
	{
		const int MAX_BTN = 6;

		/// <summary>
		/// The box itself; popups of other windows are put beside it, under its parent.
		/// </summary>
		public GameObject _popUpObj;

		ProcMessageBox _parentProc;
		UISprite _blackMask;
		UILabel _title;
		UILabel _content;
		GameObject[] _btns = new GameObject[MAX_BTN];
		UILabel[] _btnLabels = new UILabel[MAX_BTN];
		GameObject _receiver;
		UISprite _blackCover;

		public aMsgBoxWnd(ProcBase proc)
			: base(proc)
		{
			_prefabName = "MsgBox_Center_Main";
			_anchor = UIAnchor.Side.Center;
			_bUIRoot = true;
			_pixelPerfect = false;
			_parentProc = _proc as ProcMessageBox;
		}

		protected override void V_Create()
		{
			_panelGameObj.GetComponent<UIRoot>().manualHeight = GameProcMgrBase.nCurrentManualHeight;
			// The layer's own camera, with its event camera.
			GameObject layerCamera = _panelGameObj.transform.Find("Camera").gameObject;
			layerCamera.GetComponent<Camera>();
			layerCamera.GetComponent<UICamera>();

			_blackMask = _panelGameObj.transform.Find("BlackMask").GetComponent<UISprite>();
			_blackMask.alpha = 0f;
			_blackMask.gameObject.SetActive(false);

			_popUpObj = _panelGameObj.transform.Find("PopUp").gameObject;
			_title = _popUpObj.transform.Find("Title").GetComponent<UILabel>();
			_content = _popUpObj.transform.Find("Content").GetComponent<UILabel>();
			for (int i = 0; i < MAX_BTN; i++)
			{
				_btns[i] = _popUpObj.transform.Find("Button" + (i + 1)).gameObject;
				_btnLabels[i] = _btns[i].transform.Find("Label").GetComponent<UILabel>();
			}
			_popUpObj.SetActive(false);

			_receiver = _panelGameObj.transform.Find("FullScreenReceiver").gameObject;
			_receiver.SetActive(false);

			_blackCover = _panelGameObj.transform.Find("FullScreenBlackCover").GetComponent<UISprite>();
			_blackCover.gameObject.SetActive(false);
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			if (e.eventType != NguiEventType.onClick)
			{
				return false;
			}
			for (int i = 0; i < MAX_BTN; i++)
			{
				if (e.fromGameObj == _btns[i])
				{
					AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
					_parentProc.OnClickMsgBoxBtn((DefConst.MsgBoxBtnID)i);
					return true;
				}
			}
			return false;
		}

		public void ShowMsgBox(string title, string content, string[] btn)
		{
			_title.text = (title == null) ? string.Empty : title;
			_content.text = (content == null) ? string.Empty : content;
			int btnCount = (btn == null) ? 0 : btn.Length;
			for (int i = 0; i < MAX_BTN; i++)
			{
				if (i < btnCount)
				{
					_btnLabels[i].text = btn[i];
					_btns[i].SetActive(true);
				}
				else
				{
					_btns[i].SetActive(false);
				}
			}
			_popUpObj.SetActive(true);
		}

		public void CloseMsgBox()
		{
			_popUpObj.SetActive(false);
		}

		public void SetBlackMask(bool state, float fadeTime, CB_loadingScreen cb)
		{
			_blackMask.gameObject.SetActive(true);
			float alpha = state ? 1f : 0f;
			if (fadeTime <= 0f)
			{
				_blackMask.alpha = alpha;
				FinishBlackMask(state, cb);
				return;
			}

			TweenAlpha tween = UITweener.Begin<TweenAlpha>(_blackMask.gameObject, fadeTime);
			tween.from = _blackMask.alpha;
			tween.to = alpha;
			EventDelegate.Set(tween.onFinished, delegate { FinishBlackMask(state, cb); });
		}

		private void FinishBlackMask(bool state, CB_loadingScreen cb)
		{
			if (!state)
			{
				_blackMask.gameObject.SetActive(false);
			}
			if (cb != null)
			{
				cb();
			}
		}

		public void ShowFullScreenReceiver(GameObject addonPanel)
		{
			_receiver.SetActive(true);
			_receiver.GetComponent<UjAddon_ForwardEvents>().panelGameobj = addonPanel;
		}

		public void CloseFullScreenReceiver()
		{
			_receiver.GetComponent<UjAddon_ForwardEvents>().panelGameobj = null;
			_receiver.SetActive(false);
		}

		public void ShowFullScreenBlackCover(GameObject minDepthObj, float alphaValue)
		{
			_blackCover.alpha = alphaValue;
			UIWidget minDepthWidget = minDepthObj.GetComponent<UIWidget>();
			if (minDepthWidget != null)
			{
				_blackCover.depth = minDepthWidget.depth - 1;
			}
			_blackCover.gameObject.SetActive(true);
		}

		public void HideFullScreenBlackCover()
		{
			_blackCover.gameObject.SetActive(false);
		}
	}

	//==================================================================
	// Loading circle
	sealed class aLoadingCircleWnd : WndBase
	{
		UILabel _content;

		public aLoadingCircleWnd(ProcBase proc)
			: base(proc)
		{
			_prefabName = "MsgBox_Center_LoadingCircle";
			_anchor = UIAnchor.Side.Center;
			_bUIRoot = false;
			_pixelPerfect = false;
		}

		protected override void V_Create()
		{
			_content = _panelGameObj.transform.Find("Content").GetComponent<UILabel>();
		}

		public void ShowContent(string content)
		{
			_content.text = (content == null) ? string.Empty : content;
			visible = true;
		}
	}

	//==================================================================
	// Loading bar
	sealed class aLoadingBarWnd : WndBase
	{
		UILabel _title;
		UISlider _slider;
		UILabel _percent;

		public aLoadingBarWnd(ProcBase proc)
			: base(proc)
		{
			_prefabName = "MsgBox_Center_LoadingBar";
			_anchor = UIAnchor.Side.Center;
			_bUIRoot = false;
			_pixelPerfect = false;
		}

		protected override void V_Create()
		{
			_title = _panelGameObj.transform.Find("Title").GetComponent<UILabel>();
			_slider = _panelGameObj.transform.Find("Slider").GetComponent<UISlider>();
			_percent = _panelGameObj.transform.Find("Percent").GetComponent<UILabel>();
		}

		public void ShowProgress(string title, int percent)
		{
			_title.text = (title == null) ? string.Empty : title;
			_slider.value = percent / 100f;
			_percent.text = percent + "%";
			visible = true;
		}
	}
}
