/*
 * Spawns visual effects from the effect table or from named prefabs, parents them under a given
 * object, sets their depth and position, and schedules their destruction. CastEffect places a
 * stationary copy. CastEffectToTarget and CastEffectByName_ToTarget also tween the copy's world
 * position to a target with HOTween, then hand it to TweenComplete or to a caller-supplied
 * callback when the move ends. The static effectObjList records the copies made by CastEffect and
 * CastEffectToTarget so RemoveAllEffect can destroy whatever is still alive; copies from the
 * by-name methods are not recorded. GetAngle supplies the z rotation that aims moving effects.
 */
using UnityEngine;
using System.Collections.Generic;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class EffectManager
{
    /// <summary>
    /// An effect normally gets EFFECT_DEPTH_TOP plus EFFECT_DEPTH_ADJUST, which is 101. A ground
    /// effect instead gets nDepthRef plus jEFFECT_DEPTH_BACK, which is 99 with the default
    /// nDepthRef.
    /// </summary>
    private const int EFFECT_DEPTH_ADJUST = 1;
    private const int EFFECT_DEPTH_TOP = 100;
    private const int jEFFECT_DEPTH_BACK = -1;

    /// <summary>
    /// Local z offsets: EFFECT_LAYER_ADJUST shifts an effect 0.1 toward negative z from its
    /// computed layer, while EFFECT_LAYER_TOP puts it at z 0 in its parent.
    /// </summary>
    private static float EFFECT_LAYER_ADJUST = -0.1f;
    private static float EFFECT_LAYER_TOP = 0.0f;
    private static float EFFECT_LAYER_BACK = 7.0f;

    /// <summary>
    /// Copies made by CastEffect and CastEffectToTarget are appended here. Copies destroyed by
    /// their timer stay in the list as Unity null references until RemoveAllEffect clears it.
    /// </summary>
    static List<GameObject> effectObjList = new List<GameObject>();

    /// <summary>
    /// Looks up the effect row, plays its sound and clones the prefab. It parents the copy to
    /// Reference if one is given, otherwise to parent, and destroys it after fDestroyTime seconds.
    /// It returns silently when the row, prefab, parent or UIDepth_UJ component is missing.
    /// </summary>
    public static void CastEffect( int nEffectID, GameObject parent, int nMiro, float fDestroyTime, bool bGround = false, GameObject Reference = null, int nDepthRef = EFFECT_DEPTH_TOP )
    {

        Transform tfReferenceObj = null;
        Transform tfReferenceParent = null;
        if ( Reference != null ) {
            tfReferenceParent = Reference.transform;
        }

        // The int id is cast to uint for the table lookup, so a negative id such as -1 becomes
        // 4294967295.
        EffectRow effDef = DesignTableMgr.Instance.GetEffectData((uint)nEffectID);

        if ( effDef == null )
        {
            return;
        }

        // Get name and play sound effect
        string strSoundName = null;

        if ( strSoundName == string.Empty )
        {
            Debug.Log( effDef.filename + "sound name is empty" );
        }
        // The sound plays before the prefab is looked up, so it is heard even when the effect
        // prefab cannot be found.
        AudioMgr.Instance.Play2DSound( effDef.sound );

        GameObject objEffect = null;
        GameObject objNewEffect = null;
        // Asset-bundle builds take the prefab from the EffectObjectPoolMgr pool, which is filled
        // from downloaded bundles. Other builds look it up by name under "fx".
        if ( UjApplicationSetting.IsLoadFromAssetBundle )
        {
            objEffect = EffectObjectPoolMgr.instance.GetObject( effDef.filename ) as GameObject;
        }
        else
        {
            objEffect = WndBase.FindObjectDynamic( effDef.filename, "fx" );
        }

        if ( objEffect == null ) {
            return;
        }

        // The prefab is cloned so that only the copy is reparented, moved and later destroyed.
        objNewEffect = Object.Instantiate( objEffect ) as GameObject;

        effectObjList.Add( objNewEffect );

        if ( objNewEffect == null || parent == null ) {
            return;
        }
        // The copy stays inactive while its depth, parent and position are set, then appears once
        // all of them are applied.
        objNewEffect.SetActive( false );

        UIDepth_UJ uiDepth;
        uiDepth = objNewEffect.GetComponent<UIDepth_UJ>();
        if ( uiDepth == null ) {
            return;
        }

        // This default depth of 101 is replaced in the ground case below.
        uiDepth.depth = EFFECT_DEPTH_TOP + EFFECT_DEPTH_ADJUST;

        // A Reference object replaces parent as the transform parent, but parent must still be
        // non-null because of the earlier check.
        if ( tfReferenceParent != null )
            objNewEffect.transform.parent = tfReferenceParent;
        else
            objNewEffect.transform.parent = parent.transform;

        // Starting from the local origin, a ground effect with a Reference moves down by half the
        // Reference's local y scale. For example, a scale of 2 gives a local position of (0, -1,
        // 0). Without a Reference, its world y drops by 0.3 and its world z becomes 0.
        objNewEffect.transform.localPosition = new Vector3( 0, 0, 0 );
        if ( bGround ) {
            tfReferenceObj = objNewEffect.transform;

            if ( tfReferenceParent != null ) {
                objNewEffect.transform.localPosition = new Vector3( tfReferenceObj.localPosition.x, tfReferenceObj.localPosition.y - ( tfReferenceParent.localScale.y / 2 ), 0 );
            } else {
                objNewEffect.transform.position = new Vector3( tfReferenceObj.position.x, tfReferenceObj.position.y + -0.3f, 0 );
            }
            // Ground effects sit one step behind the reference depth: an nDepthRef of 100 gives
            // 99.
            uiDepth.depth = nDepthRef + jEFFECT_DEPTH_BACK;
        }

        objNewEffect.SetActive( true );

        // Unity destroys the copy fDestroyTime seconds later, unless RemoveAllEffect destroys it
        // first.
        Object.Destroy( objNewEffect, fDestroyTime );

        objNewEffect = null;
    }

    /// <summary>
    /// Loads and clones the effect the same way CastEffect does. The copy is aimed at target when
    /// bRotation is set, then tweened linearly in world x and y to target's position over Duration
    /// seconds. Its destruction is left to the completion handler, which receives fDestroyTime.
    /// </summary>
    public static void CastEffectToTarget( int nEffectID, GameObject parent, GameObject target, float Duration, bool bRotation, float fDestroyTime = 0, GameObject Reference = null, TweenDelegate.TweenCallbackWParms callback = null, object objArg = null, int nDepthRef = EFFECT_DEPTH_TOP )
    {
        
        // Unlike CastEffect, the Reference transform itself becomes the copy's parent.
        Transform tfReferenceObj = null;
        if ( Reference != null ) {
            tfReferenceObj = Reference.transform;
        }

        EffectRow effDef = DesignTableMgr.Instance.GetEffectData( (uint)nEffectID );

        if ( effDef == null )
        {
            return;
        }

        // Get name and play sound effect
        string strSoundName = null;

        if ( strSoundName == string.Empty )
        {
            Debug.Log( effDef.filename + "sound name is empty" );
        }
        AudioMgr.Instance.Play2DSound( effDef.sound );

        GameObject objEffect = null;
        GameObject objNewEffect = null;
        if ( UjApplicationSetting.IsLoadFromAssetBundle )
        {
            objEffect = EffectObjectPoolMgr.instance.GetObject( effDef.filename ) as GameObject;
        }
        else
        {
            objEffect = WndBase.FindObjectDynamic( effDef.filename, "fx" );
        }


        if ( objEffect == null ) {
            return;
        }

        objNewEffect = Object.Instantiate( objEffect ) as GameObject;


        effectObjList.Add( objNewEffect );
        objNewEffect.SetActive( false );

        if ( objNewEffect == null || parent == null ) {
            return;
        }

        UIDepth_UJ uiDepth;
        uiDepth = objNewEffect.GetComponent<UIDepth_UJ>();
        if ( uiDepth == null ) {
            return;
        }
        uiDepth.depth = EFFECT_DEPTH_TOP + EFFECT_DEPTH_ADJUST;
        if ( tfReferenceObj != null )
            objNewEffect.transform.parent = tfReferenceObj;
        else
            objNewEffect.transform.parent = parent.transform;

        // Local z is the negated sum of the absolute local z values of parent and target, plus
        // EFFECT_LAYER_ADJUST. For example, a parent z of 2 and a target z of -3 give -(2+3)-0.1 =
        // -5.1.
        objNewEffect.transform.localPosition = new Vector3( 0, 0, -( Mathf.Abs( parent.transform.localPosition.z ) + Mathf.Abs( target.transform.localPosition.z ) ) + EFFECT_LAYER_ADJUST );

        float fAngle = 0.0f;
        if ( bRotation ) {
            // When parent is mirrored on x (negative local x scale), the angle from GetAngle is
            // negated before it is applied as the z rotation.
            fAngle = GetAngle( parent.transform, target.transform );

            // for enemy
            if ( parent.transform.localScale.x < 0 )
            {
                fAngle *= -1;
            }

            objNewEffect.transform.localRotation = Quaternion.Euler( 0, 0, fAngle );
        }
        if ( parent.transform.localRotation.eulerAngles.y >= 180 )
            objNewEffect.transform.localPosition = new Vector3( objNewEffect.transform.localPosition.x, objNewEffect.transform.localPosition.x, parent.transform.localPosition.z );

        objNewEffect.SetActive( true );

        // The end point keeps the copy's current world z, so the tween moves it only in x and y.
        Vector3 vEndPosition = target.transform.position;
        vEndPosition = new Vector3( vEndPosition.x, vEndPosition.y, objNewEffect.transform.position.z );
        TweenParms tParams = new TweenParms();


        // The custom callback is used only when both callback and objArg are non-null; a callback
        // given without objArg is ignored. The callback's parms are {copy, objArg, fDestroyTime},
        // while TweenComplete gets {copy, fDestroyTime}.
        if ( callback != null && objArg != null )
        {
            tParams.Prop( "position", vEndPosition ).OnComplete( callback, new object[] { objNewEffect, objArg, fDestroyTime } ).Ease( EaseType.Linear );
        }
        else
        {
            tParams.Prop( "position", vEndPosition ).OnComplete( TweenComplete, new object[] { objNewEffect, fDestroyTime } ).Ease( EaseType.Linear );
        }

        HOTween.To( objNewEffect.transform, Duration, tParams );
    }

    // obj effect move to target position.
    public static void MoveObjToTarget( GameObject objEffect, GameObject EndTag, float fDuration, TweenDelegate.TweenCallbackWParms callback = null, float fDestroyTime = -1.0f, GameObject StartTag = null, int nDepthRef = EFFECT_DEPTH_TOP )
    {
        // Moves an existing object instead of a new copy, optionally starting from StartTag's
        // local position. With the default handler, the default fDestroyTime of -1 leaves the
        // object alive after the move.
        if ( objEffect == null || EndTag == null ) {
            return;
        }

        if ( StartTag != null ) {
            objEffect.transform.localPosition = new Vector3( StartTag.transform.localPosition.x, StartTag.transform.localPosition.y, StartTag.transform.localPosition.z );
        }

        Vector3 vEndPosition = EndTag.transform.position;
        vEndPosition = new Vector3( vEndPosition.x, vEndPosition.y, objEffect.transform.position.z );
        TweenParms tParams = new TweenParms();
        if ( callback != null ) {
            tParams.Prop( "position", vEndPosition ).OnComplete( callback, new object[] { objEffect, fDestroyTime } ).Ease( EaseType.Linear );
        } else {
            tParams.Prop( "position", vEndPosition ).OnComplete( TweenComplete, new object[] { objEffect, fDestroyTime } ).Ease( EaseType.Linear );
        }

        HOTween.To( objEffect.transform, fDuration, tParams );
    }

    public static void RemoveAllEffect()
    {
        string strObjName = string.Empty;
        // Destroys each entry that is still alive, then empties the list. Copies already destroyed
        // by their timer compare equal to null and are skipped.
        for ( int i = 0 ; i < effectObjList.Count ; i++ ) {
            if ( effectObjList[i] != null ) {
                strObjName += effectObjList[i].name + ",";
                Object.Destroy( effectObjList[i] );
            }
        }

        effectObjList.Clear();
        if ( string.IsNullOrEmpty( strObjName ) ) {
            return;
        }
    }

    /// <summary>
    /// Each flag resets one transform part on its own: position to zero, rotation to identity, or
    /// scale to one.
    /// </summary>
    public static void ResetObject( GameObject obj, bool bPosion, bool bRotation, bool bScale )
    {
        if ( obj == null ) {
            return;
        }

        if ( bPosion ) {
            obj.transform.localPosition = new Vector3( 0, 0, 0 );
        }
        if ( bRotation ) {
            obj.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
        }
        if ( bScale ) {
            // This restores scale 1.
            obj.transform.localScale = new Vector3( 1, 1, 1 );
        }
    }

    /// <summary>
    /// Converts target's world position into source's local space and returns atan2(y, x) in
    /// degrees, from -180 to 180. A target one unit above the source in that space gives 90; one
    /// unit to its left gives 180.
    /// </summary>
    public static float GetAngle( Transform transformSource, Transform transformTo )
    {
        float m_fTargetAngle = 0f;
        float m_fAngleAdd = 0f;
        Vector3 relativePos = transformTo.position;
        Vector3 vTo = transformSource.InverseTransformPoint( relativePos );
        {
            m_fTargetAngle = Mathf.Atan2( vTo.y, vTo.x ) * ( 180 / Mathf.PI ); // rotation-z
        }
        m_fAngleAdd = m_fTargetAngle + m_fAngleAdd;

        return m_fAngleAdd;
    }

    /// <summary>
    /// Default completion handler. parms[0] must be the moved object and parms[1] the destroy
    /// delay, which is read by parsing its string form. A negative delay, such as MoveObjToTarget's
    /// default of -1, leaves the object alive.
    /// </summary>
    public static void TweenComplete( TweenEvent e )
    {
        if ( e.parms.Length < 2 ) {
            return;
        }

        GameObject objEffect = e.parms[0] as GameObject;
        if ( objEffect == null ) {
            return;
        }

        float fDestroyTime = float.Parse( e.parms[1].ToString() );
        if ( fDestroyTime >= 0 ) {
            Object.Destroy( objEffect, fDestroyTime );
            e.parms[0] = null;
        }
    }

    /// <summary>
    /// Plays the default clip of the Animation component that GetComponentInChildren finds on obj
    /// or its children; does nothing if none is found.
    /// </summary>
    public static void PlayAnimat( GameObject obj )
    {
        Animation animat = null;
        if ( obj == null ) {
            return;
        }
        animat = obj.GetComponentInChildren<Animation>();

        if ( animat == null ) {
            return;
        }

        animat.Play();
    }

    /// <summary>
    /// Resets the scale of the transform that holds that Animation, which may be a child rather
    /// than obj itself.
    /// </summary>
    public static void ResizeAnimat( GameObject obj )
    {
        Animation animat = null;
        if ( obj == null ) {
            return;
        }
        animat = obj.GetComponentInChildren<Animation>();

        if ( animat == null ) {
            return;
        }
        animat.gameObject.transform.localScale = new Vector3( 1, 1, 1 );
    }

    /// <summary>
    /// Clones the object found at path and name and parents it to parent at local z -0.1 and unit
    /// scale. It schedules destruction after fDestroy seconds (2 by default) and returns the copy,
    /// or null if the source or parent is missing. No sound is played, the active state is left as
    /// cloned, and the copy is not added to effectObjList.
    /// </summary>
    public static GameObject CastEffectByName( string path, string name, GameObject parent, float fDestroy = 2.0f )
    {
        GameObject objEffect = null;
        GameObject objNewEffect = null;
        objEffect = WndBase.FindObjectDynamic( name, path );
        if ( objEffect == null ) {
            return null;
        }

        objNewEffect = Object.Instantiate( objEffect ) as GameObject;

        if ( objNewEffect == null || parent == null ) {
            return null;
        }

        Object.Destroy( objNewEffect, fDestroy );
        objNewEffect.transform.parent = parent.transform;
        objNewEffect.transform.localPosition = new Vector3( 0, 0, EFFECT_LAYER_ADJUST );

        objNewEffect.transform.localScale = new Vector3( 1, 1, 1 );
        return objNewEffect;
    }

    /// <summary>
    /// The source is a child of target found at path plus "/" plus name; for example, "fx" and
    /// "hit" search "fx/hit". The copy is placed like in CastEffectByName, then activated
    /// explicitly so it shows even if the source child was inactive.
    /// </summary>
    public static GameObject CastEffectFromTarget( string path, string name, GameObject parent, GameObject target, float fDestroy = 2.0f, int nDepthRef = EFFECT_DEPTH_TOP )
    {
        GameObject objEffect = null;
        GameObject objNewEffect = null;
        // FindChild returns null when the path is missing, and then no effect is made.
        Transform tfChild = target.transform.FindChild( path + "/" + name );
        objEffect = tfChild != null ? tfChild.gameObject : null;
        if ( objEffect == null ) {
            return null;
        }

        objNewEffect = Object.Instantiate( objEffect ) as GameObject;

        if ( objNewEffect == null || parent == null ) {
            return null;
        }

        Object.Destroy( objNewEffect, fDestroy );
        objNewEffect.transform.parent = parent.transform;
        objNewEffect.transform.localPosition = new Vector3( 0, 0, EFFECT_LAYER_ADJUST );
        objNewEffect.transform.localScale = new Vector3( 1, 1, 1 );

        objNewEffect.SetActive( true );
        return objNewEffect;
    }

    /// <summary>
    /// By-name counterpart of CastEffectToTarget: there is no table row or sound, the copy sits at
    /// local z EFFECT_LAYER_TOP with unit scale, and its angle is not mirrored. The same tween and
    /// callback rules apply.
    /// </summary>
    public static void CastEffectByName_ToTarget( string path, string name, GameObject parent, GameObject target, float Duration, bool bRotation, float fDestroyTime, TweenDelegate.TweenCallbackWParms callback = null, object objArg = null )
    {
        GameObject objEffect = null;
        GameObject objNewEffect = null;
        objEffect = WndBase.FindObjectDynamic( name, path );
        if ( objEffect == null ) {
            return;
        }

        objNewEffect = Object.Instantiate( objEffect ) as GameObject;
        objNewEffect.SetActive( false );

        if ( objNewEffect == null || parent == null ) {
            return;
        }
        objNewEffect.transform.parent = parent.transform;
        objNewEffect.transform.localPosition = new Vector3( 0, 0, EFFECT_LAYER_TOP );
        objNewEffect.transform.localScale = new Vector3( 1, 1, 1 );

        float fAngle = 0.0f;
        if ( bRotation ) {
            fAngle = GetAngle( parent.transform, target.transform );
            objNewEffect.transform.localRotation = Quaternion.Euler( 0, 0, fAngle );
        }
        objNewEffect.SetActive( true );

        Vector3 vEndPosition = target.transform.position;
        vEndPosition = new Vector3( vEndPosition.x, vEndPosition.y, objNewEffect.transform.position.z );
        TweenParms tParams = new TweenParms();

        if ( callback != null && objArg != null ) {
            tParams.Prop( "position", vEndPosition ).OnComplete( callback, new object[] { objNewEffect, objArg, fDestroyTime } ).Ease( EaseType.Linear );
        } else {
            tParams.Prop( "position", vEndPosition ).OnComplete( TweenComplete, new object[] { objNewEffect, fDestroyTime } ).Ease( EaseType.Linear );
        }

        HOTween.To( objNewEffect.transform, Duration, tParams );
    }
}

/// <summary>
/// Holds a single float in a reference type.
/// </summary>
class Effect_Param_Float
{
    public float fValue;

    public Effect_Param_Float( float fv )
    {
        fValue = fv;
    }
}
