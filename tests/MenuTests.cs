/*
 * Tests of the game-over menu and the screens it leads to, built on Play's fresh Game scene, with
 * Die as the usual way to reach the menu. Buttons are pressed by name with tap commands and keys
 * with key commands. Results are checked on scene objects, PlayerPrefs and the captured log, where
 * Count tallies lines such as ads shown or sounds played. Some tests reach into the game directly:
 * reflection backdates the ad timer, the platform is switched, and a local listener answers gift
 * code requests through the default HTTP proxy.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game-over menu and what it opens: restart, sound, continue, leaderboard, help, share, rate, exit, shop, gift code.</summary>
public class MenuTests : Play
{
    [Fact]
    public void TheMenuShowsScoreNewBestTotalGoToAndTheRateButtonPast2000()
    {
        PlayerPrefs.SetInt("BestScore", 3);
        PlayerPrefs.SetInt("TotalCountMeter", 1995);
        // Eight meters beat the stored best of 3, and 1995 plus at least 8 passes 2000 lifetime
        // meters, so the rate button appears.
        Harmless();
        Run("tap 0 5");
        Climb(8);
        Run("wait 120");
        string score = Get<TextMesh>("menuScore").text;
        Assert.Equal(score, Get<TextMesh>("menuBest").text);
        Assert.NotNull(Find("newBestScore"));
        Assert.Equal((1995 + int.Parse(score)).ToString(), Get<TextMesh>("menuTotal").text);
        Assert.StartsWith("GO TO \n", Get<TextMesh>("gotoDesc").text);
        Assert.NotNull(Find("RateBtn"));
        // No hat was unlocked, so the shop button keeps its plain sprite.
        Assert.Equal("shop", Get<SpriteRenderer>("ShopBtn").sprite.name);
    }

    [Fact]
    public void ExactScoresAndLifetimeMetersUnlockHats()
    {
        // A best of 500 keeps 199 from being a new best, while the run adds 199 to the 49900
        // lifetime meters, making 50099.
        PlayerPrefs.SetInt("BestScore", 500);
        PlayerPrefs.SetInt("TotalCountMeter", 49900);
        Get<TextMesh>("Score").text = "199m";
        Die();
        Assert.Equal(1, PlayerPrefs.GetInt("bird_hat_unlock", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("bat_mask_unlock", 0));
        Assert.Null(Find("newBestScore"));
        Assert.Equal("shop new hat", Get<SpriteRenderer>("ShopBtn").sprite.name);
    }

    [Fact]
    public void TheUpdateInfoOkButtonClosesIt()
    {
        Run("tap UpdateOkBtn");
        // The update dialog is already open on the first load.
        Assert.Null(Find("UpdateInfoDialog"));
    }

    [Fact]
    public void RestartByTheButtonOrTheJoystickStartButtonReloadsTheGame()
    {
        Die();
        Run("tap RestartBtn");
        Assert.Null(Find("MenuGameOver"));
        Assert.Equal("0m", Get<TextMesh>("Score").text);
        // A restart does not show the update dialog again.
        Assert.Null(Find("UpdateInfoDialog"));
        Die();
        // Joystick button 12 restarts the game as the restart button does.
        Run("key Joystick1Button12");
        Assert.Null(Find("MenuGameOver"));
        Assert.Equal("0m", Get<TextMesh>("Score").text);
    }

    [Fact]
    public void AfterAGameOver40SecondsARestartAsksForAnInterstitialAndTheNextShowsIt()
    {
        Die();
        Run("tap RestartBtn");
        // The first game over comes well under 40 seconds after start, so the restart asks for no
        // ad.
        Assert.Equal(0, Count("Interstitial loaded"));
        Die();
        // Backdating the private GameAds.lastAdsShowTime by 41 seconds passes the 40-second gap
        // without waiting in real time.
        typeof(GameAds).GetField("lastAdsShowTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, DateTime.Now.AddSeconds(-41));
        Run("tap RestartBtn");
        Assert.Equal(1, Count("Interstitial loaded"));
        // This restart only loads the ad; the next one shows it.
        Assert.Equal(0, Count("Interstitial shown"));
        Die();
        Run("tap RestartBtn");
        Assert.Equal(1, Count("Interstitial shown"));
    }

    [Fact]
    public void TheSoundButtonTurnsSoundOffAndOn()
    {
        Die();
        // Die's single tap played one jump sound.
        Assert.Equal(1, Count("Sound: jump"));
        Run("tap SoundBtn");
        // Count reads the whole log since the test began, so it stays at zero when the button
        // turns sound off and at one after it turns sound back on.
        Assert.Equal(0, Count("Sound: click"));
        Assert.Equal("sound off", Get<SpriteRenderer>("SoundBtn").sprite.name);
        Run("tap RestartBtn", "tap 0 5");
        // Still one: the second run's jump was silent.
        Assert.Equal(1, Count("Sound: jump"));
        Die();
        // The sound setting survives the restart.
        Assert.Equal("sound off", Get<SpriteRenderer>("SoundBtn").sprite.name);
        Run("tap SoundBtn");
        Assert.Equal(1, Count("Sound: click"));
    }

    [Fact]
    public void WatchingAnAdContinuesTheRunOnceAndALowerScoreThenShowsNoNewBest()
    {
        Get<TextMesh>("Score").text = "42m";
        Die();
        Assert.NotNull(Find("newBestScore"));
        Run("tap ContinueBtn", "wait 1");
        Assert.Equal(1, Count("Rewarded video shown"));
        Assert.Null(Find("MenuGameOver"));
        Assert.NotNull(Find("TapToResume"));
        Assert.Equal(0f, Time.timeScale);
        // The continued run puts the player back at x -1.5 with the score at 0m and the game
        // paused until a tap.
        Assert.Equal(-1.5f, Find("Player").transform.position.x);
        Assert.Equal("0m", Get<TextMesh>("Score").text);

        Run("tap 0 5");
        Assert.Null(Find("TapToResume"));
        // The resuming tap starts the game slowed, and 60 waits bring it back to full speed.
        Assert.InRange(Time.timeScale, 0.1f, 0.5f);
        Run("wait 60");
        Assert.Equal(1f, Time.timeScale);

        Run("tap 0 5", "wait 40");
        Assert.NotNull(Find("MenuGameOver"));
        // After the one continue the button is greyed to 0.68 red, and a second tap shows no
        // second video.
        Assert.Equal(0.68f, Get<SpriteRenderer>("ContinueBtn").color.r);
        // The best stays at the first run's 42, so the lower second score shows no new best.
        Assert.Equal("42", Get<TextMesh>("menuBest").text);
        Assert.Null(Find("newBestScore"));
        Run("tap ContinueBtn", "wait 1");
        Assert.Equal(1, Count("Rewarded video shown"));
    }

    [Fact]
    public void TheLeaderboardButtonSignsInReportsAndShowsScores()
    {
        Die();
        // These values are set after the game over, so the leaderboard button is what reports
        // them.
        PlayerPrefs.SetInt("BestScore", 120);
        PlayerPrefs.SetInt("TotalCountMeter", 900);
        PlayerPrefs.SetInt("BestScoreWithHat", 50);
        PlayerPrefs.SetInt("westwood_unlock", 1);
        Run("tap LeaderboardBtn");
        Assert.Contains("ProcessAuthentication: True", log.ToString());
        Assert.Equal(1, Count("Leaderboards shown"));
        Assert.Contains("ReportAchievement: CgkI06W8u5gYEAIQAw", log.ToString());
        // Reporting the unlocked achievement sets a flag, so it is not reported again.
        Assert.Equal(1, PlayerPrefs.GetInt("westwoodSaved", 0));
        Run("tap LeaderboardBtn");
        Assert.Equal(2, Count("Leaderboards shown"));
        // By the second tap the log holds each of the three values on its own board: the best, the
        // lifetime total and the best with a hat.
        Assert.Contains("Leaderboard CgkI06W8u5gYEAIQAQ: 120", log.ToString());
        Assert.Contains("Leaderboard CgkI06W8u5gYEAIQCg: 900", log.ToString());
        Assert.Contains("Leaderboard CgkI06W8u5gYEAIQGQ: 50", log.ToString());
    }

    [Fact]
    public void APlayerWhoSignedInOnceIsSignedInAtStartAndAGameOverReportsTheScore()
    {
        // A stored sign-in flag makes the reloaded scene sign in without any tap.
        PlayerPrefs.SetInt("PLAYER_CONNECT_TO_GOOGLE", 1);
        Application.LoadLevel("Game");
        Run("wait 2");
        Assert.Contains("ProcessAuthentication: True", log.ToString());
        Get<TextMesh>("Score").text = "42m";
        Die();
        // Once signed in, the game over reports the 42 and keeps it as the saved best.
        Assert.Equal(42, PlayerPrefs.GetInt("bestScoreSaved", 0));
    }

    [Fact]
    public void HelpFadesToThreePanelsAndBackToTheGame()
    {
        Die();
        // Fifteen waits let the fade end and the Help scene load.
        Run("tap HelpBtn", "wait 15");
        Assert.Equal("Help", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("HelpPage1"));
        Run("tap HelpNextBtn");
        Assert.NotNull(Find("HelpPage2"));
        Run("tap HelpNextBtn");
        Assert.NotNull(Find("HelpPage3"));
        // The third Next leaves the last panel and returns to the Game scene.
        Run("tap HelpNextBtn", "wait 2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Loaded once: the game's fade screen is still fading in.
        Assert.NotNull(Find("StartFadeBackground"));
        // Finishing the panels marks the first help as seen.
        Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_SEEN_FIRST_HELP", 0));
    }

    [Fact]
    public void ShareSendsTheScoreToTheShareSheet()
    {
        Get<TextMesh>("Score").text = "42m";
        Die();
        Run("tap ShareBtn");
        // Sharing is logged as Android intent calls, and the text carries the score of 42.
        Assert.Contains("startActivity", log.ToString());
        Assert.Contains("setAction(ACTION_SEND) setType(text/plain)", log.ToString());
        Assert.Contains("putExtra(EXTRA_TEXT, I scored 42 points in", log.ToString());
    }

    [Fact]
    public void RateOpensTheStorePageAndCountsAsAnUnlockedHat()
    {
        // 2500 lifetime meters are past 2000, so the rate button is shown.
        PlayerPrefs.SetInt("TotalCountMeter", 2500);
        Die();
        Assert.Equal(2, Hat.getCountOfUnlocedHat());
        Run("tap RateBtn");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("ratebtn_clicked", 0));
        // Clicking rate stores a flag that counts as one more unlocked hat, taking the count from
        // 2 to 3.
        Assert.Equal(3, Hat.getCountOfUnlocedHat());
    }

    [Fact]
    public void EscapeOpensTheExitDialogNoResumesAndYesClosesOffAndroid()
    {
        Run("key Escape");
        Assert.NotNull(Find("ExitGameDialog"));
        // The exit dialog pauses the game, and No restores full speed.
        Assert.Equal(0f, Time.timeScale);
        Run("tap NoBtn");
        Assert.Null(Find("ExitGameDialog"));
        Assert.Equal(1f, Time.timeScale);

        // Over the menu, a second Escape closes the dialog and the menu stays.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Die();
        Run("key Escape", "key Escape");
        Assert.Null(Find("ExitGameDialog"));
        Assert.NotNull(Find("MenuGameOver"));
        Run("key Escape");
        Assert.NotNull(Find("ExitGameDialog"));
        Run("tap YesBtn");
        Assert.Null(Find("ExitGameDialog"));
        Assert.NotNull(Find("MenuGameOver"));
    }

    [Fact]
    public void TheShopGreysAndRefusesALockedHatWinsHat23ByAnAdAndSelectsHat0()
    {
        PlayerPrefs.SetInt("westwood_unlock", 1);
        Die();
        Run("tap ShopBtn");
        Assert.Null(Find("MenuGameOver"));
        // Hat 5 is locked, so the tap leaves the shop open and no hat selected.
        Run("tap HatBtn5");
        Assert.Equal(0.68f, Get<SpriteRenderer>("HatBtn5").color.r);
        Assert.Equal(0.68f, Get<SpriteRenderer>("HatBtn23").color.r);
        Assert.Equal(1f, Get<SpriteRenderer>("HatBtn1").color.r);
        Assert.Equal(1f, Get<SpriteRenderer>("HatBtn2").color.r);
        Assert.NotNull(Find("MenuShop"));
        Assert.Equal(-1, PlayerPrefs.GetInt("SelectedHat", -1));

        // Hat 23 is won by watching a rewarded video, which selects it, puts it on the player and
        // closes the shop.
        Run("tap HatBtn23", "wait 1");
        Assert.Contains("Unity Ads video shown: rewardedVideo", log.ToString());
        Assert.Equal("hat23", Get<SpriteRenderer>("Hat").sprite.name);
        Assert.Null(Find("MenuShop"));

        Die();
        // Hat 0 is selectable without an unlock.
        Run("tap ShopBtn", "tap HatBtn0", "wait 1");
        Assert.Equal("hat0", Get<SpriteRenderer>("Hat").sprite.name);
    }

    [Fact]
    public void TheShopOpensTheGiftCodeDialogWaitsWhileItIsOpenAndEscapeClosesIt()
    {
        Die();
        Run("tap ShopBtn", "tap GiftCodeBtn");
        Assert.NotNull(Find("GiftCodeDialog"));
        // While the gift code dialog is open, the hat buttons do nothing.
        Run("tap HatBtn1");
        Assert.NotNull(Find("MenuShop"));
        Assert.Equal(-1, PlayerPrefs.GetInt("SelectedHat", -1));
        Run("key Escape");
        Assert.Null(Find("GiftCodeDialog"));
        Assert.NotNull(Find("MenuShop"));
    }

    [Fact]
    public void AGiftCodeIsRefusedByTheServerAndFailsWithoutIt()
    {
        // Port 0 lets the system pick a free port; LocalEndpoint gives the one chosen. Pointing
        // HttpClient.DefaultProxy at it sends the gift code request to this listener.
        TcpListener server = GiftCodeServer.Start(0);
        HttpClient.DefaultProxy = new WebProxy("http://" + server.LocalEndpoint);
        Assert.Equal("INVALID CODE", Check("GIFT42"));
        Run("tap MessageOkBtn");
        Assert.Null(Find("GiftCodeMSG"));
        // A refused code grants nothing.
        Assert.Equal(0, PlayerPrefs.GetInt("NO_ADS", 0));

        // With the listener stopped, the same request cannot connect.
        server.Stop();
        Assert.Equal("CONNECTION FAILED", Check("GIFT42"));
    }

    /// <summary>
    /// Reaches the gift code dialog from a new game over, enters the code and returns the header of
    /// the message that follows.
    /// </summary>
    string Check(string code)
    {
        Die();
        Run("tap ShopBtn", "tap GiftCodeBtn", "type " + code, "tap CheckCodeBtn");
        // The reply comes from a real network request, so each round sleeps 10 ms of real time
        // before running a frame, giving up after 500 rounds, about 5 seconds.
        for (int i = 0; i < 500 && Find("GiftCodeMSG") == null; i++)
        {
            Thread.Sleep(10);
            Run("wait 1");
        }
        return Get<TextMesh>("MessageHeader").text;
    }
}
