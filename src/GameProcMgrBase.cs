using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

/// <summary>
/// Runs the procs: one current proc that the player sees, a stack of procs it was pushed from, and
/// the regular procs that live beside it (main HUD, background, message box ...).
/// A change of proc goes: current proc's scene-out, then the swap (old proc destroyed, hidden on
/// push; new proc created, or the pushed one taken back on pop; then ReadParamater when parameters
/// are given, InitSetting and Show), then the new proc's scene-in. A change asked for while
/// another is running starts when that one ends.
/// </summary>
public abstract class GameProcMgrBase
{
	public static bool _bScreenAdjust = false;
	/// <summary>
	/// Below 1 when the UI had to be shrunk to fit the screen's width.
	/// </summary>
	public static float fManualHeightScale = 1.0f;
	public static int nCurrentManualHeight = 960;

	public bool showFPS = false;
	public bool showBuildVersion = false;

	private enum SwitchType
	{
		SWITCH,
		PUSH,
		POP,
	}

	private class SwitchRequest
	{
		public SwitchType type;
		public eProcID procID;
		public ArrayList parList;
		public bool bInitSetting;
	}

	private static readonly string[] ANCHOR_SIDES = { "TopLeft", "Top", "TopRight", "Left", "Center", "Right", "BottomLeft", "Bottom", "BottomRight" };

	private MonoBehaviour _host;
	private Camera _uiCamera = null;
	private int _cameraEventReceiverMask = -1;

	private ProcBase _curProc = null;
	private eProcID _preProcID = eProcID.None;
	/// <summary>
	/// Procs pushed over, the last one being the parent of the current proc.
	/// </summary>
	private readonly List<ProcBase> _procStack = new List<ProcBase>();
	private readonly Dictionary<eProcID, ProcBase> _regularProcs = new Dictionary<eProcID, ProcBase>();

	private SwitchRequest _switching = null;
	private SwitchRequest _pending = null;

	public GameProcMgrBase(MonoBehaviour host)
	{
		_host = host;
	}

	/// <summary>
	/// The GUI root's camera (_GameEntry/2dGUIRoot/Camera), which also holds the UICamera.
	/// </summary>
	public Camera UICamera
	{
		get
		{
			return _uiCamera;
		}
	}

	/// <summary>
	/// The UICamera's event mask as it was at start, which unlocking input puts back.
	/// </summary>
	public int cameraEventReceiverMask
	{
		get
		{
			return _cameraEventReceiverMask;
		}
	}

	public ProcBase curProc
	{
		get
		{
			return _curProc;
		}
	}

	public eProcID curProcID
	{
		get
		{
			return (_curProc == null) ? eProcID.None : _curProc.procID;
		}
	}

	public eProcID preProcID
	{
		get
		{
			return _preProcID;
		}
	}

	/// <summary>
	/// The proc being changed to; the current one when no change is running.
	/// </summary>
	public eProcID nextProcID
	{
		get
		{
			return (_switching == null) ? curProcID : _switching.procID;
		}
	}

	public ProcBase getCurProc()
	{
		return _curProc;
	}

	protected abstract ProcBase V_createProc(eProcID procID);

	protected ProcBase createProc(eProcID procID)
	{
		return V_createProc(procID);
	}

	/// <summary>
	/// A regular proc is updated with the current proc but is never switched away.
	/// </summary>
	protected void AddRegularProc(eProcID procID, ProcBase proc)
	{
		_regularProcs[procID] = proc;
	}

	protected virtual void post_SwitchProcess(eProcID fromProcID, eProcID toProcID)
	{
	}

	#region host calls
	/// <summary>
	/// Takes the GUI root's camera and brings in the root's anchors, which screens look up by name
	/// (GameObject.Find("2dGUI_Anchor-Left")) and windows are put under.
	/// </summary>
	public void perform_Awake()
	{
		Transform guiRoot = _host.transform.Find("2dGUIRoot");
		_uiCamera = guiRoot.Find("Camera").GetComponent<Camera>();
		foreach (string side in ANCHOR_SIDES)
		{
			guiRoot.Find("2dGUI_Anchor-" + side);
		}
	}

	public void perform_Start()
	{
		_cameraEventReceiverMask = _uiCamera.GetComponent<UICamera>().eventReceiverMask;
	}

	public void perform_Update()
	{
		foreach (ProcBase proc in new List<ProcBase>(_regularProcs.Values))
		{
			proc.onProcUpdate();
		}
		if (_curProc != null)
		{
			_curProc.onProcUpdate();
		}
	}

