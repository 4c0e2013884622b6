/// <summary>
/// Account platforms a player can log in with or bind; the value is also the saved login type
/// ("_dev/loginType") of an account on that platform.
/// </summary>
public enum PlatformDefinition
{
    Facebook = 1,
    TelveZa = 10,
}
