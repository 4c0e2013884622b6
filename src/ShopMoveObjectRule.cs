/*
 * Spawns a copy of MovePrefab at StartTag and moves it with HOTween to CenterTag, then on to
 * EndTag. A completion handler then receives the copy and fDestroyTime. Setting start makes Update
 * run Move once and clear the flag, and Move can also be started directly with a custom callback.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ShopMoveObjectRule : MonoBehaviour
{
    public GameObject MovePrefab;
    public GameObject StartTag;
    public GameObject CenterTag;
    public GameObject EndTag;
    public float fDuration_StartToCenter;
    public float fDuration_CenterToEnd;
    public float fDuration_StopAtCenter;
    public float fDelayBeforePlay;
    public float fDestroyTime;
    public bool start = false;
    public float fCurrentAnimatLift = 3.0f;

    private float EFFECT_LAYER_TOP = 0.1f;
    void Update()
    {
        if (start)
        {
            StartCoroutine(Move());
            start = false;
        }
    }
    public IEnumerator Move(TweenDelegate.TweenCallbackWParms callback = null)
    {
        yield return new WaitForSeconds(fDelayBeforePlay);
        if (MovePrefab == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        GameObject _movePrefab = Instantiate(MovePrefab) as GameObject;
        _movePrefab.SetActive(false);
        if (_movePrefab == null || StartTag == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Parenting to StartTag with local x and y at zero starts the copy on the tag, with local
        // z set to EFFECT_LAYER_TOP.
        _movePrefab.transform.parent = StartTag.transform;
        _movePrefab.transform.localPosition = new Vector3(0, 0, EFFECT_LAYER_TOP);
        _movePrefab.transform.localScale = new Vector3(1f, 1f, 1f);
        _movePrefab.SetActive(true);
        Vector3 TargetPosition = Vector3.zero;
        TweenParms tween = null;
        TargetPosition = CenterTag.transform.position;
        // Only x and y follow the target, and z stays at the copy's current world z.
        TargetPosition = new Vector3(TargetPosition.x, TargetPosition.y, _movePrefab.transform.position.z);
        tween = new TweenParms().Prop("position", TargetPosition);
        HOTween.To(_movePrefab.transform, fDuration_StartToCenter, tween);

        // This wait starts along with the first tween, so it includes the travel time. A value
        // below fDuration_StartToCenter starts the second leg before the first one ends.
        yield return new WaitForSeconds(fDuration_StopAtCenter);
        TargetPosition = EndTag.transform.position;
        TargetPosition = new Vector3(TargetPosition.x, TargetPosition.y, _movePrefab.transform.position.z);
        tween = new TweenParms();
        if (callback != null)
        {
            tween.Prop("position", TargetPosition).OnComplete(callback, _movePrefab, fDestroyTime);
        }
        else
        {
            tween.Prop("position", TargetPosition).OnComplete(TweenComplete, _movePrefab, fDestroyTime);
        }
        HOTween.To(_movePrefab.transform, fDuration_CenterToEnd, tween);
    }
    public void TweenComplete(TweenEvent e)
    {
        // Expects parms as [object, delay]. The delay is read back through ToString and
        // float.Parse, and a delay of zero or less leaves the object in place.
        if (1 >= e.parms.Length)
        {
            return;
        }
        GameObject destoryObject = e.parms[0] as GameObject;
        if (destoryObject == null)
        {
            return;
        }
        float fDestoryTime = float.Parse(e.parms[1].ToString());
        if (fDestoryTime > 0)
        {
            GameObject.Destroy(destoryObject, fDestoryTime);
        }
    }
}
