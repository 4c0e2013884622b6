/*
 * Spawns a copy of ShowPrefab under StartTag and blinks it iTimes times. It then destroys the copy
 * after fDestroy seconds when that is positive, and invokes the caller's callback. The isPlaying
 * flag keeps the start trigger in Update from beginning a second run while one is active.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class ShowObjectRule : MonoBehaviour
{
    public GameObject ShowPrefab;
    public GameObject StartTag;
    public float fDuration_Appear;
    public float fDuration_Disappear;
    public bool forward;
    public int iTimes;
    public float fDestroy;

    public bool start = false;

    private float EFFECT_LAYER_TOP = 0.1f;
    private bool isPlaying = false;

    public delegate void CallBack();
    private event CallBack _callBack;
    void Update()
    {
        if (start)
        {
            if (!isPlaying)
            {
                StartCoroutine(Show());
            }
            start = false;
        }
    }
    public IEnumerator Show(CallBack callBack = null)
    {
        isPlaying = true; //控制效果
        GameObject _showPrefab = Instantiate(ShowPrefab) as GameObject;
        _showPrefab.SetActive(false);
        if (_showPrefab == null || StartTag == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _showPrefab.transform.parent = StartTag.transform;
        _showPrefab.transform.localPosition = new Vector3(0, 0, EFFECT_LAYER_TOP);
        _showPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
        float fDurationTime1 = 0;
        float fDurationTime2 = 0;

        // When forward is true, the copy shows for fDuration_Appear and then hides for
        // fDuration_Disappear. When false, it hides first and then shows, so the copy ends visible
        // instead of hidden. Example: 3 times with 0.2 and 0.1 takes 0.9 s.
        if (forward)
        {
            fDurationTime1 = fDuration_Appear;
            fDurationTime2 = fDuration_Disappear;
        }
        else
        {
            fDurationTime1 = fDuration_Disappear;
            fDurationTime2 = fDuration_Appear;
        }
        int timeTag = 0;

        // With iTimes at 0 the loop is skipped and the copy stays inactive.
        while (timeTag < iTimes)
        {
            _showPrefab.SetActive(forward);
            yield return new WaitForSeconds(fDurationTime1);
            _showPrefab.SetActive(!forward);
            yield return new WaitForSeconds(fDurationTime2);
            timeTag++;
        }

        if (fDestroy > 0)
        {
            GameObject.Destroy(_showPrefab, fDestroy);
        }
        _callBack = callBack;
        if (_callBack != null)
        {
            _callBack();
        }
        isPlaying = false; //控制效果
    }
}
