/*
 * Plays the pending achievement-complete popups, one after another, as a coroutine inside the
 * message box's layer. V_Create moves the prefab under the message box popup's parent, caches its
 * child widgets and hides the panel. ShowAchievementComplete then fetches the pending list from
 * the achievement manager and shows a full-screen black cover. It displays each entry with a
 * scale-in tween and a ribbon reveal, then hides everything and calls the optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using EldaTor;

public class AchievementCompleteWnd : WndBase
{
	private ProcMessageBox		_parentProc;
	private GameObject			_messageBoxAnchor;
	
	private GameObject _achievementCompleteGrp;
	private GameObject _ribbon;
	private GameObject _blackBgRef;
	private UILabel _text;
	private UILabel _title;
	private UISprite _icon;
	private UISprite _iconBg;
	private UISprite _rarityStar;
	private UISprite _rarityNum;
	TweenParms _tweenAchievementComplete;
	
	public AchievementCompleteWnd( ProcBase proc) : base(proc)
	{
		_prefabName = "PopUp_AchievementComplete";
		_anchor = UIAnchor.Side.Center;
		_bUIRoot = false;
		_pixelPerfect = false;
		_parentProc = _proc as ProcMessageBox;
	}
	
	protected override void V_Create()
	{
		// Parents the panel to the object that holds the message box popup and zeroes its offset,
		// so the popup is centered in that layer; _popUpObj must already exist when this runs.
		_messageBoxAnchor = _parentProc.GetMsgBoxWnd()._popUpObj.transform.parent.gameObject;
		_panelGameObj.transform.parent = _messageBoxAnchor.transform;
		_panelGameObj.transform.localPosition = Vector3.zero;
		
		_achievementCompleteGrp = _panelGameObj.transform.FindChild("AchievementCompleteGrp").gameObject;
		_ribbon = _achievementCompleteGrp.transform.FindChild("Ribbon").gameObject;
		_blackBgRef = _panelGameObj.transform.FindChild("BlackBgRef").gameObject;
		_text = _achievementCompleteGrp.transform.FindChild("Text").GetComponent<UILabel>();
		_title = _achievementCompleteGrp.transform.FindChild("Title").GetComponent<UILabel>();
		_icon = _achievementCompleteGrp.transform.FindChild("Icon").GetComponent<UISprite>();
		_rarityStar = _achievementCompleteGrp.transform.FindChild("RarityStar").GetComponent<UISprite>();
		_rarityNum = _achievementCompleteGrp.transform.FindChild("RarityNum").GetComponent<UISprite>();
		_tweenAchievementComplete = new TweenParms();
		
		_panelGameObj.SetActive(false);
	}
	
	protected override void V_Destroy()
	{
	}
	
	/// <summary>
	/// Runs only as a coroutine; with an empty list it just invokes the callback and ends,
	/// otherwise the callback runs after the last entry is hidden and the black cover is removed.
	/// </summary>
	public IEnumerator ShowAchievementComplete(ProcMessageBox.CB_loadingScreen callBackFunc = null)
	{
		List<AchievementCompleteData>	achievementCompleteList = new List<AchievementCompleteData>();
		achievementCompleteList = PlayerData.instance.achievementMgr.GetAchievementCompleteList();

		if (achievementCompleteList.Count == 0)
		{
			if( callBackFunc != null) { callBackFunc(); }
			yield break;
		}
		
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover( _blackBgRef, 0.5f, true);
		
		_achievementCompleteGrp.SetActive(false);
		_panelGameObj.SetActive(true);
		
		// Each entry waits 0.3 + 1.4 + 0.1 = 1.8 s, so with this initial 0.5 s, three achievements
		// take 0.5 + 3 × 1.8 = 5.9 s before the callback.
		yield return new WaitForSeconds(0.5f);
		
		for( int i = 0; i < achievementCompleteList.Count; ++i)
		{
			AudioMgr.Instance.Play2DSound("a2d_sn1019");
			
			// Icon and rarity widgets start at 2.5× and are tweened back to 1× over 0.3 s below;
			// the scale is reset on every pass so each entry shrinks in from the same size.
			_icon.gameObject.transform.localScale = new Vector3(2.5f,2.5f,1f);
			_text.text = achievementCompleteList[i].msgText;
			_title.text = achievementCompleteList[i].achievementTitle;
			AssignUISpriteAtlas(gDefines.GetAtlasName(achievementCompleteList[i].iconName), "Icon", _icon);
			// Falls back to the default icon when assigning by iconName left no sprite name.
			if (_icon.spriteName == null)
				AssignUISpriteAtlas("cp001a", "Icon", _icon);	// default

			if (String.IsNullOrEmpty(achievementCompleteList[i].rarityText))
			{
				_rarityNum.gameObject.SetActive(false);
				_rarityStar.gameObject.SetActive(false);
			}
			else
			{
				_rarityNum.gameObject.SetActive(true);
				_rarityStar.gameObject.SetActive(true);
				_rarityNum.gameObject.transform.localScale = new Vector3(2.5f,2.5f,1f);
				_rarityStar.gameObject.transform.localScale = new Vector3(2.5f,2.5f,1f);
				// Rarity text is appended to the sprite prefix, e.g. "3" selects "small_red_num3";
				// null or empty rarity hides both rarity widgets instead.
				_rarityNum.spriteName = "small_red_num" + achievementCompleteList[i].rarityText;
			}
			
			_ribbon.SetActive(false);
			_achievementCompleteGrp.SetActive(true);
			
			_tweenAchievementComplete.Prop("localScale",new Vector3(1f,1f,1f));
			HOTween.To(_rarityNum.gameObject.transform, 0.3f, _tweenAchievementComplete);
			HOTween.To(_rarityStar.gameObject.transform, 0.3f, _tweenAchievementComplete);
			HOTween.To(_icon.gameObject.transform, 0.3f, _tweenAchievementComplete);
			
			yield return new WaitForSeconds(0.3f);
			
			// The ribbon appears only after the 0.3 s scale tween has had time to finish.
			_ribbon.SetActive(true);
			
			yield return new WaitForSeconds(1.4f);
			
			_achievementCompleteGrp.SetActive(false);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		_panelGameObj.SetActive(false);
		achievementCompleteList.Clear();
		
		MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
		
		if( callBackFunc != null) { callBackFunc(); }

		yield return null;
	}
}
