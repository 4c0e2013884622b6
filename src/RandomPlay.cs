/*
 * When enabled, collects its child tweeners; every 0.4 seconds, for 1000 rounds, it restarts those
 * whose group matches a random number.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EldaTor;

public class RandomPlay : MonoBehaviour {

    int RandomNum;
	UITweener[] tweens;
	
	//MAIN
	void OnEnable () {
		tweens = this.GetComponentsInChildren<UITweener>();
		StartCoroutine(WaitAndPlay());
        
	}

	IEnumerator WaitAndPlay()
	{
		for(int i = 0; i < 1000; i++)
		{
				yield return new WaitForSeconds(0.4f);
				// The integer Random.Range excludes its maximum, so the groups drawn are 11
				// through 18.
				RandomNum = Random.Range(11, 19);
				foreach(UITweener tw in tweens)
				{
					if(tw.tweenGroup == RandomNum)
					{
						tw.Reset();
						tw.Play(true);
					}
				}
			
		}
	}

}
