/*
 * Optionally overrides the material's render queue, then plays the default clip of the Animation
 * component after startTime seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimationSetting : MonoBehaviour
{
    public float startTime;
    public bool renderQueueOn = false;
    public int renderQueue = 3100;

    void Start()
    {
        if (renderQueueOn)
        {
            renderer.material.renderQueue = renderQueue;
        }
        StartCoroutine("StartCo");
    }

    IEnumerator StartCo()
    {
        yield return new WaitForSeconds(startTime);
        animation.Play();
    }
}
