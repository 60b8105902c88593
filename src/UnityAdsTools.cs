/*
 * Shows Unity Ads rewarded videos for continues and hat 23, plus a skippable video, and Start
 * initializes the SDK with test mode on. The rewarded calls do nothing unless the rewardedVideo
 * placement is ready. Their callbacks grant the reward only on Finished, so skipped or failed
 * views give nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsTools : MonoBehaviour {

    void Start () {
				
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);		

		}
 public static void ShowAdToContinue()
    {
        // If the placement is not ready, nothing is shown and no callback runs, so the caller gets
        // no continue.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = ShowAdToContinueHandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        
    }

    private static void ShowAdToContinueHandleShowResult(ShowResult result)
    {
            switch (result)
            {
                case ShowResult.Finished:
                    GameAds.UserViewedAdToContinue();
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
            }
    }

    
    public static void ShowAdHat23()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = ShowAdHat23ShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private static void ShowAdHat23ShowResult(ShowResult result)
    {
        
            switch (result)
            {
                case ShowResult.Finished:
                    GameAds.UserViewedHat23Ad();
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
            }
    }

    public static void ShowSkipAd()
    {

        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show();
            // Showing restarts the GameAds interval, as an interstitial does.
            GameAds.resetAdShowTime();
        }
            
    }

}
