/*
 * Shows a card's level, two numeric values and two skill panels in a bottom-anchored window, and
 * slides that window sideways in and out with HOTween. V_Create looks up the widgets and records
 * the resting position plus an end position 1000 units to the right. The setters fill the labels,
 * wrap skill descriptions with getLabelWithEscapeChar, and place the level labels after the skill
 * name. The slide methods share one TweenParms and one pending callback, so V_Create must run
 * before any of them, and a newer transition replaces the callback of an unfinished one.
 */
using UnityEngine;
using EldaTor;
using Holoville.HOTween;

public class CollectionInfoWnd : WndBase
{
    ProcCollectionInfo _parentProc;
    /// <summary>
    /// Pending callback for the running slide; set by transformSceneIn and transformSceneOut, and
    /// cleared just before it is invoked.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    private Color32 COLOR_YELLOW = new Color32( 255, 255, 150, 255 );
    private Color32 COLOR_BLUE = new Color32( 0, 234, 255, 255 );

    public PC newPC;

    GameObject baseInfo;
    GameObject bottomData;
    GameObject leftData;
    GameObject skillData;

    UILabel label_LV_Num, label_AC_Num, label_AK_Num;
    UILabel label_NSkill_Name, label_NSkill_LV , label_NSkill_EX, label_NSkill_ExtraLV ,label_NSkill_Title;
    UISprite sprite_NSkill_AT;

    UILabel label_SSkill_Name, label_SSkill_LV , label_SSkill_EX, label_SSkill_ExtraLV , label_SSkill_Title;
    UISprite sprite_SSkill_AT;

    /// <summary>
    /// Resting local position of the panel, captured in V_Create; transformSceneIn ends here and
    /// transformSceneOut starts here.
    /// </summary>
    Vector3 _startInfoDataPosition = Vector3.zero;
    Vector3 _endInfoDataPosition = Vector3.zero;

    /// <summary>
    /// Shared tween settings, created in V_Create only when the panel exists; the slide methods
    /// skip the tween while it is null.
    /// </summary>
    Holoville.HOTween.TweenParms tweenInfoData = null;

    public CollectionInfoWnd( ProcBase proc ) : base( proc )
    {
        _prefabName = "CollectionInfo_Bottom_Data";
        _anchor = UIAnchor.Side.Bottom;
        _bUIRoot = false;
        _pixelPerfect = false;

        // The as-cast leaves _parentProc null when proc is some other process type.
        _parentProc = _proc as ProcCollectionInfo;
    }

