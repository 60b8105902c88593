/*
 * Decides when interstitials and rewarded ads show, and applies their rewards. Start reads three
 * stored flags that can turn ads off. showGameOverAd works in two steps: once at least 40 seconds
 * have passed since the last ad, it requests an interstitial and arms a flag, and a later call
 * shows the ad when it is loaded. Reward callbacks from both ad wrappers land in the UserViewed
 * methods, which count views and apply the reward.
 */
using UnityEngine;
using System;
public class GameAds : MonoBehaviour {
    
    private static long  period = 40; //40 seconds to show next
    private static int adsIsOff = -1;
	static DateTime lastAdsShowTime;
	private static int diffSec = 0;

    private static bool bShowGameOverAd = false;

    // Use this for initialization
    void Start () {
        lastAdsShowTime = System.DateTime.Now;

        // The sum of the three flags is clamped to 1, and only 1 counts as off.
        adsIsOff = PlayerPrefs.GetInt("APPGRATIS_01122014",0) + PlayerPrefs.GetInt("APPGRATUITA_04062015",0) + PlayerPrefs.GetInt("NO_ADS",0);
        if(adsIsOff > 1)
        {
           adsIsOff = 1; 
        }
    }
	
    public static void showGameOverAd()
    {
        if(adsIsOff == 1)
        {
            return;
        }
        
        // The flag stays armed while the ad is not loaded, so the next game over tries again.
        if(bShowGameOverAd)
        {
            if(AdMobAds.IsShowInterstitialAdLoaded())
            {
                AdMobAds.ShowInterstitialAd();
                bShowGameOverAd = false;
            }
            return;
        }

        TimeSpan ts = System.DateTime.Now - lastAdsShowTime;
         // The cast applies before the multiply, so 95.5 seconds gives 1*60 + 35 = 95.
         diffSec = (int) ts.TotalMinutes * 60  + ts.Seconds;
         if(diffSec < period)
         {
            bShowGameOverAd = false;
            return;
         }
         bShowGameOverAd = true;
        AdMobAds.RequestInterstitial();
    }

    public static void disableAds()
    {
            adsIsOff = 1;
    }

    
    public static void adsIsClosed()
    {
		resetAdShowTime();
    }

    public static void resetAdShowTime()
    {
        lastAdsShowTime = System.DateTime.Now;
    }
    


    // View Ad For Hat23
    public static void ShowHat23Ad()
    {
        UnityAdsTools.ShowAdHat23();
    }

    public static void UserViewedHat23Ad()
    {
        PlayerPrefs.SetInt("watched_no_skip_add", PlayerPrefs.GetInt("watched_no_skip_add", 0) + 1 );
        GameObject.Find("MenuShop").GetComponent<MenuShop>().setHat(23);
    }

    // View Ad To Continue
    public static void ShowAdToContinue()
    {
          if(AdMobAds.IsAdToContinueLoaded())
            {
                AdMobAds.ShowAdToContinue();
            }else
            {
                UnityAdsTools.ShowAdToContinue();
            }
    }

    public static void UserViewedAdToContinue()
    {
        GameObject.Find(".ENGINE").GetComponent<GameEngine>().loadState();
        PlayerPrefs.SetInt("watched_ad_to_continue", PlayerPrefs.GetInt("watched_ad_to_continue", 0) + 1 );
    }

}
