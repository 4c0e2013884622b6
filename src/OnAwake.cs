/*
 * Each time the object is enabled, restarts forward every tween in group 1 under it.
 */
using UnityEngine;


public class OnAwake : MonoBehaviour {
	
	void  OnEnable  (){
		UITweener[] UITs = gameObject.GetComponentsInChildren<UITweener>();
		foreach(UITweener UIT in UITs)
		{
			if(UIT.tweenGroup==1)
			{
				UIT.Reset();
				UIT.Play(true);
			}
			
		}
	}
}
