// Plug-in stand-in for Unity Ads: prints each call; an initialized game is ready, and a shown
// video reports Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            Console.WriteLine("[UnityAds] Initialize " + gameId);
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[UnityAds] Show " + placementId);
            if (showOptions != null && showOptions.resultCallback != null) PluginDispatcher.Post(() => showOptions.resultCallback(ShowResult.Finished));
        }
    }
}
