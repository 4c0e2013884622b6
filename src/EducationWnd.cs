/*
 * Runs a three-mode tutorial window: a story slideshow, a swipe picker among three character
 * cards, and a team-name entry screen. ProcEducation holds the current mode in nowWndType, and
 * V_OnNguiWndEvent routes each input event by that mode. SetWndStory, SetCharacter and SetWndName
 * each activate one mode's subtree. Transitions run as coroutines on Main.Instance. Input is
 * locked with "defaultKey" before a transition animates and unlocked when its tweens end. The
 * picker's shared state (nowCharacter, nextCharacter, moveAspect, mouseDiff) is read and written
 * by onPress, the drag handler, ChangeAnimeProcess and StartLeave. Results go to
 * PlayerData.instance.educationMgr, followed by CheckNeedEducation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

public class EducationWnd:WndBase
{
	/// <summary>
	/// Callback type passed to transformSceneIn and transformSceneOut, invoked when the background
	/// fade completes.
	/// </summary>
	public delegate void FuncPtr();

	/// <summary>
	/// Pending fade callback; finishTransformScene clears it before invoking, so each one runs at
	/// most once.
	/// </summary>
	private FuncPtr _callBackFunc = null;
	/// <summary>
	/// Index 0..2 of the centred, enlarged card; confirming stores it as educationMgr.countFlag.
	/// </summary>
	private int nowCharacter = 0;
	/// <summary>
	/// Horizontal drag offset from the press point; a release beyond ±150 counts as a swipe.
	/// </summary>
	private float mouseDiff = 0;
	private Vector3 mousePos = new Vector3(0, 0, 0);
	/// <summary>
	/// Swipe target index; after ChangeAnimeProcess swaps, it holds the previously centred card.
	/// With indices 0, 1, 2, the value 3 - now - next gives the third card.
	/// </summary>
	private int nextCharacter = 1;
	/// <summary>
	/// Countdown read by ChangeNekoAnime; onPress sets it to 2.
	/// </summary>
	private int moveCount = 0;
	/// <summary>
	/// +1 after a rightward swipe, -1 after a leftward one; it scales every x target in
	/// ChangeAnimeProcess.
	/// </summary>
	private int moveAspect = 0;
	/// <summary>
	/// Story page counter; 0 means the first page has not been shown yet.
	/// </summary>
	private int storyCount = 0;

	private ProcEducation _parentProc;

	private GameObject _background;
	private UISprite _backSprite;
	private GameObject _wndMode;
	private GameObject _modeCharacter;
	private GameObject _modeStory;
	private GameObject _modeName;
	private GameObject _modeBtnScreen;
	private UISprite   _wndBlackMask;

	private UILabel _chaName;
	private UILabel _decisionText;
	private UILabel[] _chaAttribute;
	private UILabel _chaDescribe;
	private UILabel _selectExplain;
	private GameObject _selectTitle;
	private GameObject _chaSelect;
	private GameObject _smallBox;
	private GameObject _bigBox;
	private GameObject _nekoInfo;
	private GameObject _decision;
	private GameObject _arrow;
	private List<GameObject> _chacaterGList;
	private List<UISprite> _chacaterSList;

	private UISprite _storyImg;
	private PackedSprite _nekoPunch;

	private UILabel _explain;
	private GameObject _submit;
	private UILabel _nameTitle;
	private UILabel _textName;
	private UILabel _textBtnName;
	private UILabel _nameExplain;
	private UISprite _iconNeko;

	public Color    StartAlpha;
	public Color    EndAlpha;
	public TweenParms tweenOffset;

	/// <summary>
	/// Only sets the prefab name and anchor; child lookups wait for V_Create, once the panel
	/// exists. _parentProc is null if proc is not a ProcEducation.
	/// </summary>
	public EducationWnd( ProcBase proc ):base( proc )
	{

		_prefabName = "Education_Panel";
		_anchor = UIAnchor.Side.Center;
		_parentProc = _proc as ProcEducation;
	}

	/// <summary>
	/// Caches child nodes by hierarchy path, so a renamed node throws here.
	/// </summary>
	override protected void V_Create()
	{
		_background = _panelGameObj.transform.FindChild("Background").gameObject;
		_backSprite = _background.GetComponent<UISprite>();

		//Create WndMode
		_wndMode = _panelGameObj.transform.FindChild("WndMode").gameObject;
		_modeCharacter = _wndMode.transform.FindChild("Character").gameObject;
		_modeStory = _wndMode.transform.FindChild("Story").gameObject;
		_modeName = _wndMode.transform.FindChild("SetName").gameObject;
		_wndBlackMask = _wndMode.transform.FindChild("BlackMask").GetComponent<UISprite>();

		//Create WndModeCharacter
		_chaSelect = _modeCharacter.transform.FindChild("Select").gameObject;
		_selectTitle = _modeCharacter.transform.FindChild("Title").gameObject;
		TweenPosition title = _selectTitle.GetComponent<TweenPosition>();
		// The title slides from the top edge to 80 units below half of ManualHeight; for example,
		// 640 gives from y=640 to y=240.
		title.from.Set(0, GameProcMgr.ManualHeight, 0);
		title.to.Set(0, GameProcMgr.ManualHeight / 2f - 80f, 0);
		_chaName = _selectTitle.transform.FindChild("Text").GetComponent<UILabel>();
		_nekoInfo = _modeCharacter.transform.FindChild("NekoInfo").gameObject;
		_selectExplain = _selectTitle.transform.FindChild("explain").GetComponent<UILabel>();
		_chaAttribute = new UILabel[2];
		_chaAttribute[0] = _nekoInfo.transform.FindChild("Attribute_1/value").GetComponent<UILabel>();
		_chaAttribute[1] = _nekoInfo.transform.FindChild("Attribute_2/value").GetComponent<UILabel>();
		_chaDescribe = _nekoInfo.transform.FindChild("Describe").GetComponent<UILabel>();
		_decision = _modeCharacter.transform.FindChild("Decision/Button").gameObject;
		_decisionText = _decision.transform.FindChild("Label").GetComponent<UILabel>();

		//Create Box
		_arrow = _modeCharacter.transform.FindChild("Arrow").gameObject;
		_smallBox = _chaSelect.transform.FindChild("SmallBox").gameObject;
		_bigBox = _chaSelect.transform.FindChild("BigBox").gameObject;

		//Create characterIcon
		_chacaterGList = new List<GameObject>();
		_chacaterSList = new List<UISprite>();
		// Icon1..Icon3 become indices 0..2, and both lists share those indices.
		for(int count = 1; count < 4; ++count)
		{
			_chacaterGList.Add(_chaSelect.transform.FindChild("Icon"+count).gameObject);
			_chacaterSList.Add(_chaSelect.transform.FindChild("Icon"+count).GetComponent<UISprite>());
		}


		//Create WndModeStory
		_storyImg = _modeStory.transform.FindChild("Context").GetComponent<UISprite>();
		_nekoPunch = _modeStory.transform.FindChild("CatButton").GetComponent<PackedSprite>();

		//Create WndModeName
		_submit = _modeName.transform.FindChild("NameInput/Submit_Btn").gameObject;
		_textName = _modeName.transform.FindChild("NameInput/CodeInput/Text").GetComponent<UILabel>();
		_textBtnName = _modeName.transform.FindChild("NameInput/Submit_Btn/Text").GetComponent<UILabel>();
		_textBtnName.text = DefConst.DefString.Confirm;
		_iconNeko = _modeName.transform.FindChild("CatIcon").GetComponent<UISprite>();
		_explain = _modeName.transform.FindChild("Explain").GetComponent<UILabel>();
		_nameExplain = _modeName.transform.FindChild("NameInput/Explain").GetComponent<UILabel>();
		_nameExplain.text = DesignTableMgr.Instance.GetOthersStrData(291).stringName;
		TweenPosition name = _modeName.transform.FindChild("Title").GetComponent<TweenPosition>();
		name.from.Set(0, GameProcMgr.ManualHeight, 0);
		name.to.Set(0, GameProcMgr.ManualHeight / 2f - 80f, 0);
		_nameTitle = _modeName.transform.FindChild("Title/Text").GetComponent<UILabel>();
		_nameTitle.text = DesignTableMgr.Instance.GetEducationStrData(3).info;

		// One TweenParms instance is shared by both transformScene methods.
		tweenOffset = new TweenParms();
		// Fade endpoints: transparent black and opaque white.
		StartAlpha = new Color(0f, 0f, 0f, 0f);
		EndAlpha = new Color(1f, 1f, 1f, 1f);
	}
	
	override protected void V_Destroy()
	{

	}
	/// <summary>
	/// Routes NGUI events by the mode ProcEducation holds; always returns false.
	/// </summary>
	override protected bool V_OnNguiWndEvent( aNguiEvent e )
	{
		switch(_parentProc.nowWndType)
		{
			case ProcEducation.WndType.TYPE_SELECT:
				if(e.eventType == NguiEventType.onPress)
				{
					onPress((bool)e.value);
				}
				if (e.eventType == NguiEventType.onDrag)
				{
					// The editor reads the mouse, while a device reads the first touch, which must
					// exist.
					if(UnityEngine.Application.isEditor)
						mouseDiff = UnityEngine.Input.mousePosition.x - mousePos.x;
					else
						mouseDiff = UnityEngine.Input.GetTouch(0).position.x - mousePos.x;
					// The centred card follows the finger at y=160, its resting height.
					_chacaterGList[nowCharacter].transform.localPosition = new Vector3(mouseDiff, 160);
				}
				else if(e.eventType == NguiEventType.onClick)
				{
					// Stores the choice and starts StartLeave; the input locked here stays locked
					// until StartLeave unlocks it.
					if(e.fromGameObj.Equals(_decision))
					{   
						MainBaseBehaviour.procMgr.LockInput("defaultKey");
						AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
						PlayerData.instance.educationMgr.countFlag = nowCharacter;
						Main.Instance.StartCoroutine(StartLeave());
						Main.Instance.SendPartyEvent(PartyDef.PartyEvent.Role);
					}
				}
				break;
			case ProcEducation.WndType.TYPE_STORY:
				if(e.eventType == NguiEventType.onClick)
				{
					// Counts before branching: clicks while counts 1 to 3 are shown load Story02
					// to Story04, and the click that makes it 5 leaves the story.
					storyCount += 1;
					
					MainBaseBehaviour.procMgr.LockInput("defaultKey");
					AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
					if(storyCount > 4)
						Main.Instance.StartCoroutine(SetChangeMode());
					else
						Main.Instance.StartCoroutine(NextStoryProcess());
				}
				break;
			case ProcEducation.WndType.TYPE_NAME:
				if(e.eventType == NguiEventType.onClick)
				{
					if(e.fromGameObj.Equals(_submit))
					{ 
						AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
						// Returns 0 or a string-table id, which is shown directly as the error
						// message.
						int errorCode = CheckNameLegal(_textName.text);

						if(errorCode == 0)
						{
							// FinishEducation receives the button pressed in this confirmation
							// box.
							MainBaseBehaviour.procMgr.ShowMsgBox("", DesignTableMgr.Instance.GetOthersStrData(195).stringName, new string[] { DefConst.DefString.Confirm, DefConst.DefString.Cancel }, FinishEducation, null, 0);
						}
						else
						{
							MainBaseBehaviour.procMgr.ShowMsgBox("", DesignTableMgr.Instance.GetOthersStrData((uint)errorCode).stringName, new string[] { DefConst.DefString.Confirm }, null, null, 0);
						}
					}
				}
				break;
		}

		
		return false;
	}

	override protected void V_postVisible(bool bVisible)
	{

	}

    /// <summary>
    /// A press records the origin; a release either commits a swipe or springs the card back.
    /// </summary>
    public void onPress(bool press)
    {
		if(press)
		{
			if(UnityEngine.Application.isEditor)
				mousePos = UnityEngine.Input.mousePosition;
			else
				mousePos = (Vector3)UnityEngine.Input.GetTouch(0).position;
		}
		else
		{
			if(UnityEngine.Application.isEditor)
				mousePos = UnityEngine.Input.mousePosition;
			else
				mousePos = (Vector3)UnityEngine.Input.GetTouch(0).position;
			// Example: mouseDiff -200 gives moveAspect -1; with nowCharacter 0, nextCharacter
			// becomes -1 and wraps to 2.
			if(mouseDiff > 150 || mouseDiff < -150)
			{
				MainBaseBehaviour.procMgr.LockInput("defaultKey");
                moveAspect = 1;
				if(mouseDiff < 0)
				{
                    moveAspect = -1;
				}
                mouseDiff = 0;
				nextCharacter = nowCharacter + moveAspect;
				if(nextCharacter < 0)
				{
					nextCharacter = 2;
				}
				else if(nextCharacter > 2)
				{
					nextCharacter = 0;
				}

				// The coroutine starts at once here; moveCount only matters to ChangeNekoAnime.
				moveCount = 2;
				 Main.Instance.StartCoroutine(ChangeAnimeProcess());
			}
			else
			{
				// A short drag tweens the card back to its rest position in 0.3 s.
				Holoville.HOTween.HOTween.To(_chacaterGList[nowCharacter].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 160)));
			}
        }
	}

	/// <summary>
	/// Story to picker: the mask turns black, the mode switches while hidden, then the mask fades
	/// out and the input locked by the story click is released.
	/// </summary>
	public IEnumerator SetChangeMode()
  	{   
		Holoville.HOTween.HOTween.To(_wndBlackMask, 1.0f, new TweenParms().Prop("alpha", 1));
		yield return new WaitForSeconds(1);
		_parentProc.nowWndType = ProcEducation.WndType.TYPE_SELECT;
    	_parentProc.SetNowWndMode();
		MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
		Holoville.HOTween.HOTween.To(_wndBlackMask, 1.0f, new TweenParms().Prop("alpha", 0));
		yield return new WaitForSeconds(1);
		MainBaseBehaviour.procMgr.UnLockInput();
    }

	public IEnumerator StartLeave()
	{
		// Fades the two cards other than the chosen one. After any swap, nextCharacter differs
		// from nowCharacter, so other stays within 0..2.
		int other = 3 - nextCharacter - nowCharacter;

		_arrow.SetActive(false);
		Holoville.HOTween.HOTween.To(_chacaterSList[nextCharacter], 0.3f, new TweenParms().Prop("alpha", 0));
		Holoville.HOTween.HOTween.To(_chacaterSList[other], 0.3f, new TweenParms().Prop("alpha", 0));

		Holoville.HOTween.HOTween.To(_wndBlackMask, 1.0f, new TweenParms().Prop("alpha", 1));
		yield return new WaitForSeconds(1);
		// Runs while the screen is black; input is unlocked only afterwards.
		PlayerData.instance.educationMgr.CheckNeedEducation();
		MainBaseBehaviour.procMgr.UnLockInput();
	}

	/// <summary>
	/// Lays out card 0 centred at scale 1.5 and depth 51, and cards 1 and 2 at the sides, dimmed to
	/// 0.3 grey, at depth 45. This layout matches nowCharacter at 0.
	/// </summary>
	public void SetCharacter()
	{
		_modeCharacter.SetActive(true);
		_modeStory.SetActive(false);
		_modeName.SetActive(false);

		_chacaterSList[0].depth = 51;
		_chacaterSList[1].depth = 45;
		_chacaterSList[2].depth = 45;

		WndBase.AssignUISpriteAtlas("c001a", "Card", _chacaterSList[0], true);
		WndBase.AssignUISpriteAtlas("c013a", "Card", _chacaterSList[1], true);
		WndBase.AssignUISpriteAtlas("c025a", "Card", _chacaterSList[2], true);
		_chacaterGList[0].transform.localPosition = new Vector3(0, 160);
		_chacaterGList[1].transform.localPosition = new Vector3(-240, 140);
		_chacaterGList[2].transform.localPosition = new Vector3(240, 140);
		_chacaterGList[0].transform.localScale = new Vector3(1.5f, 1.5f);
		_chacaterGList[1].transform.localScale = new Vector3(1f, 1f);
		_chacaterGList[2].transform.localScale = new Vector3(1f, 1f);
		_chacaterSList[1].color = new Color(0.3f, 0.3f, 0.3f);
		_chacaterSList[2].color = new Color(0.3f, 0.3f, 0.3f);

		//界面上的變動內容在這個function
		setCharacterInfo();

		// Hides the window's own background and shows "main_back" through the shared background
		// manager.
		_backSprite.alpha = 0;
		Main.Instance.backgroundMgr.Show("main_back", null, true);
	}

	/// <summary>
	/// Starts the swipe animation only when the countdown reaches 0; from 2, the second call
	/// triggers it.
	/// </summary>
	public void ChangeNekoAnime()
	{
		moveCount -= 1;
		if(moveCount > 0)
			return;
		
		Main.Instance.StartCoroutine(ChangeAnimeProcess());
    }

	/// <summary>
	/// Worked trace with moveAspect -1, now 0, next 2, other 1. Card 0 flies to x=-900, card 2
	/// jumps to x=+900, and card 1 moves to x=-240. After 0.2 s the indices swap to now=2, next=0.
	/// Card 2 is enlarged and centred, and card 0 is dimmed and moved to x=-240.
	/// </summary>
	public IEnumerator ChangeAnimeProcess()
    {
		int other = 3 - nextCharacter - nowCharacter;
		
		Holoville.HOTween.HOTween.To(_chacaterGList[nowCharacter].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(900 * moveAspect, 160)));
		Holoville.HOTween.HOTween.To(_chacaterGList[nextCharacter].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-900 * moveAspect, 140)));
		Holoville.HOTween.HOTween.To(_chacaterGList[other].transform, 0.6f, new TweenParms().Prop("localPosition", new Vector3(-240 * moveAspect, 140)));
		yield return new WaitForSeconds(0.2f);

		int swap = nextCharacter;
		nextCharacter = nowCharacter;
		nowCharacter = swap;
		_chacaterGList[nowCharacter].transform.localScale = new Vector3(1f, 1f);
		_chacaterSList[nowCharacter].color = new Color(1f, 1f, 1f);
		_chacaterGList[nowCharacter].transform.localScale = new Vector3(1.5f, 1.5f);
		_chacaterSList[nowCharacter].depth = 51;
		_chacaterGList[nextCharacter].transform.localScale = new Vector3(1f, 1f);
		_chacaterSList[nextCharacter].color = new Color(0.3f, 0.3f, 0.3f);
		_chacaterSList[nextCharacter].depth = 45;

		Holoville.HOTween.HOTween.To(_chacaterGList[nowCharacter].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 160)));
		Holoville.HOTween.HOTween.To(_chacaterGList[nextCharacter].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(240 * moveAspect, 140)));

		// Labels refresh 0.1 s into the centring move, and input unlocks 0.5 s later.
		yield return new WaitForSeconds(0.1f);
		setCharacterInfo();

		yield return new WaitForSeconds(0.5f);
		MainBaseBehaviour.procMgr.UnLockInput();
    }

	/// <summary>
	/// Tween callback whose first parms element is the card index. It raises the card to y=340, and
	/// each update of that tween calls Anime_Jump2 with the same index.
	/// </summary>
	void Anime_Jump(TweenEvent data)
	{
		int chaIndex = (int)(((Array)data.parms)).GetValue(0);
		Holoville.HOTween.HOTween.To(_chacaterGList[chaIndex].transform, 0.1f, 
				new TweenParms().Prop("localPosition", new Vector3(_chacaterGList[chaIndex].transform.localPosition.x, 340)).OnUpdate(Anime_Jump2, chaIndex));
	}

	/// <summary>
	/// Tweens the card down to y=190 with a bounce ease.
	/// </summary>
	void Anime_Jump2(TweenEvent data)
	{
		int chaIndex = (int)(((Array)data.parms)).GetValue(0);
		Holoville.HOTween.HOTween.To(_chacaterGList[chaIndex].transform, 0.1f, 
				new TweenParms().Prop("localPosition", new Vector3(_chacaterGList[chaIndex].transform.localPosition.x, 190)).Ease(EaseType.EaseOutBounce));
		UnityEngine.Debug.Log (_chacaterGList[chaIndex].transform.localPosition.y);
	}

	/// <summary>
	/// Education-table ids come in blocks of 1000 per card (1xxx, 2xxx, 3xxx). Offset 006 is the
	/// name, 007 and 008 the attributes, 000 the description. An index outside 0..2 leaves the
	/// labels unchanged.
	/// </summary>
	public void setCharacterInfo()
	{
		if(nowCharacter == 0)
		{
			_chaName.text = DesignTableMgr.Instance.GetEducationStrData(1006).info;
			_chaAttribute[0].text = DesignTableMgr.Instance.GetEducationStrData(1007).info;
			_chaAttribute[1].text = DesignTableMgr.Instance.GetEducationStrData(1008).info;
			_chaDescribe.text = DesignTableMgr.Instance.GetEducationStrData(1000).info;
		}
		else if(nowCharacter == 1)
		{
			_chaName.text = DesignTableMgr.Instance.GetEducationStrData(2006).info;
			_chaAttribute[0].text = DesignTableMgr.Instance.GetEducationStrData(2007).info;
			_chaAttribute[1].text = DesignTableMgr.Instance.GetEducationStrData(2008).info;
			_chaDescribe.text = DesignTableMgr.Instance.GetEducationStrData(2000).info;
		}
		else if(nowCharacter == 2)
		{
			_chaName.text = DesignTableMgr.Instance.GetEducationStrData(3006).info;
			_chaAttribute[0].text = DesignTableMgr.Instance.GetEducationStrData(3007).info;
			_chaAttribute[1].text = DesignTableMgr.Instance.GetEducationStrData(3008).info;
			_chaDescribe.text = DesignTableMgr.Instance.GetEducationStrData(3000).info;
		}
	}
	/// <summary>
	/// Message-box handler doing what the decision click does, without the sound or party event.
	/// </summary>
	public void SelectNeko(DefConst.MsgBoxBtnID clickID)
	{
		if(clickID == DefConst.MsgBoxBtnID.BTN_OK)
        {   
			MainBaseBehaviour.procMgr.LockInput("defaultKey");
			PlayerData.instance.educationMgr.countFlag = nowCharacter;
			Main.Instance.StartCoroutine(StartLeave());
		}
	}

	/// <summary>
	/// Only OK advances: it sets OrderStep 2, stores the entered name, and lets educationMgr move
	/// on.
	/// </summary>
	public void FinishEducation(DefConst.MsgBoxBtnID clickID)
	{
		if(clickID == DefConst.MsgBoxBtnID.BTN_OK)
        {   
			PlayerData.instance.educationMgr.OrderStep = 2;
			PlayerData.instance.educationMgr.TeamName = _textName.text;
			PlayerData.instance.educationMgr.CheckNeedEducation();
		}
	}

	/// <summary>
	/// First strips ASCII letters, digits, underscore and the CJK ideographs U+4E00–U+9FFF;
	/// anything left returns 505. Then each char weighs its UTF-8 byte count capped at 2, so ASCII
	/// counts 1 and CJK counts 2. Example: "ab" plus two CJK characters weighs 6 and passes. Seven
	/// CJK characters weigh 14 and return 504. "ab" weighs 2 and returns 292, as does an empty
	/// name.
	/// </summary>
	public int CheckNameLegal(string name)
    {
		//字元檢查
		var sss = Regex.Replace(name, @"[a-zA-Z_0-9]", string.Empty);
		sss = Regex.Replace(sss, @"[\u4E00-\u9FFF]", string.Empty);
		if(sss.Length > 0)
		{
			return 505;
        }
		//字數檢查
		int iLength = 0;
		int iCharLength = 0;
		foreach(char c in name)
		{
			iCharLength = System.Text.Encoding.UTF8.GetByteCount(c.ToString());
			if(iCharLength > 2)
			{
				iCharLength = 2;
			}
			iLength += iCharLength;
        } 
		if(iLength > 12)
		{
			return 504;
        }
		else if(iLength < 3)
		{
			return 292;
        }
		return 0;
    }
	
	/// <summary>
	/// Shows the story subtree with the mask fully black and the cat button transparent.
	/// </summary>
	public void SetWndStory()
	{
		_modeCharacter.SetActive(false);
		_modeStory.SetActive(true);
		_modeName.SetActive(false);
		_wndBlackMask.alpha = 1f;
		_nekoPunch.Color = new Color(0f, 0f, 0f, 0f);

		WndBase.AssignUISpriteAtlas("StoryBg", "Map", _backSprite, true);
		// Sizes the backdrop to the screen in UI units; for example, ManualHeight 640 on 1920x1080
		// gives a factor of about 0.593, so width 1137 and height 640.
		float scaleFactor = (float)(GameProcMgr.ManualHeight) / (float)Screen.height;
		_backSprite.width = (int)(Screen.width * scaleFactor);
		_backSprite.height = (int)(Screen.height * scaleFactor);
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_background, 1.0f ,true);
		// Stays locked until NextStoryProcess finishes.
		MainBaseBehaviour.procMgr.LockInput("defaultKey");
		Main.Instance.StartCoroutine(NextStoryProcess());


	}

	/// <summary>
	/// The sprite name comes from the counter padded to two digits, so 3 gives "Story03". The first
	/// call plays the cat animation, sets the counter to 1 and loads Story01 invisible. Later calls
	/// fade out the page and cat, dim the mask to 0.3, and swap the sprite after 0.6 s.
	/// </summary>
	public IEnumerator NextStoryProcess()
	{
		string page = "Story" + (storyCount).ToString("00");
		if(storyCount == 0)
		{
			storyCount = 1;
			// 顯示貓咪動畫
			_nekoPunch.PlayAnim(0, 0);
			_storyImg.alpha = 0f;
			page = "Story01";
			WndBase.AssignUISpriteAtlas(page, "Map", _storyImg, true);
			yield return new WaitForSeconds(0.6f);
		}
		else
		{
			Holoville.HOTween.HOTween.To(_nekoPunch, 0.3f, new TweenParms().Prop("Color", Color.clear));
			Holoville.HOTween.HOTween.To(_wndBlackMask, 0.5f, new TweenParms().Prop("alpha", 0.3f));
			Holoville.HOTween.HOTween.To(_storyImg, 0.6f, new TweenParms().Prop("alpha", 0).Delay(0.1f));
			yield return new WaitForSeconds(0.6f);
			WndBase.AssignUISpriteAtlas(page, "Map", _storyImg, true);
		}
		// Both paths end the same way: the mask clears, the page fades in, and the cat button
		// returns after a 0.7 s delay. Input unlocks after 1 s.
		Holoville.HOTween.HOTween.To(_wndBlackMask, 0.9f, new TweenParms().Prop("alpha", 0));
		Holoville.HOTween.HOTween.To(_storyImg, 1f, new TweenParms().Prop("alpha", 1));
		Holoville.HOTween.HOTween.To(_nekoPunch, 0.3f, new TweenParms().Prop("Color", Color.white).Delay(0.7f));
		
		yield return new WaitForSeconds(1);
		MainBaseBehaviour.procMgr.UnLockInput();
	}

	/// <summary>
	/// The cat icon name comes from educationMgr, so the choice must already be stored.
	/// </summary>
	public void SetWndName()
	{
		_modeCharacter.SetActive(false);
		_modeStory.SetActive(false);
		_modeName.SetActive(true);
		string neko = PlayerData.instance.educationMgr.GetNekoBigIcon();
		
		WndBase.AssignUISpriteAtlas(neko, "Card", _iconNeko, true);
		_explain.text = DesignTableMgr.Instance.GetEducationStrData(5001).info;
		_backSprite.alpha = 0;
		Main.Instance.backgroundMgr.Show("main_back", null, true);
	}
	/// <summary>
	/// Snaps the backdrop to opaque white, fades it to transparent over 0.3 s, then calls
	/// finishTransformScene.
	/// </summary>
	public void transformSceneOut( FuncPtr cbFunc=null )
	{
		_callBackFunc = cbFunc;

		if( (null!=_background) && tweenOffset != null )
		{
			_backSprite.color = EndAlpha;
			tweenOffset.Prop("color", StartAlpha).OnComplete(finishTransformScene);
			HOTween.To(_backSprite, 0.3f, tweenOffset);
		}
		else
			UnityEngine.Debug.LogError("ProcConfig TransformSceneOut Error");
	}

	/// <summary>
	/// Reverse of transformSceneOut: starts transparent and fades to opaque.
	/// </summary>
	public void transformSceneIn( FuncPtr cbFunc=null )
	{
		_callBackFunc = cbFunc;

		if( (null!=_background) && tweenOffset!=null )
		{
			_backSprite.color =  StartAlpha;
			tweenOffset.Prop("color", EndAlpha).OnComplete(finishTransformScene);
			HOTween.To(_backSprite, 0.3f,tweenOffset);
		}
		else
			UnityEngine.Debug.LogError("ProcConfig TransformSceneIn Error");
	}

	/// <summary>
	/// The field is cleared before the call, so the callback may start another transform with a new
	/// callback. The color reset runs after every fade.
	/// </summary>
	private void finishTransformScene()
	{
		if( _callBackFunc != null )
		{
			FuncPtr cb =_callBackFunc;

			_callBackFunc =null;

			cb();
		}
		_backSprite.color = EndAlpha;
	}

	public void LockInput ()
	{
	}

	public void UnlockInput ()
	{
	}
}
