/*
 * Acts as a proc with no windows. It creates nothing and reports scene-out and scene-in as
 * finished at once, so a transition through it completes without waiting for any animation.
 */
using UnityEngine;
using EldaTor;

// 緩衝頁面用

public class ProcEmpty : ProcBase
{
	public ProcEmpty()
	{
	}
	
	
	protected override void V_Proc_Create()
	{
		bEnableAddWnd = true;
		bEnableAddWnd = false;
	}
	
	protected override void V_onProcUpdate()
	{
    }

    protected override void V_Proc_Destroy() 
	{
		
	}

    protected override void V_postVisible(bool bVisible)
    {

    }

    protected override void V_TransformSceneOut()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}

	protected override void V_TransformSceneIn()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
	}
}
