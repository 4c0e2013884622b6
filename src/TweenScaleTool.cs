using UnityEngine;

/// <summary>
/// Pops an object in (scale 0 to 1, shown first) or out (scale 1 to 0, hidden after) with NGUI's
/// TweenScale, then calls back.
/// </summary>
public static class TweenScaleTool
{
	public delegate void TweenScaleCallback();

	public static void TweenScaleShow(GameObject gobj, float duration, TweenScaleCallback cb_)
	{
		gobj.SetActive(true);
		gobj.transform.localScale = Vector3.zero;
		Play(gobj, duration, Vector3.one, delegate
		{
			if (cb_ != null)
			{
				cb_();
			}
		});
	}

	public static void TweenScaleHide(GameObject gobj, float duration, TweenScaleCallback cb_)
	{
		Play(gobj, duration, Vector3.zero, delegate
		{
			gobj.SetActive(false);
			if (cb_ != null)
			{
				cb_();
			}
		});
	}

	/// <summary>
	/// A duration of 0 or less sets the scale at once and finishes there.
	/// </summary>
	private static void Play(GameObject gobj, float duration, Vector3 scale, EventDelegate.Callback onFinished)
	{
		TweenScale tween = TweenScale.Begin(gobj, duration, scale);
		if (duration <= 0f)
		{
			onFinished();
			return;
		}
		EventDelegate.Set(tween.onFinished, onFinished);
	}
}