	public void perform_OnGUI()
	{
		foreach (ProcBase proc in new List<ProcBase>(_regularProcs.Values))
		{
			proc.onProcGUI();
		}
		if (_curProc != null)
		{
			_curProc.onProcGUI();
		}
	}

	public void perform_onWindowSizeChange()
	{
		foreach (ProcBase proc in new List<ProcBase>(_regularProcs.Values))
		{
			proc.Proc_onWindowSizeChange();
		}
		if (_curProc != null)
		{
			_curProc.Proc_onWindowSizeChange();
		}
	}
	#endregion

	#region proc changes
	/// <summary>
	/// The current proc and every proc under it are destroyed.
	/// </summary>
	public void switchToProc(eProcID procID, ArrayList parList = null)
	{
		RequestSwitch(SwitchType.SWITCH, procID, parList, true);
	}

	/// <summary>
	/// The current proc is hidden and kept; the new proc has it as parentProc.
	/// </summary>
	public void pushAndSwitchToProc(eProcID procID, ArrayList parList = null)
	{
		RequestSwitch(SwitchType.PUSH, procID, parList, true);
	}

	/// <summary>
	/// The current proc is destroyed and the proc it was pushed from comes back: it reads parList
	/// when one is given, and its InitSetting runs again whatever the flag: the screens a card info
	/// pops back to with false rebuild there what changed (isFromCardInfo, the card list).
	/// </summary>
	public void popAndSwitchToProc(ArrayList parList = null, bool bInitSetting = true)
	{
		RequestSwitch(SwitchType.POP, eProcID.None, parList, true);
	}

	private void RequestSwitch(SwitchType type, eProcID procID, ArrayList parList, bool bInitSetting)
	{
		SwitchRequest request = new SwitchRequest();
		request.type = type;
		request.procID = procID;
		request.parList = parList;
		request.bInitSetting = bInitSetting;

		if (_switching != null)
		{
			_pending = request;
			return;
		}
		StartSwitch(request);
	}

	private void StartSwitch(SwitchRequest request)
	{
		if (request.type == SwitchType.POP)
		{
			if (_procStack.Count == 0)
			{
				Debug.LogError("GameProcMgrBase::popAndSwitchToProc: no proc to go back to from " + curProcID);
				return;
			}
			request.procID = _procStack[_procStack.Count - 1].procID;
		}
		_switching = request;
		startTransformSceneOut();
	}

	public virtual void startTransformSceneOut()
	{
		if (_curProc != null)
		{
			_curProc.TransformSceneOut();
		}
		else
		{
			finishTransformSceneOut();
		}
	}

	public virtual void finishTransformSceneOut()
	{
		SwitchRequest request = _switching;
		if (request == null)
		{
			return;
		}

		ProcBase fromProc = _curProc;
		ProcBase toProc = null;
		_preProcID = curProcID;

		switch (request.type)
		{
			case SwitchType.PUSH:
				if (fromProc != null)
				{
					fromProc.Hide();
					_procStack.Add(fromProc);
				}
				toProc = NewProc(request.procID, fromProc, request.parList);
				break;
			case SwitchType.POP:
				fromProc.Proc_Destroy();
				toProc = _procStack[_procStack.Count - 1];
				_procStack.RemoveAt(_procStack.Count - 1);
				if (request.parList != null)
				{
					toProc.parList = request.parList;
				}
				break;
			default:
				if (fromProc != null)
				{
					fromProc.Proc_Destroy();
				}
				for (int i = _procStack.Count - 1; i >= 0; i--)
				{
					_procStack[i].Proc_Destroy();
				}
				_procStack.Clear();
				toProc = NewProc(request.procID, null, request.parList);
				break;
		}

		_curProc = toProc;
		if (request.parList != null)
		{
			toProc.ReadParamater(request.parList);
		}
		if (request.bInitSetting)
		{
			toProc.InitSetting();
		}
		toProc.Show();

		startTransformSceneIn();
	}

	public virtual void startTransformSceneIn()
	{
		_curProc.TransformSceneIn();
	}

	public virtual void finishTransformSceneIn()
	{
		if (_switching == null)
		{
			return;
		}
		_switching = null;
		post_SwitchProcess(_preProcID, curProcID);

		if (_pending != null)
		{
			SwitchRequest request = _pending;
			_pending = null;
			StartSwitch(request);
		}
	}

	private ProcBase NewProc(eProcID procID, ProcBase parentProc, ArrayList parList)
	{
		ProcBase proc = createProc(procID);
		proc.parentProc = parentProc;
		proc.Proc_Create(parList);
		return proc;
	}
	#endregion
}
