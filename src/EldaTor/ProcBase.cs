/*
 * Serves as the base for a game process that owns a set of named WndBase windows and forwards
 * lifecycle, per-frame, GUI, resize, input-lock and scene-transition calls to virtual hooks for
 * subclasses. Proc_Create stores the parameters, resets creation tracking, adds any sustained UI
 * panels for this procID, then runs V_Proc_Create. During creation a subclass sets bEnableAddWnd
 * to true, calls AddWnd for each window, then sets it back to false. The pending-window counter
 * and that flag together decide when V_Create_End runs and bCreateFinish turns true. Proc_Destroy
 * undoes this: subclass teardown, hide, observer unlinking, destroying every window and dropping
 * sustained panels from the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
public abstract class ProcBase : NetObserverLinker
{
	public static bool DebugShowProcCreate = false;
	public static string CLONE_STR = "(Clone)";
	public static bool PreventGameProcMgrWaiting = false;
	public ArrayList parList
	{
		get
		{
			return _parList;
		}
		set
		{
			_parList = value;
		}
	}
	public ProcBase parentProc
	{
		get
		{
			return _parentProc;
		}
		set
		{
			_parentProc = value;
		}
	}
	public eProcID procID { get; set; }
	public bool visible
	{
		get
		{
			return _visible;
		}
		set
		{
			_visible = value;
			// The hook runs on every assignment, even when the value does not change.
			V_postVisible(_visible);
		}
	}
	protected virtual void V_postVisible(bool bVisible)
	{
	}
	protected ArrayList _parList;
	protected ProcBase _parentProc = null;
	private bool _visible = true;
	private Dictionary<string, WndBase> _nguiBridgeWnds = new Dictionary<string, WndBase>();
	private WndBase.PlayDefaultSoundHandler _playDefaultSoundHandler = null;
	public WndBase.PlayDefaultSoundHandler playDefaultSoundHandler
	{
		get
		{
			return _playDefaultSoundHandler;
		}
		set
		{
			_playDefaultSoundHandler = value;
		}
	}
	public void EmptyCall()
	{
	}
	protected ProcBase()
	{
	}
	
	/// <summary>
	/// Counts AddWnd calls whose window callback has not yet come back.
	/// </summary>
	private int _addWndCounter = 0;
	private bool _bEnableAddWnd = false;
	protected bool bEnableAddWnd
	{
		get
		{
			return _bEnableAddWnd;
		}
		set
		{
			// Turning the flag off finishes creation at once only when no window is pending.
			// Otherwise the last AddWndCB finishes it. Example: two AddWnd calls, then the flag is
			// set false; the counter is 2, and the second callback brings it to 0 and runs
			// V_Create_End.
			_bEnableAddWnd = value;
			if (_bEnableAddWnd)
			{
				bCreateFinish = false;
			}
			else if (_addWndCounter == 0)
			{
				V_Create_End();
				bCreateFinish = true;
			}
		}
	}
	
	public bool bCreateFinish = false;
	public void Proc_Create(ArrayList parList = null)
	{
		_parList = parList;
		// Reset so a re-created process does not carry over pending counts from an earlier run.
		_addWndCounter = 0;
		bCreateFinish = false;
		
		if(DebugShowProcCreate)
		{
			Debug.Log(string.Format("ProcBase::Proc_Create: {0}", this));
		}
		
		// Sustained panels for this procID are added before V_Proc_Create, so subclass creation
		// code can rely on them; empty names are skipped.
		if(UjApplicationSetting.IsLoadFromAssetBundle && UIMgr.Instance._ui_sustained_list.ContainsKey(this.procID))
		{			
			foreach(string szWndName in UIMgr.Instance._ui_sustained_list[this.procID])
			{
				if(szWndName != string.Empty)
				{
					UIMgr.Instance.AddUIPanel(szWndName, true, null);
				}
			}
		}
		
		V_Proc_Create();
	}
	
	public virtual void ReadParamater(ArrayList tmpParList)
	{
	}
		
	public virtual void InitSetting()
	{
				
	}
	
	public virtual void Show()
	{
	}
	
	public virtual void Hide()
	{
	}
	
	public void Proc_Destroy()
	{

		// Subclass teardown runs first, while its windows and observer links still exist.
		V_Proc_Destroy();
		Hide();
		
		ObserverLinker_Destroy();
		foreach (WndBase wnd in _nguiBridgeWnds.Values)
		{
			wnd.Destroy();
		}
		
		if(UjApplicationSetting.IsLoadFromAssetBundle && UIMgr.Instance._ui_sustained_list.ContainsKey(this.procID))
		{			
			foreach(string szWndName in UIMgr.Instance._ui_sustained_list[this.procID])
			{
				if(szWndName != string.Empty)
				{
					// Looks up the pooled panel whose object name matches and removes it from the
					// pool.
					UIMgr.Panel panel = UIMgr.Instance.PanelPool.Find((UIMgr.Panel pl)=>{ return pl.Panelobj.name.Equals(szWndName); });
					UIMgr.Instance.PanelPool.Remove(panel);
				}
			}
		}
						
		// Cleared after destroying so the dictionary holds no destroyed windows.
		_nguiBridgeWnds.Clear();
	}
	
	public void Proc_onWindowSizeChange()
	{
		// Hidden processes skip resize, update and GUI forwarding alike.
		if (_visible)
		{
			foreach (WndBase wnd in _nguiBridgeWnds.Values)
			{
				wnd.Wnd_onWindowSizeChange();
			}
		}
	}
	
	public void onProcGUI()
	{
		if (_visible)
		{
			V_onProcGUI();
		}
	}
	
	protected virtual void V_onProcGUI()
	{
	}
	
	protected override void onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		V_onNetReplySubjectNotify(suject, notifyKind, args);
	}
	
	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		Debug.LogWarning(string.Format("{0}, not override virtual function", this));
	}
	
	public void onProcUpdate()
	{
		if (_visible)
		{
			V_onProcUpdate();
		}
	}
	
	protected virtual void V_onProcUpdate()
	{
	}
	
	public void OnNguiEvent(aNguiEvent e)
	{
		V_OnNguiEvent(e);
	}
	
	protected virtual void V_OnNguiEvent(aNguiEvent e)
	{
	}
	
	public bool AddWnd(string nameID, WndBase bridgeWnd)
	{
		// In this mode the counter is bypassed: creation is marked finished at once, and the
		// window is built through the other Create overload.
		if(PreventGameProcMgrWaiting)
		{
			bCreateFinish = true;
			return AddWnd(new WndBase.WndCallBack(AddWndCB), nameID, bridgeWnd, _playDefaultSoundHandler);
		}
		
		// Raised before the window is created so the matching decrement in AddWndCB always has a
		// prior increment.
		_addWndCounter++;
		if (!_bEnableAddWnd)
		{
			Debug.LogWarning("Warning!!! AddWnd() but didn't enable [_bEnableAddWnd] flag first!!!");
		}
		return AddWnd(nameID, bridgeWnd, true, new WndBase.WndCallBack(AddWndCB), _playDefaultSoundHandler);
	}
	
	private void AddWndCB()
	{
		_addWndCounter--;
		// Creation completes only after the subclass has closed window adding and no callbacks
		// remain.
		if (!_bEnableAddWnd && _addWndCounter == 0)
		{
			V_Create_End();
			bCreateFinish = true;
		}
	}

	protected virtual void V_Create_End() 
	{
	}
	
	private bool AddWnd(string nameID, WndBase bridgeWnd, bool createFinish, WndBase.WndCallBack WndCB, WndBase.PlayDefaultSoundHandler soundCB = null)
	{
		// A duplicate name is logged and rejected with false; the existing window is kept.
		if (HasWnd(nameID))
		{
			Debug.LogError(string.Format("ProcBase:AddWnd nameID: '{0}' exist!", nameID));
			return false;
		}
		_nguiBridgeWnds.Add(nameID, bridgeWnd);
		bridgeWnd.Create(nameID, createFinish, WndCB, soundCB);
		return true;
	}
	
	private bool AddWnd(WndBase.WndCallBack WndCB, string nameID, WndBase bridgeWnd, WndBase.PlayDefaultSoundHandler soundCB = null)
	{
		if (HasWnd(nameID))
		{
			Debug.LogError(string.Format("ProcBase:AddWnd nameID: '{0}' exist!", nameID));
			return false;
		}
		_nguiBridgeWnds.Add(nameID, bridgeWnd);
		bridgeWnd.Create(WndCB, nameID, soundCB);
		return true;
	}
	
	public bool HasWnd(string nameID)
	{
		return _nguiBridgeWnds.ContainsKey(nameID);
	}
	
	public WndBase GetWnd(string nameID)
	{
		if (_nguiBridgeWnds.ContainsKey(nameID))
		{
			// A window whose creation has not finished is forced to finish with DoCreate(true)
			// before being returned; an unknown name gives null.
			if(_nguiBridgeWnds[nameID].createFinished == false)
			{
				_nguiBridgeWnds[nameID].DoCreate(true);		
			}
			return _nguiBridgeWnds[nameID];
		}
		return null;
	}
	
	public T GetWndClass<T>(string nameID)
	{
		if (_nguiBridgeWnds.ContainsKey(nameID))
		{
			if(_nguiBridgeWnds[nameID].createFinished == false)
			{
				_nguiBridgeWnds[nameID].DoCreate(true);
			}
			// The cast goes through object and throws if T does not match the stored window's
			// type; a missing name yields default(T).
			return (T)((System.Object)_nguiBridgeWnds[nameID]);
		}
		return default(T);
	}
	
	public bool RemoveWnd(string nameID)
	{
		if (!HasWnd(nameID))
		{
			Debug.LogError(string.Format("ProcBase:AddWnd nameID: '{0}' not exist!", nameID));
			return false;
		}
		// The window is destroyed before its entry is removed.
		WndBase wnd = _nguiBridgeWnds[nameID];
		wnd.Destroy();
		_nguiBridgeWnds.Remove(nameID);
		return true;
	}
	
	public void TransformSceneIn()
	{
		V_TransformSceneIn();
	}
	
	protected virtual void V_TransformSceneIn()
	{
		// By default the process reports the transition finished immediately; overrides can delay
		// that report.
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
	}
	
	public void TransformSceneOut()
	{
		V_TransformSceneOut();
	}
	
	protected virtual void V_TransformSceneOut()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}
		
	// 進入新資料取回時鎖住UI
	public void LockInput()
	{
		V_LockInput();
	}

	protected virtual void V_LockInput()
	{
	}
	
	// 取回新資料完成時解鎖
	public void UnlockInput()
	{
		V_UnlockInput();
	}

	protected virtual void V_UnlockInput()
	{

	}
	
	public bool bBackgroundSettingFinish = false;
			
	/// <summary>
	/// Subclasses must supply their own creation and teardown steps.
	/// </summary>
	abstract protected void V_Proc_Create();
	abstract protected void V_Proc_Destroy();
	
	public virtual void SetEducationButton(string name) {}
	public bool procIsLock = false;
}
}
