/*
 * Runs a modal info board on the shop screen for the ProcShop that owns it. V_Create finds the
 * board's child objects once and hides them. Each Show method resets the scroll, sizes the board
 * through SetShopInfoSize, fills the subtitle labels, turns sections on or off and raises a
 * full-screen black cover behind the board background. A click on the content panel asks the
 * parent proc to close, and HideInfoPopUp removes the cover and hides everything again.
 */
using UnityEngine;
using EldaTor;


public class WndShopInfoPopUp : WndBase
{
	private ProcShop _parentProc;

	private GameObject _infoBoard;
	private GameObject _infoBoardBackground;
	private GameObject _contentPanel;
	private GameObject _drawingCardProb;
	private GameObject _clippingController;
	private GameObject _subTitle1;
	private GameObject _subTitle2;
	private UISprite _background;
	private UISprite _frame;

	public WndShopInfoPopUp(ProcBase proc) : base(proc)
	{
		_prefabName = "Shop_Info_PopUp";
		_anchor = UIAnchor.Side.Center;

		_bUIRoot = false;
		_pixelPerfect = false;

		// The click handler calls through this cast, so the proc passed in must be a ProcShop or
		// closing will fail.
		_parentProc = _proc as ProcShop;
	}

	protected override void V_Create()
	{
		// Each path must match the Shop_Info_PopUp prefab; a missing child makes Find return null
		// and the following .gameObject throws.
		_infoBoard = _panelGameObj.transform.Find("InfoBoard").gameObject;
		_contentPanel = _infoBoard.transform.FindChild("ContentPanel").gameObject;
		_infoBoardBackground = _infoBoard.transform.FindChild("Bg/Background").gameObject; 
		_drawingCardProb = _contentPanel.transform.FindChild("DrawingCardProb").gameObject; 
		_clippingController = _contentPanel.transform.FindChild ("ClippingController").gameObject;
		_subTitle1 = _contentPanel.transform.FindChild ("SubTitle1").gameObject;
		_subTitle2 = _contentPanel.transform.FindChild ("SubTitle2").gameObject;

		_background = _infoBoard.transform.FindChild("Bg/Background").gameObject.GetComponent<UISprite>();
		_frame = _infoBoard.transform.FindChild("Frame").gameObject.GetComponent<UISprite>();

		// Hiding everything here means the popup stays closed until one of the Show methods runs.
		HideAllObj ();
	}

	protected override void V_Destroy()
	{
	}

	protected override void V_postVisible(bool bVisible)
	{
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		if (e.eventType == NguiEventType.onClick)
		{
			// Only clicks that come from the object named ContentPanel close the popup; the
			// handler returns false whether or not it acted.
			if(e.fromGameObj.name == "ContentPanel")
			{
				AudioMgr.Instance.Play2DSound (DefConst.GUI_Sound_OnClick);
				_parentProc.CloseShopInfoPopUp();
			}
		}

		return false;
	}

	void SetShopInfoSize()
	{
		float scrollViewHeight = GlobalData.instance.ScrollViewHeight - 20;

		// The width is used as is, but the height is reached by scaling the background's parent,
		// so the tiled sprite keeps its own height.
		int[] bgSize = { 600, 586 };
		string bgStringName = "popupBg_tiled";

		// For example, a 293-pixel sprite gives val 2, so the background is 600 by 293, shown as
		// 586 tall, and the frame is 630 by 616.
		float val = (float)bgSize [1] / _background.atlas.GetSprite (bgStringName).height;
		_background.width = bgSize[0];
		_background.height = _background.atlas.GetSprite (bgStringName).height;
		_background.gameObject.transform.parent.localScale = new Vector3 (1f, val, 1f);
		_frame.width = _background.width + 30;
		_frame.height = (int)(_background.height * val + 30f);

		// The clip area is the scaled height less 50, which is 536 in the example, and it matches
		// the clipping controller height.
		_clippingController.GetComponent<UIWidget>().height = (int)(_background.height * val - 50f);
		BoxCollider contentPanelCollider = _contentPanel.GetComponent<BoxCollider> ();
		// The collider's height follows the scroll view height, not the board, and its z size
		// becomes 0.
		contentPanelCollider.size = new Vector3 (contentPanelCollider.size.x, scrollViewHeight);
		UIPanel contentPanelPanel = _contentPanel.GetComponent<UIPanel> ();
		contentPanelPanel.clipRange = new Vector4 (contentPanelPanel.clipRange.x, 0f, contentPanelPanel.clipRange.z, _background.height * val - 50f);

		// This centres the board against the scroll view. With a ScrollViewHeight of 820,
		// scrollViewHeight is 800 and y is (586 - 800) / 2 = -107.
		float y = ((_background.height * val) - scrollViewHeight)/2f;
		_infoBoard.transform.localPosition = new Vector3 (_infoBoard.transform.localPosition.x, y, _infoBoard.transform.localPosition.z);
	}

