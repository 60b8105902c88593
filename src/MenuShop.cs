using UnityEngine;

/// <summary>
/// Hat shop, opened from the game-over menu. A tap on an unlocked hat selects it and restarts the
/// game wearing it; hat 23 is won by watching an ad; a button opens the gift-code dialog.
/// </summary>
public class MenuShop : MonoBehaviour
{
    /// <summary>
    /// Index of the button pressed on the last mouse-down: a hat's number, or -2 for the gift-code
    /// button. A release acts only on that same button.
    /// </summary>
    private int btnDownNr = -1;

    // Index i is the button of hat i in Hat.hats.
    public GameObject[] hatBtns;
    public GameObject giftCodeBtn;
    public GameObject giftCodeDialog;
    public GameObject giftCodeMsgDialog;

    private SoundSource soundSource;

    void Start()
    {
        soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
        // Locked hats are greyed, as the game-over menu greys a used continue button.
        for (int i = 0; i < hatBtns.Length; i++)
        {
            if (!isHatUnlocked(i))
            {
                hatBtns[i].GetComponent<SpriteRenderer>().color = new Color(0.68f, 0.68f, 0.68f, 1);
            }
        }
    }

    void Update()
    {
        // While the gift-code dialog or its message is open, the shop ignores all input.
        if (giftCodeDialog.activeSelf || giftCodeMsgDialog.activeSelf)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel("Game");
        }
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            btnDownNr = getTouchedBtn(touchPosWorld);
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            int btnUpNr = getTouchedBtn(touchPosWorld);
            if (btnUpNr == -1 || btnUpNr != btnDownNr)
            {
                return;
            }
            if (btnUpNr == -2)
            {
                soundSource.playClick();
                giftCodeDialog.SetActive(true);
                return;
            }
            if (isHatUnlocked(btnUpNr))
            {
                soundSource.playClick();
                setHat(btnUpNr);
            }
            else if (btnUpNr == 23)
            {
                GameAds.ShowHat23Ad();
            }
        }
    }

    private int getTouchedBtn(Vector2 touchPosWorld)
    {
        if (giftCodeBtn.GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
        {
            return -2;
        }
        for (int i = 0; i < hatBtns.Length; i++)
        {
            if (hatBtns[i].GetComponent<Collider2D>().OverlapPoint(touchPosWorld))
            {
                return i;
            }
        }
        return -1;
    }

    private bool isHatUnlocked(int nr)
    {
        if (nr < 2)
        {
            return true;
        }
        if (nr == 22)
        {
            return PlayerPrefs.GetInt("ratebtn_clicked", 0) == 1;
        }
        if (nr == 23)
        {
            return PlayerPrefs.GetInt("watched_no_skip_add", 0) > 0;
        }
        return PlayerPrefs.GetInt(getHatIds()[nr - 2] + "_unlock", 0) == 1;
    }

    /// <summary>
    /// Saves the selected hat and reloads the game, whose Hat.Start puts it on.
    /// </summary>
    public void setHat(int nr)
    {
        PlayerPrefs.SetInt("SelectedHat", nr);
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// The ids of hats 2 to 21, in the order Hat.getCountOfUnlocedHat counts them.
    /// </summary>
    public static string[] getHatIds()
    {
        return new string[] { "westwood", "farmer", "roboman", "guess_who", "diver", "sheriff", "plumber", "commando", "pirate", "bird_hat",
            "mr_green", "bat_mask", "hunter", "rudolf", "grandpa", "four_eyes", "r2d2", "knight", "captain", "viking" };
    }
}
