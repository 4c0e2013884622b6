/*
 * Clears the attached particle system and its children whenever this component is disabled, so no
 * particles remain.
 */
using UnityEngine;  
  
public class particleStop : MonoBehaviour {  
  
    private ParticleSystem pSystem;  
  
    // Use this for initialization  
    void Start () {  
        pSystem = GetComponent<ParticleSystem>();  
	}  
  
    void OnDisable () {  
        if (pSystem != null)  
        {  
            pSystem.Clear(true);  
        }  
    }    
}  
