/*
 * Data component that carries one string key; its Start and Update do nothing.
 */
using UnityEngine;

public class StringDataScript : MonoBehaviour {

	public string key;


	void Start () {

	}
	
	void Update () {
	
	}
}
