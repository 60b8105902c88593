/*
 * Pages through three help screens using a single button, the object this component sits on, and
 * then returns to the Game scene. A press nudges the button from y 1.6 down to 1.56 and records
 * btnDownNr; the release puts it back and acts only if it lands on the button after a press on it.
 * Each valid click hides the active page and shows the next one. On the third page it starts the
 * closing fade, loads Game, resets the ad timer and stores that the help was seen.
 */
using UnityEngine;

public class MenuHelp : MonoBehaviour
{
    /// <summary>
    /// Set to 0 after a press on the button, and to -1 otherwise.
    /// </summary>
    private int btnDownNr = -1;

    public GameObject menuComponents1;
    public GameObject menuComponents2;
    public GameObject menuComponents3;
    public GameObject startFadeBackground;
    public GameObject closeFadeBackground;

    private SoundSource soundSource;

    void Start()
    {
        soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
        startFadeBackground.SetActive(true);
        // Fades the start background from 1 to 0 over 0.2 seconds to reveal the first page.
        startFadeBackground.GetComponent<Fade>().fade(1, 0, 0.2f, true, true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape goes straight to Game, with no fade and without setting
            // PLAYER_SEEN_FIRST_HELP.
            Application.LoadLevel("Game");
        }
        if (Input.GetMouseButtonDown(0))
        {
            btnDownNr = -1;
            Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            //Check touching the btn
            if (gameObject.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                btnDownNr = 0;
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, 1.56f, gameObject.transform.position.z);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            //Check touching the btn
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, 1.6f, gameObject.transform.position.z);
            if (gameObject.GetComponent<Collider2D>().OverlapPoint(touchPosWorld) && btnDownNr == 0)
            {
                soundSource.playClick();
                // The pages are checked in order, so at most one page advance happens per click.
                // If none of the three pages is active, the click only plays the sound.
                if (menuComponents1.activeSelf)
                {
                    menuComponents1.SetActive(false);
                    menuComponents2.SetActive(true);
                }
                else if (menuComponents2.activeSelf)
                {
                    menuComponents2.SetActive(false);
                    menuComponents3.SetActive(true);
                }
                else if (menuComponents3.activeSelf)
                {
                    closeFadeBackground.SetActive(true);
                    closeFadeBackground.GetComponent<Fade>().fade(0, 1, 0.2f, true, true);

                    // Disabling this component stops any further clicks from being handled before
                    // the scene changes.
                    GameEngine.showFadeScreen = true;
                    GetComponent<MenuHelp>().enabled = false;
                    Application.LoadLevel("Game");
                    GameAds.resetAdShowTime();
                    PlayerPrefs.SetInt("PLAYER_SEEN_FIRST_HELP", 1);
                }
            }
        }
    }
}
