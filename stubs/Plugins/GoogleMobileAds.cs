// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), an ad service: no ad is fetched or
// shown. An ad loads when asked and raises its loaded event; showing an interstitial closes it; showing
// the reward video rewards and then closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("[ads] initialized " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly string unitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>The banner on screen, null when none is.</summary>
        public static BannerView Showing { get; internal set; }

        /// <summary>
        /// Size and position are dropped here, whereas the plug-in uses them to size the banner and
        /// place it on screen.
        /// </summary>
        public BannerView(string unitId, AdSize size, AdPosition position)
        {
            this.unitId = unitId;
        }

        public void LoadAd(AdRequest request)
        {
            Showing = this;
            Debug.Log("[ads] banner shown " + unitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (Showing == this) Showing = null;
            Debug.Log("[ads] banner hidden");
        }

        public void Destroy()
        {
            if (Showing == this) Showing = null;
            Debug.Log("[ads] banner destroyed");
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string unitId)
        {
            this.unitId = unitId;
        }

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ads] interstitial shown and closed " + unitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        static RewardBasedVideoAd()
        {
            PlayerLoop.Cleared += () =>
            {
                instance = null;
                BannerView.Showing = null;
            };
        }

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        /// <summary>
        /// The request and unit id are ignored, and loading always succeeds at once, while the
        /// plug-in loads over the network and can raise a failure event.
        /// </summary>
        public void LoadAd(AdRequest request, string unitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ads] reward video watched");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
