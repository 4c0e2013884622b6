using UnityEngine;

/// <summary>
/// Tween the object's local rotation.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Rotation360")]
public class TweenRotation360 : UITweener
{
	/// <summary>
	/// Turns to make per axis over a full tween, not an angle: 1 on z is one full 360-degree spin,
	/// 0.5 is half.
	/// </summary>
	public Vector3 from;
    Transform mTrans;
    Vector3 OrgRotate;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Quaternion rotation
	{
        get { return cachedTransform.localRotation; }
        set { cachedTransform.localRotation = value; }
	}

    void Start()
    {
        // Base rotation is read in Start and in Begin; other later changes to the starting
        // rotation are not picked up.
        OrgRotate = this.transform.localRotation.eulerAngles;
    }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate(float factor, bool isFinished) 
    { 
        // Adds factor times 360 times from to the base rotation on each axis, so at factor 0.25
        // with from.z = 2 it has turned 180 degrees.
        cachedTransform.localRotation = Quaternion.Euler(OrgRotate.x + from.x * 360 * factor, OrgRotate.y + from.y * 360 * factor, OrgRotate.z + from.z * 360 * factor); 
    }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenRotation360 Begin (GameObject go, float duration, Quaternion rot)
	{
		TweenRotation360 comp = UITweener.Begin<TweenRotation360>(go, duration);
		// Sets the turn count from the current pose to rot, converting the degree difference into
		// turns.
		comp.OrgRotate = comp.rotation.eulerAngles;
		comp.from = (rot.eulerAngles - comp.OrgRotate) / 360f;
		
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
