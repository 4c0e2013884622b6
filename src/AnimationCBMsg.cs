using UnityEngine;

/// <summary>
/// Receives the animation events of the shop's card draw animation and passes them on to the
/// delegates the window adds: one when a big card has been shown, one when the icon grid is done.
/// </summary>
public class AnimationCBMsg : MonoBehaviour
{
	public delegate void CallBack();

	public CallBack performanceBigCardEnd;
	public CallBack performanceIconEnd;

	// 動畫事件: 大卡表演結束
	public void PerformanceBigCardEnd()
	{
		if (performanceBigCardEnd != null)
		{
			performanceBigCardEnd();
		}
	}

	// 動畫事件: 小圖示表演結束
	public void PerformanceIconEnd()
	{
		if (performanceIconEnd != null)
		{
			performanceIconEnd();
		}
	}
}
