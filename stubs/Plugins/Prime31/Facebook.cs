// Stand-in for Prime31's Facebook plug-in for Android: a login opens a session with an access token made up on the spot; no real account.
using System;

public static class FacebookAndroid
{
    private static string _accessToken;

    /// <summary>
    /// Opens a session at once: makes up a new access token and raises sessionOpenedEvent.
    /// </summary>
    public static void login()
    {
        _accessToken = Guid.NewGuid().ToString("N");
        FacebookManager.RaiseSessionOpened();
    }

    public static string getAccessToken()
    {
        return _accessToken;
    }
}

/// <summary>
/// The events through which the Facebook plug-in answers. A login never fails here, so
/// loginFailedEvent is never raised.
/// </summary>
public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action<Prime31.P31Error> loginFailedEvent;

    internal static void RaiseSessionOpened()
    {
        if (sessionOpenedEvent != null)
            sessionOpenedEvent();
    }
}
