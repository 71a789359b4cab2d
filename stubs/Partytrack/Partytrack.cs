// Stand-in for the Partytrack SDK: Partytrack, the install-tracking start call; it records the app id only.
public static class Partytrack
{
    public static int AppId { get; private set; }

    public static void start(int appId, string appKey)
    {
        AppId = appId;
    }
}
