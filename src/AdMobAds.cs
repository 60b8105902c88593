/*
 * Wraps one shared rewarded video ad and one interstitial behind static calls, and Start must run
 * first to set up the SDK, subscribe the handlers and load the first rewarded ad. A Show call
 * records which reward is wanted and clears the viewed flag. The rewarded event sets that flag,
 * and the closed event loads the next ad and, if the flag is set, asks GameAds to grant the
 * reward. Interstitials are requested first and shown only once loaded.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
public class AdMobAds : MonoBehaviour{

    static RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Set true only by the rewarded event, so closing an ad early leaves it false and no reward is
    /// given.
    /// </summary>
    static bool userViewedRewardedAd = false;
    /// <summary>
    /// Which reward the next close grants: 1 is continue, 2 is hat 23, and any other value grants
    /// nothing.
    /// </summary>
    static int rewardedAdType = 0;
    static int interstitialAdsStatus;

    void Start()
    {

         Debug.Log("INIT RewardBasedVideoAd");
        MobileAds.Initialize("YOUR_ADMOB_APP_ID");

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // The handlers are removed before they are added, so a scene reload or a second instance
        // subscribes them once and the reward is granted once.
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        // Load the rewarded video ad.
        RequestRewardBasedVideo();
    }

    private static void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
      
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, adUnitId);
    }


    static void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The next ad is requested on every close, rewarded or not, so IsLoaded can turn true
        // again for the next offer.
        RequestRewardBasedVideo();
        if (userViewedRewardedAd) {
            if(rewardedAdType == 1)
            {
                GameAds.UserViewedAdToContinue();
            }else if(rewardedAdType == 2)
            {
                GameAds.UserViewedHat23Ad();
            }
        }

    }

    static void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        userViewedRewardedAd = true;
    }
    
    public static void ShowAdToContinue()
    {
        rewardedAdType = 1;
        userViewedRewardedAd = false;
        if (rewardBasedVideo.IsLoaded()) 
        {
            rewardBasedVideo.Show();
        }
    }

    public static bool IsAdToContinueLoaded()
    {
        return rewardBasedVideo.IsLoaded();
    }
    
    public static void ShowAdHat23()
    {
        rewardedAdType = 2;
        userViewedRewardedAd = false;
        if (rewardBasedVideo.IsLoaded()) 
        {
            rewardBasedVideo.Show();
        }
    }

    public static bool IsAdHat23Loaded()
    {
        return rewardBasedVideo.IsLoaded();
    }

    static InterstitialAd interstitial;

    public static void RequestInterstitial()
    {

        // A loaded interstitial is kept rather than replaced, so repeated requests do not throw
        // away a ready ad.
        if (interstitial != null && interstitial.IsLoaded()) {
            return;
        }
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public static void ShowInterstitialAd()
    {
            // Needs RequestInterstitial to have run, since interstitial starts out null.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                GameAds.resetAdShowTime();
            }
    }

    public static bool IsShowInterstitialAdLoaded()
    {
        return interstitial.IsLoaded();
    }


}
