/*
 * On click, switches the proc manager to targetProc, passing null as the second argument, unless
 * that proc is already current.
 */
using UnityEngine;

public class ProcSwitcher : MonoBehaviour {

	public eProcID targetProc;
    	
	void OnClick()
	{
		if (EldaTor.MainBaseBehaviour.procMgr.curProcID != targetProc)
		{
			EldaTor.MainBaseBehaviour.procMgr.switchToProc(targetProc, null);
		}
	}
}
