/*
 * Connects the game to Google Play Games leaderboards and achievements, and keeps them in step
 * with the scores and unlocks stored in PlayerPrefs. GooglePlayGamesUtils signs in, and on success
 * it pulls the three leaderboard scores down one after another and reports local values higher
 * than the last confirmed upload. SocialUtils holds the report calls, and each does nothing while
 * signed out and writes a Saved key on success, so the same value is not sent again. Achievements
 * are named by hat, and two lookup chains translate between those names and their id strings.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class GooglePlayGamesUtils : MonoBehaviour
{
    /// <summary>
    /// Set by the leaderboard button before signing in, read once the sign-in result arrives, and
    /// cleared on both success and failure.
    /// </summary>
    static bool showLeaderboardAfterAuthenticate = false;


    /// <summary>
    /// Each of the twenty hat names maps to one id, and getAchievementName holds the same pairs in
    /// reverse. An unmatched name gives an empty string, and name must not be null because Equals
    /// is called on it.
    /// </summary>
    public static string getAchievementId(string name)
    {


        if (name.Equals("westwood"))
        {
            return "CgkI06W8u5gYEAIQAw";
        }
        else if (name.Equals("farmer"))
        {
            return "CgkI06W8u5gYEAIQBA";
        }
        else if (name.Equals("roboman"))
        {
            return "CgkI06W8u5gYEAIQBQ";
        }
        else if (name.Equals("guess_who"))
        {
            return "CgkI06W8u5gYEAIQBg";
        }
        else if (name.Equals("diver"))
        {
            return "CgkI06W8u5gYEAIQBw";
        }
        else if (name.Equals("sheriff"))
        {
            return "CgkI06W8u5gYEAIQCA";
        }
        else if (name.Equals("plumber"))
        {
            return "CgkI06W8u5gYEAIQCw";
        }
        else if (name.Equals("commando"))
        {
            return "CgkI06W8u5gYEAIQDA";
        }
        else if (name.Equals("pirate"))
        {
            return "CgkI06W8u5gYEAIQDQ";
        }
        else if (name.Equals("bird_hat"))
        {
            return "CgkI06W8u5gYEAIQDg";
        }
        else if (name.Equals("mr_green"))
        {
            return "CgkI06W8u5gYEAIQDw";
        }
        else if (name.Equals("bat_mask"))
        {
            return "CgkI06W8u5gYEAIQEA";
        }
        else if (name.Equals("hunter"))
        {
            return "CgkI06W8u5gYEAIQEQ";
        }
        else if (name.Equals("rudolf"))
        {
            return "CgkI06W8u5gYEAIQEg";
        }
        else if (name.Equals("grandpa"))
        {
            return "CgkI06W8u5gYEAIQEw";
        }
        else if (name.Equals("four_eyes"))
        {
            return "CgkI06W8u5gYEAIQFA";
        }
        else if (name.Equals("r2d2"))
        {
            return "CgkI06W8u5gYEAIQFQ";
        }
        else if (name.Equals("knight"))
        {
            return "CgkI06W8u5gYEAIQFg";
        }
        else if (name.Equals("captain"))
        {
            return "CgkI06W8u5gYEAIQFw";
        }
        else if (name.Equals("viking"))
        {
            return "CgkI06W8u5gYEAIQGA";
        }
        return  "";
    }

    /// <summary>
    /// The id must not be null, for the same reason; callers append suffixes such as _unlock and
    /// Saved to the name returned.
    /// </summary>
    public static string getAchievementName(string id)
    {
        if (id.Equals("CgkI06W8u5gYEAIQAw"))
        {
            return "westwood";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQBA"))
        {
            return "farmer";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQBQ"))
        {
            return "roboman";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQBg"))
        {
            return "guess_who";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQBw"))
        {
            return "diver";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQCA"))
        {
            return "sheriff";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQCw"))
        {
            return "plumber";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQDA"))
        {
            return "commando";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQDQ"))
        {
            return "pirate";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQDg"))
        {
            return "bird_hat";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQDw"))
        {
            return "mr_green";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQEA"))
        {
            return "bat_mask";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQEQ"))
        {
            return "hunter";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQEg"))
        {
            return "rudolf";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQEw"))
        {
            return "grandpa";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQFA"))
        {
            return "four_eyes";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQFQ"))
        {
            return "r2d2";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQFg"))
        {
            return "knight";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQFw"))
        {
            return "captain";
        }
        else if (id.Equals("CgkI06W8u5gYEAIQGA"))
        {
            return "viking";
        }
        return  "";
    }

    public static void setShowLeaderboardAfterAuthenticate()
    {
        showLeaderboardAfterAuthenticate = true;
    }


    public static void Authenticate()
    {

        // An existing session returns early, so ProcessAuthentication does not run again.
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            return;
        }
        // Activate makes Play Games the Social platform, so the Social calls that follow go
        // through it.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    public static void ProcessAuthentication(bool success)
    {
        Debug.Log("ProcessAuthentication: " + success);
        if (success)
        {
            if (showLeaderboardAfterAuthenticate == true)
            {
                Social.ShowLeaderboardUI();
            }

        PlayerPrefs.SetInt("PLAYER_CONNECT_TO_GOOGLE", 1);

        Social.LoadAchievements(ProcessLoadedAchievements);

        // Starts the chain of three leaderboard loads: total score, then best score, then best
        // score with hat.
        LoadUserBestScoreFromGP("CgkI06W8u5gYEAIQCg", "TotalCountMeter", "totalScoreSaved", "TotalScore");

        int localScore = PlayerPrefs.GetInt("BestScore",0);
        // A local best higher than the last confirmed upload is sent. For example, BestScore 50
        // with bestScoreSaved 40 reports 50, and success raises bestScoreSaved to 50, so the next
        // sign-in sends nothing.
        if(localScore > PlayerPrefs.GetInt("bestScoreSaved",0)){
            SocialUtils.reportScore(localScore);
        }
        int localScoreWithHat = PlayerPrefs.GetInt("BestScoreWithHat",0);
        if(localScoreWithHat > PlayerPrefs.GetInt("bestScoreSavedWithHat",0)){
            SocialUtils.reportScoreWithHat(localScoreWithHat);
        }
        int totalScore = PlayerPrefs.GetInt("TotalCountMeter",0);
        if(totalScore > PlayerPrefs.GetInt("totalScoreSaved",0)){
            SocialUtils.reportTotalScore(totalScore);
        }
    }
    // Sits outside the success branch, so a failed sign-in also clears the request to open the
    // leaderboard.
    showLeaderboardAfterAuthenticate = false;

    }

    /// <summary>
    /// Runs in two passes. First it marks every completed achievement as unlocked locally, under
    /// its name plus _unlock. Then it re-reports each hat that is unlocked locally but has no Saved
    /// key, which covers unlocks earned while signed out.
    /// </summary>
    static void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        foreach(PlayGamesAchievement element in achievements){
            if(element.completed){
                PlayerPrefs.SetInt(getAchievementName(element.id)+"_unlock",1);
            }
        }

        foreach (var hatId in MenuShop.getHatIds())
                { 
                    if(PlayerPrefs.GetInt(hatId+"_unlock",0) == 1 && PlayerPrefs.GetInt(hatId+"Saved",0) == 0) 
                    {  SocialUtils.unlockHat(hatId);  }
                }
    }

    /// <summary>
    /// Reads only the signed-in player's all-time score on leaderboard id. When that score is above
    /// the local value it wins: both the local key and the Saved key take it, because the server
    /// already holds it, and a TextMesh object named textFieldId shows it if one exists. For
    /// example, a server score of 120 and a local score of 100 set both keys to 120 and the text to
    /// 120.
    /// </summary>
    static void LoadUserBestScoreFromGP(string id, string localStorageId, string localSavedStorageId, string textFieldId)
    {

        try 
        {
            var lb = PlayGamesPlatform.Instance.CreateLeaderboard();
            lb.id = id;
            lb.SetUserFilter(new[] {Social.localUser.id});
            lb.timeScope = TimeScope.AllTime;

            lb.LoadScores(ok => {
                if (ok) {
                    // The leaderboard value is a long and is cut to int to match PlayerPrefs.
                    var gcHiScore = (int)lb.localUserScore.value;
                    Debug.Log("LoadUserBestScoreFromGP id: "+id + " gcHiScore:"+gcHiScore);
                    // If the High Score stored on the device is less than the 
                    // Google Play High Score then update
                    if (gcHiScore > PlayerPrefs.GetInt(localStorageId,0)) 
                    {
                        PlayerPrefs.SetInt(localStorageId,gcHiScore);
                        PlayerPrefs.SetInt(localSavedStorageId,gcHiScore);
                        if(textFieldId != null) 
                        {
                            var obj = GameObject.Find(textFieldId);
                            if(obj != null)
                            {
                                obj.GetComponent<TextMesh>().text = gcHiScore + "";
                            }
                        }
                    }
                } else {
                    Debug.Log("Error retrieving leaderboardi: " + id);
                }
                // The next load starts inside this callback whether or not this load succeeded, so
                // the three run in order. The hat leaderboard passes no text field and ends the
                // chain.
                if( localStorageId.Equals("TotalCountMeter") ){
                        LoadUserBestScoreFromGP("CgkI06W8u5gYEAIQAQ", "BestScore", "bestScoreSaved", "BestScore");
                    }
                    else if( localStorageId.Equals("BestScore") ){
                        LoadUserBestScoreFromGP("CgkI06W8u5gYEAIQGQ", "BestScoreWithHat", "bestScoreSavedWithHat", null);
                    }
            });
        }

        catch(Exception err)
        {
            Debug.LogError(err);
        }
    }
}

public class SocialUtils : MonoBehaviour 
{
    public static void leaderboardBtnClick()
    {
        Debug.Log("Social.localUser.authenticated: " +Social.localUser.authenticated );
        // When signed out, the button signs in first, and ProcessAuthentication opens the
        // leaderboard after success.
        if(Social.localUser.authenticated == true)
        {
            Social.ShowLeaderboardUI();
        }else
        {
            authenticateAndShowLeaderboard();
        }
    }

    /// <summary>
    /// The Saved key holds the highest score the server has accepted and only ever grows.
    /// ProcessAuthentication compares local bests against it to decide what to resend.
    /// </summary>
    static void reportScoreFn(int score, string leaderboardID, string prefsKey)
    {
         if(Social.localUser.authenticated == true)
                {
                    Social.ReportScore(score, leaderboardID, success =>
                    {
                        // A lower score that the server accepts leaves the key untouched.
                        if(success == true && score > PlayerPrefs.GetInt(prefsKey,0))
                        {
                            PlayerPrefs.SetInt(prefsKey,score);
                        }
                    });
                }
    }

    public static void startAuthenticate()
    {
        GooglePlayGamesUtils.Authenticate();
    }


    static void authenticateAndShowLeaderboard()
    {
        GooglePlayGamesUtils.setShowLeaderboardAfterAuthenticate();
        GooglePlayGamesUtils.Authenticate();
    }

    public static void reportAchievement(string achievementId)
    {
        if(Social.localUser.authenticated == false)
        {
             return;
        }
        Debug.Log("ReportAchievement: " +achievementId);

        // Progress 100 marks the achievement complete. Success sets the hat name plus Saved to 1,
        // which stops ProcessLoadedAchievements from sending it again.
        Social.ReportProgress(achievementId,100, success => {
                        if(success == true)
                        {
                            PlayerPrefs.SetInt(GooglePlayGamesUtils.getAchievementName(achievementId)+"Saved",1);
                        }
                    });
    }

    public static void unlockHat(string name)
    {
        if(Social.localUser.authenticated == false)
        {
             return;
        }

        // Hat names are turned into achievement ids here, and reportAchievement then turns the id
        // back into the name for its Saved key.
        reportAchievement(GooglePlayGamesUtils.getAchievementId(name));
    }

    public static void reportScore(int score)
    {
        if(Social.localUser.authenticated == false)
        {
             return;
        }

        // This is the same leaderboard as the second load, with bestScoreSaved as its Saved key.
        reportScoreFn(score, "CgkI06W8u5gYEAIQAQ", "bestScoreSaved");
    }
    
    public static void reportScoreWithHat(int score)
    {
        // The local best with hat is raised even when signed out, because it comes before the
        // sign-in check.
        if(PlayerPrefs.GetInt("BestScoreWithHat",0) < score)
        {
            PlayerPrefs.SetInt("BestScoreWithHat", score);
        }
        if(Social.localUser.authenticated == false)
        {
             return;
        }
        reportScoreFn(score, "CgkI06W8u5gYEAIQGQ", "bestScoreSavedWithHat");
    }

    public static void reportTotalScore(int score)
    {
        if(Social.localUser.authenticated == false)
        {
             return;
        }
        
        // This goes to the total-score leaderboard, the same id the first load in
        // ProcessAuthentication reads.
        reportScoreFn(score, "CgkI06W8u5gYEAIQCg", "totalScoreSaved");
    }

}
