using UnityEngine;

/// <summary>
/// Fades all widgets under its object together: from AlphaStart toward AlphaEnd, starting Delay
/// seconds in and taking Duration seconds. The owner steps the fade itself (SetAlpha each frame
/// with GetAlphaRange per second).
/// </summary>
public class ChildsColor : MonoBehaviour
{
	public float AlphaStart = 0f;
	public float AlphaEnd = 1f;
	public float Delay = 0f;
	public float Duration = 1f;

	private float _alpha = 0f;

	public void InitAlpha()
	{
		SetAlpha(AlphaStart);
	}

	public float GetAlpha()
	{
		return _alpha;
	}

	/// <summary>
	/// Alpha change per second.
	/// </summary>
	public float GetAlphaRange()
	{
		return (AlphaEnd - AlphaStart) / Duration;
	}

	public void SetAlpha(float alpha)
	{
		_alpha = alpha;
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = alpha;
		}
	}
}
