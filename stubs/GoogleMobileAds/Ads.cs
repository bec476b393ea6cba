// Stand-in for the banner and interstitial ad network (GoogleMobileAds.Api): an ad loads when it
// is asked for, and showing it prints it and uses it up.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        AdRequest(List<string> testDevices) { TestDevices = testDevices; }

        public List<string> TestDevices { get; private set; }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() { return new AdRequest(testDevices); }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Banner " + adUnitId + " (" + size.Width + "x" + size.Height + ", " + position + ") loaded"
                + (request.TestDevices.Count > 0 ? " for test device " + string.Join(", ", request.TestDevices) : ""));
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