    protected override void V_Create()
    {
        // Each Find path must exist in the prefab; a missing child makes the following .gameObject
        // or GetComponent access throw.
        baseInfo = _panelGameObj.transform.Find( "BaseInfo" ).gameObject;
        bottomData = _panelGameObj.transform.Find( "BaseInfo/BottomData" ).gameObject;
        leftData = _panelGameObj.transform.Find( "BaseInfo/LeftData" ).gameObject;
        skillData = _panelGameObj.transform.Find( "BaseInfo/BottomData/SkillData" ).gameObject;

        label_LV_Num = leftData.transform.Find( "Label_LV_Num/Text" ).GetComponent<UILabel>();
        label_AC_Num = leftData.transform.Find( "Label_AC_Num/Text" ).GetComponent<UILabel>();
        label_AK_Num = leftData.transform.Find( "Label_AK_Num/Text" ).GetComponent<UILabel>();

        label_NSkill_Name = skillData.transform.Find( "Label_NSkill_Name/Text" ).GetComponent<UILabel>();
        label_NSkill_LV = skillData.transform.Find( "Label_NSkill_LV/Text" ).GetComponent<UILabel>();
        label_NSkill_EX = skillData.transform.Find( "Label_NSkill_EX/Text" ).GetComponent<UILabel>();
        label_NSkill_ExtraLV = skillData.transform.Find( "Label_NSkill_ExtraLV/Text" ).GetComponent<UILabel>();
        sprite_NSkill_AT = skillData.transform.Find( "Sprite_NSkill_Attribute" ).GetComponent<UISprite>();

        label_SSkill_Name = skillData.transform.Find( "Label_SSkill_Name/Text" ).GetComponent<UILabel>();
        label_SSkill_LV = skillData.transform.Find( "Label_SSkill_LV/Text" ).GetComponent<UILabel>();
        label_SSkill_EX = skillData.transform.Find( "Label_SSkill_EX/Text" ).GetComponent<UILabel>();
        label_SSkill_ExtraLV = skillData.transform.Find( "Label_SSkill_ExtraLV/Text" ).GetComponent<UILabel>();
        sprite_SSkill_AT = skillData.transform.Find( "Sprite_SSkill_Attribute" ).GetComponent<UISprite>();

        label_NSkill_Title = skillData.transform.Find( "Label_NSkill_Title/Text" ).GetComponent<UILabel>();
        // The two skill titles are set once here; the setters below never change them.
        label_NSkill_Title.text = DefConst.DefString.NormalSkill;
        label_SSkill_Title = skillData.transform.Find( "Label_SSkill_Title/Text" ).GetComponent<UILabel>();
        label_SSkill_Title.text = DefConst.DefString.SuperSkill;
        if( _panelGameObj != null )
        {
            tweenInfoData = new TweenParms();
            // The end position is the start shifted 1000 units along x with y and z kept, e.g. a
            // start of (0,-200,0) gives an end of (1000,-200,0).
            _startInfoDataPosition = _panelGameObj.transform.localPosition;
            _endInfoDataPosition = new Vector3( _panelGameObj.transform.localPosition.x + 1000f, _panelGameObj.transform.localPosition.y, _panelGameObj.transform.localPosition.z );
        }
    }

    protected override void V_Destroy()
    {
    }

    protected override void V_postVisible( bool bVisible )
    {
    }

    protected override bool V_OnNguiWndEvent( aNguiEvent e )
    {
        if ( MainBaseBehaviour.procMgr.IsLockInput() )
        {
            return false;
        }

        return false;
    }

    //為了跨Process用的設定
    public void setCardBaseData( int level , int ac , int ac_extra, int ak , int ak_extra )
    {
        // A level of zero or below is shown as 1, while ac and ak show their own value from zero
        // up and 1 only when negative; e.g. level 0, ac 0, ak -5 displays 1, 0, 1.
        if ( level > 0 )
        {
            label_LV_Num.text = level.ToString();
        }
        else
        {
            label_LV_Num.text = "1";
        }
        
        if ( ac >= 0 )
        {
            label_AC_Num.text = ac.ToString();
        }
        else
        {
            label_AC_Num.text = "1";
        }
        
        if ( ak >= 0 )
        {
            label_AK_Num.text = ak.ToString();
            
        }
        else
        {
            label_AK_Num.text = "1";
        }
    }

