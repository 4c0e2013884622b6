/// <summary>
/// What LoginManager and the login replies need from the game's login network agent.
/// </summary>
public interface ILoginManagerNetworkAgent
{
    void SetConnSession(string session);
    void SetConnPasskey(int passkey);
    void RequestHashedAccountId(string deviceId, bool forceCreateAccount);
    void RequestHashedAccountIdBySns(string deviceId, PlatformDefinition platformId, string token);
    void RequestBindPlatform(string deviceId, PlatformDefinition platformId, string token, EldaTor.LoginManager.BindOption option);
}
