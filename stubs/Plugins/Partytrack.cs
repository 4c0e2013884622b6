// Stand-in for the Partytrack ad-tracking SDK: reports nothing.
public static class Partytrack
{
    public static void start(int appId, string appKey)
    {
    }

    public static void disableAdvertisementOptimize()
    {
    }

    public static void openDebugInfo()
    {
    }

    public static void sendEvent(int eventId)
    {
    }
}