    public void setNSkillData( string nName, string nAT, string nInfo , int nLevel, int nExtraLv )
    {
        // An empty attribute name hides the icon; otherwise the string becomes the sprite name.
        if ( nAT != string.Empty )
        {
            sprite_NSkill_AT.enabled = true;
            sprite_NSkill_AT.spriteName = nAT;

        }
        else
        {
            sprite_NSkill_AT.enabled = false;
        }
        if( nInfo != string.Empty )
        {
            // Wraps the description at an estimated 480 units, treating the label's local x scale
            // as the width of every character.
            string infoString = getLabelWithEscapeChar( nInfo, "\n", label_NSkill_EX.transform.localScale.x, 480f );
            label_NSkill_EX.text = infoString;
        }
        else
        {
            // With no description, the slot shows the fixed learnable-skill text instead.
            label_NSkill_EX.text = DefConst.DefString.CanLearnSkill;
        }

        if ( nName != string.Empty )
        {
            label_NSkill_Name.text = nName;
        }
        else
        {
            label_NSkill_Name.text = string.Empty;
        }
        // Level and extra level appear only alongside a name, so an empty name clears all three
        // labels even when the numbers are positive.
        if ( nLevel > 0 && nName != string.Empty )
        {
            label_NSkill_LV.text = DefConst.DefString.LV + nLevel.ToString();
        }
        else
        {
            label_NSkill_LV.text = string.Empty;
        }
        if ( nExtraLv > 0 && nName != string.Empty )
        {
            label_NSkill_ExtraLV.text = "+" + nExtraLv.ToString();
        }
        else
        {
            label_NSkill_ExtraLV.text = string.Empty;
        }

        // Lays the labels out left to right from printed widths: with the name's parent at x 0 and
        // 120 wide, the level moves to 130, and a 40-wide level puts the extra level at 190. The
        // level must move first because the extra level reads its new position. With no name, the
        // previous positions are kept.
        if( label_NSkill_Name.text != string.Empty )
        {
            label_NSkill_LV.transform.parent.localPosition = new Vector3( label_NSkill_Name.transform.parent.localPosition.x + label_NSkill_Name.printedSize.x + 10f
                                                                        , label_NSkill_Name.transform.parent.localPosition.y
                                                                        , label_NSkill_Name.transform.parent.localPosition.z );
            label_NSkill_ExtraLV.transform.parent.localPosition = new Vector3( label_NSkill_LV.transform.parent.localPosition.x + label_NSkill_LV.printedSize.x + 20f
                                                                        , label_NSkill_LV.transform.parent.localPosition.y
                                                                        , label_NSkill_LV.transform.parent.localPosition.z );
        }
    }
    public void setSSkillData( string sName, string sAT, string sInfo , int sLevel, int sExtraLv )
    {
        // Same rules as setNSkillData, applied to the super-skill widgets.
        if ( sAT != string.Empty )
        {
            sprite_SSkill_AT.enabled = true;
            sprite_SSkill_AT.spriteName = sAT;

        }
        else
        {
            sprite_SSkill_AT.enabled = false;
        }
        if( sInfo != string.Empty )
        {
            string infoString = getLabelWithEscapeChar( sInfo, "\n", label_SSkill_EX.transform.localScale.x, 480f );
            label_SSkill_EX.text = infoString;
        }
        else
        {
            label_SSkill_EX.text = DefConst.DefString.CanLearnSkill;
        }

        if ( sName != string.Empty )
        {
            label_SSkill_Name.text = sName;
        }
        else
        {
            label_SSkill_Name.text = string.Empty;
        }
        if ( sLevel > 0 && sName != string.Empty )
        {
            label_SSkill_LV.text = DefConst.DefString.LV + sLevel.ToString();
        }
        else
        {
            label_SSkill_LV.text = string.Empty;
        }
        if ( sExtraLv > 0 && sName != string.Empty )
        {
            label_SSkill_ExtraLV.text = "+" + sExtraLv.ToString();
        }
        else
        {
            label_SSkill_ExtraLV.text = string.Empty;
        }

        if( label_SSkill_Name.text != string.Empty )
        {
            label_SSkill_LV.transform.parent.localPosition = new Vector3( label_SSkill_Name.transform.parent.localPosition.x + label_SSkill_Name.printedSize.x + 10f
                                                                        , label_SSkill_Name.transform.parent.localPosition.y
                                                                        , label_SSkill_Name.transform.parent.localPosition.z );
            label_SSkill_ExtraLV.transform.parent.localPosition = new Vector3( label_SSkill_LV.transform.parent.localPosition.x + label_SSkill_LV.printedSize.x + 20f
                                                                        , label_SSkill_LV.transform.parent.localPosition.y
                                                                        , label_SSkill_LV.transform.parent.localPosition.z );
        }
    }

