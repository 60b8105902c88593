/*
 * Runs the game-over menu. show() reads the score from the on-screen Score text, updates the best
 * score and running total in PlayerPrefs, unlocks hats at exact scores or total thresholds, and
 * fades in each child. Update treats each button as a press-and-release pair: mouse-down records
 * which collider was hit and nudges that button, and mouse-up puts every button back, then acts
 * only if the release lands on the same button. After setUserUseContinue() the watch-ad button is
 * grayed out by show() and ignored by both press and release handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGameOver : MonoBehaviour
{
    /// <summary>
    /// Index of the button pressed on the last mouse-down. A release acts only if it lands on that
    /// same button, so dragging from one button onto another does nothing. It is -1 when the last
    /// mouse-down hit no button.
    /// </summary>
    private int btnDownNr = -1;

    public GameObject restartBtn;
    public GameObject shopBtn;
    public GameObject soundBtn;
    public GameObject watchAdToContinue;
    public GameObject leadeboardBtn;
    public GameObject shareTextBtn;
    public GameObject rateGameBtn;
    public GameObject helpBtn;
    public GameObject menuShop;
    public GameObject exitGameDialog;
    public GameObject closeFadeBackground;
    public GameEngine gameEngine;
    public TextMesh gotoDesc;
    public GameObject gameOverArrow;

    public Sprite menuShopSprite;
    public Sprite menuShopNewHatSprite;
    public Sprite soundOn;
    public Sprite soundOff;

    private SoundSource soundSource;
    /// <summary>
    /// Set only through setUserUseContinue() and never cleared here. While it is false, the
    /// watch-ad button takes presses and the goto text shows the saved score.
    /// </summary>
    private bool userUseContinue;

    /// <summary>
    /// Reads the sound state once so the button sprite matches it before any toggle. Needs an
    /// active object named SoundSource that carries a SoundSource component.
    /// </summary>
    void Start()
    {
        soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
        if (soundSource.isSoundOn())
        {
            soundBtn.GetComponent<SpriteRenderer>().sprite = soundOn;
        }
        else
        {
            soundBtn.GetComponent<SpriteRenderer>().sprite = soundOff;
        }
        userUseContinue = false;
    }

    // Update is called once per frame
    void Update()
    {
        // While the exit dialog is open, all menu input is skipped, so another Escape or a click
        // behind the dialog does nothing here.
        if (exitGameDialog.activeSelf)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            exitGameDialog.SetActive(true);
            // A timeScale of 0 halts time-scaled motion while the dialog is up.
            Time.timeScale = 0;
        }
        // The ICade start button takes the same path as the restart button, without the press and
        // release pairing.
        if (ICade.isStartButtonDown() || ICade.isStartButtonDown())
        {
            soundSource.playClick();
            Application.LoadLevel("Game");
            GameAds.showGameOverAd();
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Cleared first so that a press missing every button leaves -1, and the following
            // release triggers nothing.
            btnDownNr = -1;
            Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            //Check touching the btn
            if (restartBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 2;
                restartBtn.transform.position = new Vector3(restartBtn.transform.position.x,1.88f,restartBtn.transform.position.z);
            }

            if (shopBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 3;
                shopBtn.transform.position = new Vector3(shopBtn.transform.position.x, 1.88f, shopBtn.transform.position.z);
            }

            if (soundBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 0;
                soundBtn.transform.position = new Vector3(soundBtn.transform.position.x, 8.94f, soundBtn.transform.position.z);
            }

            // The side buttons are nudged on x instead, from 2.28 to 2.255.
            if (leadeboardBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 4;
                leadeboardBtn.transform.position = new Vector3(2.255f, leadeboardBtn.transform.position.y, leadeboardBtn.transform.position.z);
            }

            if (helpBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 5;
                helpBtn.transform.position = new Vector3(helpBtn.transform.position.x, 7.96f, helpBtn.transform.position.z);
            }

            if (shareTextBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 6;
                shareTextBtn.transform.position = new Vector3(2.255f, shareTextBtn.transform.position.y, shareTextBtn.transform.position.z);
            }

            if (rateGameBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 7;
                rateGameBtn.transform.position = new Vector3(2.255f, rateGameBtn.transform.position.y, rateGameBtn.transform.position.z);
            }

            // After a continue the ad button cannot be pressed, so btnDownNr never becomes 8.
            if (!userUseContinue)
            {
                if (watchAdToContinue.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
                {
                    btnDownNr = 8;
                    watchAdToContinue.transform.position = new Vector3(2.255f, watchAdToContinue.transform.position.y, watchAdToContinue.transform.position.z);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            //Check touching the btn
            restartBtn.transform.position = new Vector3(restartBtn.transform.position.x, 1.92f, restartBtn.transform.position.z);
            shopBtn.transform.position = new Vector3(shopBtn.transform.position.x, 1.92f, shopBtn.transform.position.z);
            soundBtn.transform.position = new Vector3(soundBtn.transform.position.x, 8.98f, soundBtn.transform.position.z);
            if (!userUseContinue)
            {
                watchAdToContinue.transform.position = new Vector3(2.28f, watchAdToContinue.transform.position.y, watchAdToContinue.transform.position.z);
            }
            leadeboardBtn.transform.position = new Vector3(2.28f, leadeboardBtn.transform.position.y, leadeboardBtn.transform.position.z);
            rateGameBtn.transform.position = new Vector3(2.28f, rateGameBtn.transform.position.y, rateGameBtn.transform.position.z);
            helpBtn.transform.position = new Vector3(helpBtn.transform.position.x, 8f, helpBtn.transform.position.z);
            shareTextBtn.transform.position = new Vector3(2.28f, shareTextBtn.transform.position.y, shareTextBtn.transform.position.z);
            // Each action needs both the release point on the collider and the matching btnDownNr
            // from the mouse-down. The return after each action stops any further checks in this
            // frame.
            if (restartBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 2)
            {
                soundSource.playClick();                
                Application.LoadLevel("Game");
                GameAds.showGameOverAd();
                return;
            }

            // The status is toggled before the click plays, and the sprite is chosen from the new
            // state, so the icon follows isSoundOn().
            if (soundBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 0)
            {
                soundSource.changeSoundStatus();
                soundSource.playClick();                
                if (soundSource.isSoundOn())
                {
                    soundBtn.GetComponent<SpriteRenderer>().sprite = soundOn;
                }
                else
                {
                    soundBtn.GetComponent<SpriteRenderer>().sprite = soundOff;
                }
                return;
            }

            if (shopBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 3)
            {
                soundSource.playClick();                
                // Hides this menu and shows the shop in its place; nothing in this class brings
                // the menu back.
                gameObject.SetActive(false);
                menuShop.SetActive(true);
                return;
            }


            if (leadeboardBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 4)
            {
                soundSource.playClick();
                SocialUtils.leaderboardBtnClick();
                return;
            }

            if (helpBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 5)
            {
                soundSource.playClick();
                // The fade runs from 0 to 1 over 0.2 seconds, and the scene name Help is handed to
                // LoadSceneOnDestroy, so the scene change goes through the fade object. This
                // component is disabled so that no further clicks are handled in the meantime.
                closeFadeBackground.SetActive(true);
                closeFadeBackground.GetComponent<Fade>().fade(0, 1, 0.2f, true, true);
                GetComponent<MenuGameOver>().enabled = false;
                closeFadeBackground.GetComponent<LoadSceneOnDestroy>().setAfterDestroySceneName("Help");
                return;
            }

            if (shareTextBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 6)
            {
                soundSource.playClick();
                // Shares the text that show() wrote into menuScore, so the shared value is the
                // parsed score number.
                ShareLink.shareText(GameObject.Find("menuScore").GetComponent<TextMesh>().text);
                return;
            }

            if (rateGameBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 7)
            {
                // Records in PlayerPrefs that the rate button was used, then opens the store page.
                PlayerPrefs.SetInt("ratebtn_clicked", 1);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixlatro.towerman");
                return;
            }

            if (!userUseContinue)
            {
                if (watchAdToContinue.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 8)
                {
                    // Only the ad call happens here; the continue itself, and any call to
                    // setUserUseContinue(), is left to GameAds.
                    GameAds.ShowAdToContinue();
                    return;
                }
            }
        }

    }

    /// <summary>
    /// Displays the menu and updates the statistics. Each call adds the current score to the stored
    /// total again.
    /// </summary>
    public void show()
    {
        //Set goto
        if (!userUseContinue)
        {
            // The saved score is truncated to an int, so 123.7 is shown as 123 on the line below
            // the GO TO text.
            gotoDesc.text = "GO TO " + "\n" + (int)gameEngine.getSavedScore()+ " m";
        }
        else
        {
            gotoDesc.text = "";
            gameOverArrow.SetActive(false);
            // Setting each color channel to 0.68 tints the button gray to show that the continue
            // has been used.
            watchAdToContinue.GetComponent<SpriteRenderer>().color = new Color(0.68f, 0.68f, 0.68f, 1);
        }
        // The menu is activated before the Score lookup, so it still appears when Score is
        // missing, just without updated numbers.
        gameObject.SetActive(true);

        GameObject scoreGameObject = GameObject.Find("Score");
        // GameObject.Find returns only active objects, and Score is deactivated further down. A
        // later call therefore returns here unless Score has been made active again.
        if (scoreGameObject == null)
        {
            return;
        }
        // The Score text must be digits with an m suffix. For "245m", Replace gives "245" and
        // score is 245; any other text makes int.Parse throw a FormatException.
        int score = int.Parse(scoreGameObject.GetComponent<TextMesh>().text.Replace("m",""));

        GameObject.Find("menuScore").GetComponent<TextMesh>().text = score.ToString();
        SocialUtils.reportScore(score);
        SocialUtils.reportScoreWithHat(Hat.getScoreWithHat());

        // Each of the exact scores 199, 299, 399 and 499 keeps its own counter. The hat unlocks
        // and its flag is set only when that counter first reaches 1, so later hits only add to
        // the count.
        if (score == 199)
        {
            int precisely199 = PlayerPrefs.GetInt("precisely199" ,0);
            precisely199 += 1;
            PlayerPrefs.SetInt("precisely199", precisely199);
            if (precisely199 == 1)
            {
                SocialUtils.unlockHat("bird_hat");
                PlayerPrefs.SetInt("bird_hat_unlock", 1);
            }
        }

        if (score == 299)
        {
            int precisely299 = PlayerPrefs.GetInt("precisely299",0);
            precisely299 += 1;
            PlayerPrefs.SetInt("precisely299", precisely299);
            if (precisely299 == 1)
            {
                SocialUtils.unlockHat("mr_green");
                PlayerPrefs.SetInt("mr_green_unlock", 1);
            }
        }

        if (score == 399)
        {
            int precisely399 = PlayerPrefs.GetInt("precisely399",0);
            precisely399 += 1;
            PlayerPrefs.SetInt("precisely399", precisely399);
            if (precisely399 == 1)
            {
                SocialUtils.unlockHat("four_eyes");
                PlayerPrefs.SetInt("four_eyes_unlock", 1);
            }
        }

        if (score == 499)
        {
            int precisely499 = PlayerPrefs.GetInt("precisely499",0);
            precisely499 += 1;
            PlayerPrefs.SetInt("precisely499", precisely499);
            if (precisely499 == 1)
            {
                SocialUtils.unlockHat("r2d2");
                PlayerPrefs.SetInt("r2d2_unlock", 1);
            }
        }

        // The best score is read before the loop. The newBestScore child is activated and the
        // value saved only when this score beats it; otherwise the child is turned off, as the
        // menu is shown again without a reload after a continue.
        int bestScore = PlayerPrefs.GetInt("BestScore",0);

        // Hides the in-game score now that its value has been copied to menuScore.
        GameObject.Find("Score").SetActive(false);

        foreach (Transform child in gameObject.transform)
        {
            // Every child needs a Fade component, because the result of GetComponent is used
            // directly. Each child fades in from 0 to 1 over 0.3 seconds.
            child.GetComponent<Fade>().fade(0, 1, 0.3F,false,true); 
            
                if (child.name == "newBestScore" && score > bestScore)
                {
                    bestScore = score;
                    child.gameObject.SetActive(true);                
                    PlayerPrefs.SetInt("BestScore", bestScore);
                }
                else if (child.name == "newBestScore")
                {
                    child.gameObject.SetActive(false);
                }
        }
        
        // After the loop, bestScore holds the larger of the stored best and this score. For
        // example, a stored best of 150 and a score of 180 gives 180.
        GameObject.Find("menuBest").GetComponent<TextMesh>().text = bestScore.ToString();

        int totalMeterOld = PlayerPrefs.GetInt("TotalCountMeter",0);
        // Example: a stored total of 1900 plus a score of 150 gives 2050, which passes the 2000
        // check below and shows the rate button.
        int totalMeter = totalMeterOld + score;
        PlayerPrefs.SetInt("TotalCountMeter", totalMeter);
        GameObject.Find("menuTotal").GetComponent<TextMesh>().text = totalMeter.ToString();

        if (totalMeter > 2000)
        {
            rateGameBtn.SetActive(true);
        }
        else
        {
            rateGameBtn.SetActive(false);
        }

        // Each total threshold unlocks its hat once, because the flag checked here is set before
        // unlockHat runs. A single large run can pass several thresholds in one call.
        if (totalMeter > 50000 && PlayerPrefs.GetInt("bat_mask_unlock",0) == 0)
        {
            PlayerPrefs.SetInt("bat_mask_unlock", 1);
            SocialUtils.unlockHat("bat_mask");
        }

        if (totalMeter > 100000 && PlayerPrefs.GetInt("hunter_unlock", 0) == 0)
        {
            PlayerPrefs.SetInt("hunter_unlock", 1);
            SocialUtils.unlockHat("hunter");
        }
        if (totalMeter > 500000 && PlayerPrefs.GetInt("knight_unlock", 0) == 0)
        {
            PlayerPrefs.SetInt("knight_unlock", 1);
            SocialUtils.unlockHat("knight");
        }
        if (totalMeter > 1000000 && PlayerPrefs.GetInt("captain_unlock", 0) == 0)
        {
            PlayerPrefs.SetInt("captain_unlock", 1);
            SocialUtils.unlockHat("captain");
        }
        if (totalMeter > 2000000 && PlayerPrefs.GetInt("viking_unlock", 0) == 0)
        {
            PlayerPrefs.SetInt("viking_unlock", 1);
            SocialUtils.unlockHat("viking");
        }

        SocialUtils.reportTotalScore(totalMeter);

        // A hat count that differs from the one taken at game start means a hat was unlocked
        // during this run, so the shop button gets its new-hat sprite.
        if (GameEngine.countOfHatOnStart == Hat.getCountOfUnlocedHat())
        {
            shopBtn.GetComponent<SpriteRenderer>().sprite = menuShopSprite;
        }
        else
        {
            shopBtn.GetComponent<SpriteRenderer>().sprite = menuShopNewHatSprite;
        }
    }

    public bool isActive()
    {
        return  gameObject.activeSelf;
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Works one way only: nothing in this class sets the flag back.
    /// </summary>
    public void setUserUseContinue()
    {
        userUseContinue = true;
    }
}
