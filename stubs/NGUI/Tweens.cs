// Stand-in for NGUI: tweens that advance with Time each frame and fire their finish callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of components that move on their own; time comes from Time here.
/// </summary>

public class IgnoreTimeScale : MonoBehaviour
{
}

/// <summary>
/// Moves an object to the position it is pulled to; only switched off by the game.
/// </summary>

public class SpringPosition : IgnoreTimeScale
{
}

public abstract class UITweener : IgnoreTimeScale
{
	public float delay = 0f;
	public float duration = 1f;

	/// <summary>
	/// Tweens of one group are played and reset together by the game's own code.
	/// </summary>
	public int tweenGroup = 0;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// When set, gets the message callWhenFinished (with the tween) at the end.
	/// </summary>
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mFactor = 0f;
	float mDirection = 1f;

	void Update ()
	{
		float delta = Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}

		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += (duration > 0f) ? mDirection * delta / duration : mDirection;

		if (mFactor >= 1f || mFactor <= 0f)
		{
			mFactor = Mathf.Clamp(mFactor, 0f, 1f);
			Sample(mFactor, true);

			// Switched off before the callbacks, so that a callback may play it again.
			enabled = false;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// Sets the tweened value for the given factor (0 to 1, linear).
	/// </summary>
	public void Sample (float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp(factor, 0f, 1f), isFinished);
	}

	/// <summary>
	/// Plays on from where the tween stands, toward the end (forward) or the start; the delay is
	/// waited again.
	/// </summary>
	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mStarted = false;
		enabled = true;
	}

	public void PlayForward () { Play(true); }

	/// <summary>
	/// Goes back to the start of the current direction and sets that value.
	/// </summary>
	public void Reset ()
	{
		mStarted = false;
		mFactor = (mDirection < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// The object's tween of this kind (added if missing), started anew over the given duration.
	/// </summary>
	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mStarted = false;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { position = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { scale = Vector3.Lerp(from, to, factor); }

	static public TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>
/// Fades the object's widget; by default from invisible to fully visible.
/// </summary>

public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	UIWidget mWidget;

	public float alpha
	{
		get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return (mWidget != null) ? mWidget.alpha : 0f; }
		set { if (mWidget == null) mWidget = GetComponent<UIWidget>(); if (mWidget != null) mWidget.alpha = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { alpha = from + (to - from) * factor; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	public Color color
	{
		get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return (mWidget != null) ? mWidget.color : Color.white; }
		set { if (mWidget == null) mWidget = GetComponent<UIWidget>(); if (mWidget != null) mWidget.color = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	static public TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
