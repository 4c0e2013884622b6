/*
 * Handles the server list window and the login handshake that follows a server pick. Show attaches
 * observers for simulated-token, login and service-error replies, and Hide detaches them.
 * _go_step_3 sets the server URL and logs in by name. Token replies then send a Login command or
 * store session data and start login.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using EldaTor;
using static DefConst;

public sealed class ProcServerList : ProcBase {
    private ServerListWnd _serverListWnd;

    protected override void V_Proc_Create() {
        bEnableAddWnd = true;
        _serverListWnd = new ServerListWnd(this);
        AddWnd("_serverListWnd", _serverListWnd);
        bEnableAddWnd = false;
    }
    
    protected override void V_Create_End() {
    }
    
    public override void ReadParamater(ArrayList tmpParList) {
    }
    
    public override void InitSetting() {
    }

    public override void Show() {
        _serverListWnd.visible = true;
        // Earlier links are dropped before the three below are attached.
        ObserverLinker_Destroy();
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.SimulateToken_reply).observer);
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.Login_reply).observer);
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.ServiceError_reply).observer);
    }
    
    public override void Hide() {
        _serverListWnd.visible = false;
        ObserverLinker_Destroy();
    }
    
    protected override void V_Proc_Destroy() {
    }
    
    protected override void V_OnNguiEvent( aNguiEvent e ) {
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
        if ( notifyKind == eSubjectKind.ON_SIMULATE_TOKEN )
        {
            // The `as` cast leaves sessionStr null when the first argument is not a string.
            string sessionStr = args[0] as string;
            using (CmdDeliver cdlvLogin = new CmdDeliver(eNetCmd_Shared.Login))
            {
                // The session is set inside the using block, before the command is disposed at the
                // block's end.
                cdlvLogin.JsonSet["session"] = sessionStr;
            }
        }
        else if (notifyKind == eSubjectKind.ON_GET_TOKEN)
        {
            // Stores the login type as the string "9" under "_dev/loginType".
            string loginType = 9.ToString();
            PlayerPrefsManager.SetPlayerPrefsData(loginType, "_dev/loginType");

            string url = args[0] as string;
            // The second argument must be a boxed int, or the cast throws.
            int key = (int)args[1];
            MainBaseBehaviour.netMgr.Session = url;
            MainBaseBehaviour.netMgr.PassKey = key;
            
            MainBaseBehaviour.procMgr.StartLogin();
        }
    }

    public void _go_step_3( string name, string server ){
        EldaTor.MainBaseBehaviour.procMgr.ShowLoadingCircle(DefString.NowLoading, false);
        // 切換網址.
        EldaTor.MainBaseBehaviour.netMgr.SetGameServerURL( server );
        // The server URL is set before the username login starts.
        EldaTor.LoginManager.LoginByUsername(name);
    }    
}
