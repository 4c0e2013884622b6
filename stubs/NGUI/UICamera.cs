// Stand-in for NGUI: the UI event camera; events are delivered through Notify (no raycasts).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Touch or button of the event being handled: -1 is the left mouse button, -2 and -3 the
	/// others, 0 and up are touches.
	/// </summary>
	static public int currentTouchID = -1;

	/// <summary>
	/// What the last touch hit; taps delivered through Notify leave it as it was.
	/// </summary>
	static public RaycastHit lastHit;

	/// <summary>
	/// Layers whose objects take events; 0 takes none (input locked).
	/// </summary>
	public int eventReceiverMask = -1;

	/// <summary>
	/// Sends the event to every component of an active object by message (UIButton among them).
	/// </summary>
	static public void Notify (GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		bool touched = go.touched;
		go.touched = true;
		try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
		finally { go.touched = touched; }
	}
}
