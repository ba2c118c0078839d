// Plug-in stand-in for the TGSDK rewarded-video network: prints each call and answers through the
// game's callback on the next frame (a shown video counts as watched).
using System;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> AdRewardSuccessCallback;

        static bool preloaded;

        public static void Initialize(string appId)
        {
            Console.WriteLine("[TGSDK] Initialize " + appId);
        }

        public static void PreloadAd()
        {
            Console.WriteLine("[TGSDK] PreloadAd");
            preloaded = true;
        }

        public static bool CouldShowAd(string sceneId)
        {
            return preloaded;
        }

        public static void ShowAd(string sceneId)
        {
            Console.WriteLine("[TGSDK] ShowAd " + sceneId);
            PluginDispatcher.Post(() =>
            {
                if (AdRewardSuccessCallback != null) AdRewardSuccessCallback(sceneId);
            });
        }
    }
}
