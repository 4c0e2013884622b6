/// <summary>
/// Builds and sends login network commands, each as a CmdDeliver or BatchCmdDeliver whose JsonSet
/// fields are filled inside a using block. The constructor subscribes to the RequestHashedAccountId
/// reply. When that reply arrives as a Bookmark notification, the account and player ids are saved
/// and LoginByHashedAccountId is sent at once, so a hashed-id request chains into a login. The
/// session and passkey setters write into the static MainBaseBehaviour.netMgr, which exists only
/// after MainBaseBehaviour.Awake.
/// </summary>
public class LoginManagerNetworkAgent : EldaTor.NetObserverLinker, ILoginManagerNetworkAgent
{
    public LoginManagerNetworkAgent ()
    {
        attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(EldaTor.eNetCmd_Shared.RequestHashedAccountId_reply).observer);
    }
    
    /// <summary>
    /// Returns 1; the value is sent as the os field or packed into session strings.
    /// </summary>
    public static int getOsCode()
    {
        int osCode = 0;
        osCode = 1;
        return osCode;
    }
    
    public void SetConnSession(string session)
    {
        EldaTor.MainBaseBehaviour.netMgr.Session = session;
    }
    
    public void SetConnPasskey(int passkey)
    {
        EldaTor.MainBaseBehaviour.netMgr.PassKey = passkey;
    }
    
    protected override void onNetReplySubjectNotify(EldaTor.UjSubject suject, eSubjectKind notifyKind, System.Collections.ArrayList args)
    {
        // Other notification kinds are ignored; args[0] is taken as the account id and args[1] as
        // the player id, both cast to string.
        if (notifyKind == eSubjectKind.Bookmark)
        {
            string accountId = (string)args[0];
            string playerId = (string)args[1];
            string deviceId = EldaTor.LoginManager.GetDeviceId();
            EldaTor.LoginManager.SaveInfoForLogin(accountId, playerId);
            this.LoginByHashedAccountId(accountId, playerId, deviceId);
        }
    }
    
    public void RequestHashedAccountId(string deviceId, bool forceCreateAccount)
    {
        using (EldaTor.CmdDeliver cmdDeliver = new EldaTor.CmdDeliver(EldaTor.eNetCmd_Shared.RequestHashedAccountId))
        {
            cmdDeliver.JsonSet["session"] = deviceId;
            // f is "1" when forceCreateAccount is true and "0" otherwise; regid falls back to
            // NOREGID when no PushRegId is stored.
            cmdDeliver.JsonSet["f"] = ((!forceCreateAccount) ? "0" : "1");
            cmdDeliver.JsonSet["os"] = LoginManagerNetworkAgent.getOsCode();
            cmdDeliver.JsonSet["regid"] = UnityEngine.PlayerPrefs.GetString("PushRegId", "NOREGID");
        }
    }
    
    public void RequestHashedAccountIdBySns(string deviceId, PlatformDefinition platformId, string token)
    {
        using (EldaTor.CmdDeliver cmdDeliver = new EldaTor.CmdDeliver(EldaTor.eNetCmd_Shared.RequestHashedAccountIdBySns))
        {
            int osCode = LoginManagerNetworkAgent.getOsCode();
            string regId = UnityEngine.PlayerPrefs.GetString("PushRegId", "NOREGID");
            // Everything goes into one comma-separated session string in the order device,
            // platform number, os code, reg id, token; for example device d, platform 2 and token
            // t give d,2,1,NOREGID,t when no reg id is stored.
            cmdDeliver.JsonSet["session"] = string.Concat(new object[]
            {
                deviceId,
                ",",
                (int)platformId,
                ",",
                osCode,
                ",",
                regId,
                ",",
                token
            });
        }
    }
    
    public void LoginByHashedAccountId(string accountId, string playerId, string deviceId)
    {
        using (EldaTor.CmdDeliver cmdDeliver = new EldaTor.CmdDeliver(EldaTor.eNetCmd_Shared.LoginByHashedAccountId))
        {
            cmdDeliver.JsonSet["session"] = deviceId;
            cmdDeliver.JsonSet["0"] = accountId;
            cmdDeliver.JsonSet["1"] = playerId;
            cmdDeliver.JsonSet["os"] = LoginManagerNetworkAgent.getOsCode();
        }
    }
    
    public void RequestBindPlatform(string deviceId, PlatformDefinition platformId, string token, EldaTor.LoginManager.BindOption option = EldaTor.LoginManager.BindOption.NO_REPLACE)
    {
        using (EldaTor.BatchCmdDeliver batchCmdDeliver = new EldaTor.BatchCmdDeliver(EldaTor.eNetCmd_Shared.RequestBindPlatform, true, false))
        {
            // Session holds device, platform number, bind option number and token,
            // comma-separated; the option defaults to NO_REPLACE.
            batchCmdDeliver.JsonSet["session"] = string.Concat(new object[]
            {
                deviceId,
                ",",
                (int)platformId,
                ",",
                (int)option,
                ",",
                token
            });
        }
    }
    
    public void QuickLogin(string deviceId, string playerId)
    {
        using (EldaTor.CmdDeliver cmdDeliver = new EldaTor.CmdDeliver(EldaTor.eNetCmd_Shared.QuickLogin))
        {
            UnityEngine.Debug.Log("net comm QuickLogin <<<<<<<<<");
            // Device id and player id are joined by a comma.
            cmdDeliver.JsonSet["session"] = deviceId + "," + playerId;
        }
    }
}
