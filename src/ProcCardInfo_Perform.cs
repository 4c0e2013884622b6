/*
 * Scene transition hooks for the card screen, plus tutorial triggers that start the upgrade and
 * evolution performances without a server reply. Both overridden hooks report completion to the
 * proc manager at once; the private helpers forward only when transformSceneCounter drops to zero.
 */
using EldaTor;
using MainProcBase = EldaTor.MainBaseBehaviour;
using static DefConst;
using UnityEngine;
using Holoville.HOTween;

public partial class ProcCardInfo : ProcBase
{
	protected override void V_TransformSceneOut()
	{
		MainProcBase.procMgr.finishTransformSceneOut();
	}
	private void finishTransformSceneOut(){
		transformSceneCounter--;
		if(transformSceneCounter!=0)
			return;
		MainProcBase.procMgr.finishTransformSceneOut();
	}
	
	protected override void V_TransformSceneIn()
	{
		MainProcBase.procMgr.MainTitleTransformIn();
		MainProcBase.procMgr.finishTransformSceneIn();

		PlayerData.instance.educationMgr.CheckNeedEducation();
	}
	private void finishTransformSceneIn(){
		transformSceneCounter--;
		if(transformSceneCounter!=0)
			return;
		MainProcBase.procMgr.finishTransformSceneIn();

		PlayerData.instance.educationMgr.CheckNeedEducation();
	}

	#region EduTrigger
	/// <summary>
	/// Locks input under defaultKey and sets the page before starting, because UpgradePerform
	/// branches on _nowWnd.
	/// </summary>
	public void Edu_PerformUpgrade()
	{
		MainProcBase.procMgr.msgBoxWnd.SetBlackMask(false);
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_nowWnd = DefConst.CardInfoOpenWndType.CARDUPGRADE;
		Main.Instance.StartCoroutine( UpgradePerform() );
	}
	/// <summary>
	/// Plays the evolution effect on the evolution page without a server reply.
	/// </summary>
	public void Edu_PerformEvolve()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		MainProcBase.procMgr.msgBoxWnd.SetBlackMask(false);
		_nowWnd = DefConst.CardInfoOpenWndType.CARDEVOLUCTION;
		PlayCardEvolutionEffect();
	}
	#endregion
}
