/*
 * A tweener that records when its own play finishes, so that ResetAll can then reset, once, every
 * other child tweener in targetGroup.
 */
using UnityEngine;

public class TweenResetAllChildInGroup : UITweener {
	UITweener[] tweens;
	public int targetGroup;
	bool doOnce;
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		if(isFinished){
			doOnce = true;
		}
	}
	
	public void ResetAll(){
		// doOnce becomes true only when this tween finishes, so ResetAll acts at most once per
		// finished play.
		if(false == doOnce){
			return ;
		}
		doOnce = false;
		foreach(UITweener tw in tweens)
		{
			if(tw == this){
				continue;
			}
			if(tw.tweenGroup == targetGroup){
				tw.Reset();
			}
		}
		doOnce = false;
	}
	
	void Awake(){
		doOnce = false;
		// Collected once in Awake, including inactive children.
		tweens = this.gameObject.GetComponentsInChildren<UITweener>(true);
	}
}
