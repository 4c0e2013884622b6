using UnityEngine;

/// <summary>
/// Sits on _GameEntry/2dGUIRoot and holds the design resolution that the screen layout is fitted
/// to (GameProcMgr.CalculateFullManualHeight).
/// </summary>
public class GameInfo : MonoBehaviour {
	public int width = 640;
	public int height = 960;
}
