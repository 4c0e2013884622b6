/// <summary>
/// Holds per-platform app constants and maps a PartyEvent and OS pair to a numeric event ID. The
/// lookup table is rebuilt on each GetPartyEventID call, and pairs left unset, such as MyCardLaunch
/// on IOS, return 0.
/// </summary>
public class PartyDef
{
    // Android
    public const int appID = 0;
    public const string appKey = "YOUR_ANDROID_APP_KEY";

    // IOS
    public const int IOSappID = 0;
    public const string IOSappKey = "YOUR_IOS_APP_KEY";

    // 派对事件
    public const int Welcome = 16938;
    
    public const int WelcomeIOS = 16951;

    public enum OS
    {
        Android,
        IOS
    }

    public enum PartyEvent
    {
        Role,
		MyCardLaunch
    }

    public static int GetPartyEventID(OS os_, PartyEvent event_)
    {
        int[,] val = new int[10, (int)OS.IOS + 1];
        val[(int)PartyEvent.Role, (int)OS.Android] = Welcome;
        val[(int)PartyEvent.Role, (int)OS.IOS] = WelcomeIOS;
        val[(int)PartyEvent.MyCardLaunch, (int)OS.Android] = 16937;
        return val[(int)event_, (int)os_];
    }
}