	public void SetDrawingCardProbInfo()
	{
		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle2.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0447;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0446;
		// The second subtitle keeps its heading but its description is cleared for this view.
		_subTitle2.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = string.Empty;
		_drawingCardProb.transform.FindChild ("ProbLabel5").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0448;
		_drawingCardProb.transform.FindChild ("ProbLabel4").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0449;
		_drawingCardProb.transform.FindChild ("ProbLabel3").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0450;
	}

	public void ShowShopDrawingCardProbInfo()
	{
		// Scrolling is reset to the start before sizing, so every popup opens at the top of its
		// content.
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();
		SetDrawingCardProbInfo ();

		_subTitle2.SetActive (true);
		_infoBoard.SetActive(true);
		_drawingCardProb.SetActive (true);
		// The cover is given the board background. Its last argument is true here and in the ruby
		// and AP views, and false in the bean, card, equipment and friend limit views.
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, true);
	}

	public void ShowBuyRubyInfo()
	{
		// This view and the ones after it never turn on _drawingCardProb. They rely on HideAllObj
		// having hidden it since the probability view was last shown.
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();

		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0442;
		_subTitle2.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0443;
		_subTitle2.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0444;

		_subTitle2.SetActive (true);
		_infoBoard.SetActive(true);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, true);
	}

	public void ShowBuyBeanInfo()
	{
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();

		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0445;

		// Only the first subtitle is used here, so the second one is switched off instead of being
		// filled.
		_subTitle2.SetActive (false);
		_infoBoard.SetActive(true);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, false);
	}

	public void ShowBuyAPInfo()
	{
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();

		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0451;

		_subTitle2.SetActive (false);
		_infoBoard.SetActive(true);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, true);
	}

	public void ShowBuyCardLimitInfo()
	{
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();

		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0452;

		_subTitle2.SetActive (false);
		_infoBoard.SetActive(true);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, false);
	}

	public void ShowBuyEquipmentLimitInfo()
	{
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();

		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0453;

		_subTitle2.SetActive (false);
		_infoBoard.SetActive(true);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, false);
	}

	public void ShowBuyFriendLimitInfo()
	{
		_contentPanel.GetComponent<UIDraggablePanel> ().SetDragAmount (0, 0, false);

		SetShopInfoSize ();

		_subTitle1.transform.FindChild ("Label").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0440;
		_subTitle1.transform.FindChild ("DescriptionLabel").GetComponent<UILabel> ().text = DefConst.DefString.defaultStr0454;

		_subTitle2.SetActive (false);
		_infoBoard.SetActive(true);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_infoBoardBackground, 0.8f, false);
	}

	public void HideInfoPopUp()
	{
		// The cover is removed before the objects are hidden, and the same HideAllObj as V_Create
		// resets the popup to its closed state.
		MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
		HideAllObj ();
	}

	void HideAllObj()
	{
		// _subTitle1 and the content panel are left active. Only the board and its optional
		// sections are turned off.
		_subTitle2.SetActive (false);
		_infoBoard.SetActive(false);
		_drawingCardProb.SetActive (false);
	}
}
