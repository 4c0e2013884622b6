/*
 * Data component that carries an integer key and a string key; its Start and Update do nothing.
 */
using UnityEngine;

public class KeyDataScript : MonoBehaviour {

	public int key;
    public string stringKey;


	void Start () {

	}
	
	void Update () {
	
	}
}
