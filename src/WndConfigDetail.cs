/*
 * Shows a popup board with a text body and up to two buttons over a full-screen black cover;
 * ProcConfig sizes and places them through the setters. SetPanelSize shows the cover, and a click
 * on either button hides it and passes the button's suffix to ProcConfig.OnUseWndDetail.
 */
using System;

using UnityEngine;
using EldaTor;


public class WndConfigDetail : WndBase
{
    ProcConfig _parentProc;

    private ProcConfig.WindowType nowType;

    GameObject _BGPanel;
    GameObject _btn_Func_1 , _btn_Func_2 ;
    GameObject _dataContext;

    //background
    UISprite _sp_BG;
    UISprite _sp_Frame;
    UISprite _sp_Func_1 , _sp_Func_2;
    
    UILabel _label_Context;
    UILabel _label_Func_1 , _label_Func_2;

    public WndConfigDetail( ProcBase proc ) : base( proc )
    {
        _prefabName = "Config_PopUp";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcConfig;
    }

    protected override void V_Create()
    {
        _BGPanel = _panelGameObj.transform.Find( "InfoBoard" ).gameObject;
        _sp_BG = _BGPanel.transform.Find( "Bg/Background" ).GetComponent<UISprite>();
        _sp_Frame = _BGPanel.transform.Find( "Frame" ).GetComponent<UISprite>();

        //button
        _btn_Func_1 = _panelGameObj.transform.Find( "InfoBoard/BtnFunc1" ).gameObject;
        _btn_Func_2 = _panelGameObj.transform.Find( "InfoBoard/BtnFunc2" ).gameObject;

        _dataContext = _panelGameObj.transform.Find( "InfoBoard/Context" ).gameObject;
        
        _sp_Func_1 = _btn_Func_1.transform.Find( "Background" ).gameObject.GetComponent<UISprite>();
        _sp_Func_2 = _btn_Func_2.transform.Find( "Background" ).gameObject.GetComponent<UISprite>();

        //label
        _label_Context = _dataContext.GetComponent<UILabel>();
        _label_Func_1 = _btn_Func_1.transform.Find( "Label" ).GetComponent<UILabel>();
        _label_Func_2 = _btn_Func_2.transform.Find( "Label" ).GetComponent<UILabel>();

    }
    protected override void V_postVisible( bool bVisible )
    {
    }
    protected override bool V_OnNguiWndEvent( aNguiEvent e )
    {
        // Buttons are recognised by name; Substring(7) drops the "BtnFunc" prefix, so BtnFunc2
        // reports "2". Every event is reported as handled by returning true.
        if( e.eventType == NguiEventType.onClick && e.fromGameObj.name.Contains( "BtnFunc") )
        {
            MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
            _parentProc.OnUseWndDetail( e.fromGameObj.name.Substring(7) );
        }

        return true;
    }
    /// <summary>
    /// size holds width, then height. The tiled background keeps its sprite's own height, and its
    /// parent is scaled vertically instead: with a sprite 100 high and size {600, 300}, the ratio
    /// is 3, the background is 600 by 100 at y scale 3, and the frame becomes 630 by 330.
    /// </summary>
    public void SetPanelSize( int[] size, Vector3 pos )
    {
        string Name = "popupBg_tiled";

        float ratio = (float)size[1] / (float)_sp_BG.atlas.GetSprite( Name ).height;

        _sp_BG.width = size[0];
        _sp_BG.height = _sp_BG.atlas.GetSprite( Name ).height;
        _sp_BG.gameObject.transform.parent.localScale = new Vector3( 1f, ratio, 1f);
        _sp_Frame.width = _sp_BG.width + 30;
        _sp_Frame.height = (int)( _sp_BG.height * ratio + 30 );


        _BGPanel.transform.localPosition = pos;

        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover( _sp_BG.gameObject, 0.5f, true );

    }
    public void SetContext( string name )
    {
        _label_Context.text = name;
    }

    /// <summary>
    /// Deactivates the first button; the string overload shows it again.
    /// </summary>
    public void SetBtnFunc_1( bool visible )
    {
        _btn_Func_1.SetActive( false );
    }
    /// <summary>
    /// Shows the button with the given text and position; without a size it uses 250 by 72,
    /// otherwise size[0] by size[1].
    /// </summary>
    public void SetBtnFunc_1( string text, Vector3 pos, int[] size = null )
    {
        _btn_Func_1.SetActive( true );

        _label_Func_1.text = text;
        _btn_Func_1.transform.localPosition = pos;
        
        if( size == null )
        {
            _sp_Func_1.width = 250;
            _sp_Func_1.height = 72;
        }
        else
        {
            _sp_Func_1.width = size[0];
            _sp_Func_1.height = size[1];
        }

    }

    public void SetBtnFunc_2( bool visible )
    {
        _btn_Func_2.SetActive( false );
    }
    /// <summary>
    /// Same as SetBtnFunc_1, for the second button.
    /// </summary>
    public void SetBtnFunc_2( string text, Vector3 pos, int[] size = null )
    {
        _btn_Func_2.SetActive( true );

        _label_Func_2.text = text;
        _btn_Func_2.transform.localPosition = pos;
        
        if( size == null )
        {
            _sp_Func_2.width = 250;
            _sp_Func_2.height = 72;
        }
        else
        {
            _sp_Func_2.width = size[0];
            _sp_Func_2.height = size[1];
        }
    }
}
