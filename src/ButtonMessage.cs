/*
 * Data component that carries an integer ID and a string value for a button object.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
	public int buttonID;
	public string buttonData;

}
