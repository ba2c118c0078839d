// Plug-in stand-in for Google Mobile Ads: prints each call; an ad is loaded after LoadAd, and Show
// raises the network's events (rewarded, closed) on the next frame.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("[AdMob] Initialize " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize LargeRectangle = new AdSize(336, 280);
        public static readonly AdSize SmallRectangle = new AdSize(300, 100);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[AdMob] Interstitial LoadAd " + unitId);
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Console.WriteLine("[AdMob] Interstitial Show " + unitId);
            loaded = false;
            PluginDispatcher.Post(() =>
            {
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        string unitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unitId = adUnitId;
            Console.WriteLine("[AdMob] RewardVideo LoadAd " + adUnitId);
            // Counts as loaded at once and never raises OnAdLoaded or OnAdFailedToLoad, whereas
            // the real SDK loads over the network and reports the outcome through those events.
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Console.WriteLine("[AdMob] RewardVideo Show " + unitId);
            loaded = false;
            PluginDispatcher.Post(() =>
            {
                // Always grants type "reward" with amount 1, then closes, whereas the real SDK
                // takes the reward type and amount from the ad unit's settings.
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
