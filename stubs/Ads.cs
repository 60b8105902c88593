// Stand-ins for Google Mobile Ads (GoogleMobileAds.Api) and Unity Ads (UnityEngine.Advertisements).
// An ad is ready as soon as it is asked for; a rewarded video is watched to its end; a shown ad goes
// to the log. No ad network is asked.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("Rewarded video shown");
            // Both events are raised inside Show, before it returns; the real SDK raises them
            // later, once the person has watched and closed the video.
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Interstitial loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("Interstitial shown");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            // The placement id is ignored here, so every placement is ready once Initialize has
            // run, unlike Unity Ads, where readiness is per placement.
            return initialized;
        }

        public static void Show()
        {
            Show("video", new ShowOptions());
        }

        /// <summary>The video is watched to its end.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads video shown: " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