    /// <summary>
    /// Builds a copy of str with escapeChar inserted after any character that pushes the running
    /// width past pixelMax, then restarts the count at zero. With oneCharPixel 30 and pixelMax 480,
    /// 16 characters reach exactly 480, so the break comes after the 17th (510). Every character
    /// counts the same width, and line breaks already in str do not reset the count. An empty str
    /// returns empty, and a per-character width of zero never breaks.
    /// </summary>
    public string getLabelWithEscapeChar( string str, string escapeChar, float oneCharPixel, float pixelMax)
    {
        string splitString = str;
        char[] strs = new char[splitString.Length];

        // The reader copies the characters into strs so the loop can index them.
        using ( System.IO.StringReader sr = new System.IO.StringReader( splitString ) )
        {
            sr.Read( strs, 0, splitString.Length );
        }
        string returnString = string.Empty;
        float pixelMax_ = pixelMax;
        float oneChar_ = oneCharPixel;
        float nowPixel = 0;
        
        for( int i = 0; i < splitString.Length; i++ )
        {
            returnString += strs[i];

            nowPixel += oneChar_;
            if( nowPixel > pixelMax_ )
            {
                returnString += escapeChar;
                nowPixel = 0;
            }
        }
        return returnString;
    }
    
    /// <summary>
    /// Reactivates the whole BaseInfo group.
    /// </summary>
    public void SetBottomDataObjVisible()
    {
        baseInfo.SetActive( true );
    }

    /// <summary>
    /// Puts the panel at the end position without animating, ready for transformSceneIn to slide it
    /// back.
    /// </summary>
    public void initTransformSceneIn()
    {
        if ( _panelGameObj != null && tweenInfoData != null )
        {
            _panelGameObj.transform.localPosition = _endInfoDataPosition;
        }
    }

    /// <summary>
    /// Snaps the panel to its resting position and tweens it to the end position over 0.5 seconds,
    /// calling cbFunc on completion. Without the panel or the tween settings it only logs, and the
    /// stored callback is never invoked.
    /// </summary>
    public void transformSceneOut( FuncPtr cbFunc = null )
    {
        _callBackFunc = cbFunc;

        if ( _panelGameObj != null && tweenInfoData != null )
        {
            _panelGameObj.transform.localPosition = _startInfoDataPosition;

            tweenInfoData.Prop( "localPosition", _endInfoDataPosition ).OnComplete( finishTransformSceneOut );

            HOTween.To( _panelGameObj.transform, 0.5f, tweenInfoData );
        }
        else
        {
            Debug.LogError( "WndCollectionInfo -> TransformSceneOut Error" );
        }
    }
    /// <summary>
    /// Mirror of transformSceneOut: starts from the end position and tweens back to the resting
    /// one.
    /// </summary>
    public void transformSceneIn( FuncPtr cbFunc = null )
    {
        _callBackFunc = cbFunc;

        if ( _panelGameObj != null && tweenInfoData != null )
        {
            _panelGameObj.transform.localPosition = _endInfoDataPosition;

            tweenInfoData.Prop( "localPosition", _startInfoDataPosition ).OnComplete( finishTransformSceneIn );

            HOTween.To( _panelGameObj.transform, 0.5f, tweenInfoData );
        }
        else
        {
            Debug.LogError( "WndCollectionInfo -> TransformSceneIn Error" );
        }
    }

    /// <summary>
    /// Clears the field before invoking, so a callback that starts another slide keeps its new
    /// callback instead of having it erased afterwards.
    /// </summary>
    private void finishTransformSceneIn()
    {
        if ( _callBackFunc != null )
        {
            FuncPtr cb = _callBackFunc;

            _callBackFunc = null;

            cb();
        }
    }
    /// <summary>
    /// Same hand-off as finishTransformSceneIn.
    /// </summary>
    private void finishTransformSceneOut()
    {
        if ( _callBackFunc != null )
        {
            FuncPtr cb = _callBackFunc;

            _callBackFunc = null;

            cb();
        }
    }

    public delegate void FuncPtr();
}
