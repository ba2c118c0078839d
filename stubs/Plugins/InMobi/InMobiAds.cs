// Plug-in stand-in for the InMobi banner network: prints each call; a loaded banner is showing.
using System;

namespace InMobiAds.Api
{
    public enum AdPositionType
    {
        TOP_CENTER,
        CENTER
    }

    public class AdLoadFailedEventArgs : EventArgs
    {
        public string Error { get; set; }
    }

    public class InMobiPlugin
    {
        public InMobiPlugin(string accountId)
        {
            Console.WriteLine("[InMobi] Init " + accountId);
        }
    }

    public class BannerAd
    {
        readonly string placement;

        public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;

        public bool Showing { get; private set; }

        public BannerAd(string placementId, int width, int height, int position)
        {
            placement = placementId;
            Console.WriteLine("[InMobi] BannerAd " + placementId + " " + width + "x" + height + " " + (AdPositionType)position);
        }

        public void LoadAd()
        {
            Console.WriteLine("[InMobi] LoadAd " + placement);
            // Shows at once and never raises OnAdLoadFailed, whereas a real banner load goes over
            // the network and can fail.
            Showing = true;
        }

        public void DestroyAd()
        {
            Console.WriteLine("[InMobi] DestroyAd " + placement);
            Showing = false;
        }
    }
}
