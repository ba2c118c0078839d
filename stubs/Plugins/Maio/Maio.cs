// Plug-in stand-in for the maio video network: prints each call; a started zone can show, and a
// shown video finishes unskipped, then closes, on the next frame.
using System;

public static class Maio
{
    public enum FailReason
    {
        Unknown,
        NetworkConnection,
        AdStockOut
    }

    public delegate void FinishedAdHandler(string zoneId, int playtime, bool skipped, string rewardParam);
    public delegate void ClosedAdHandler(string zoneId);
    public delegate void FailedHandler(string zoneId, FailReason reason);

    public static event FinishedAdHandler OnFinishedAd;
    public static event ClosedAdHandler OnClosedAd;
    public static event FailedHandler OnFailed;

    static bool started;

    public static void Start(string mediaId)
    {
        Console.WriteLine("[Maio] Start " + mediaId);
        started = true;
    }

    public static bool CanShow(string zoneId)
    {
        return started;
    }

    public static void Show(string zoneId)
    {
        Console.WriteLine("[Maio] Show " + zoneId);
        PluginDispatcher.Post(() =>
        {
            if (OnFinishedAd != null) OnFinishedAd(zoneId, 30, false, string.Empty);
            if (OnClosedAd != null) OnClosedAd(zoneId);
        });
    }
}
