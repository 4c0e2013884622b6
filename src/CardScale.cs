using UnityEngine;

public class CardScale : MonoBehaviour {
    /// <summary>
    /// One scale per tag from 0 to 5. The default of 1 leaves the card at its normal size.
    /// </summary>
    public float[] _scale = {1f,1f,1f,1f,1f,1f};

    public float GetCardScale(int nTag)
    {
        // Tags outside 0 to 5, or past the end of a shorter or null array, fall back to scale 1.
        if ( nTag < 0 || nTag >= 6 || _scale == null || nTag >= _scale.Length)
            return 1f;

        return _scale[nTag];

    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
