using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Moves things to EndTag over fDuration: an object of the scene (MoveToTarget), or a copy of
/// MovePrefab shot from StartTag (ShootTarget), whose finish callback gets the copy and
/// fDestroyTime.
/// </summary>
public class MoveObjectRule : MonoBehaviour
{
	public GameObject MovePrefab;
	public GameObject StartTag;
	public GameObject EndTag;
	public float fDuration;
	public float fDelayBeforePlay;
	public float fDestroyTime;
	/// <summary>
	/// How long the whole shot lasts, which callers wait for.
	/// </summary>
	public float fCurrentAnimatLift = 3.0f;

	private float EFFECT_LAYER_TOP = 0.1f;

	/// <summary>
	/// Only x and y follow EndTag; the object keeps its own depth.
	/// </summary>
	public void MoveToTarget(GameObject moveObj)
	{
		Vector3 targetPosition = EndTag.transform.position;
		targetPosition = new Vector3(targetPosition.x, targetPosition.y, moveObj.transform.position.z);
		HOTween.To(moveObj.transform, fDuration, new TweenParms().Prop("position", targetPosition));
	}

	public IEnumerator ShootTarget(TweenDelegate.TweenCallbackWParms callback)
	{
		yield return new WaitForSeconds(fDelayBeforePlay);

		GameObject moveObj = Instantiate(MovePrefab) as GameObject;
		moveObj.transform.parent = StartTag.transform;
		moveObj.transform.localPosition = new Vector3(0, 0, EFFECT_LAYER_TOP);
		moveObj.transform.localScale = new Vector3(1f, 1f, 1f);
		moveObj.SetActive(true);

		Vector3 targetPosition = EndTag.transform.position;
		targetPosition = new Vector3(targetPosition.x, targetPosition.y, moveObj.transform.position.z);
		HOTween.To(moveObj.transform, fDuration, new TweenParms().Prop("position", targetPosition).OnComplete(callback, moveObj, fDestroyTime));
	}
}
