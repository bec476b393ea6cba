// Stand-in for the banner and interstitial ad network (GoogleMobileAds.Api): an ad loads when it
// is asked for, and showing it prints it and uses it up.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Banner " + adUnitId + " (" + position + ") loaded");
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>An interstitial is shown once; another must be loaded after it.</summary>
        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("Interstitial " + adUnitId + " shown");
            }
        }
    }
}
