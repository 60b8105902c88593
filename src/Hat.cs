/*
 * Controls a hat sprite on the player. While worn, the hat follows a hat point every frame. It
 * falls off when it collides with a trap or saw, and the Player picks it back up by touching it.
 * Start picks the sprite from the saved "SelectedHat" index and fits the collider to that hat.
 * When the hat is knocked off while worn, the distance shown in the Score text is stored in a
 * static field that other code reads through getScoreWithHat. getCountOfUnlocedHat counts
 * available hats from saved unlock flags.
 */
using UnityEngine;

public class Hat : MonoBehaviour
{
    /// <summary>
    /// True while the hat rides on the head. Update only moves the hat while this is set, and the
    /// collision handlers flip it.
    /// </summary>
    private bool hatOnHead = true;
    public GameObject hatPoint;

    public Sprite[] hats;
    private SoundSource soundSource;
    /// <summary>
    /// Static, so it is shared by every Hat and outlives the scene. -1 means no score has been
    /// recorded since the last Start.
    /// </summary>
    private static int scoreWithHat = -1;
    private TextMesh scoreTextMesh;

    // Start is called before the first frame update
    void Start()
    {
        // Start expects an object named SoundSource in the scene, since the collision handlers
        // play sounds through it.
        soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
        // The saved index must be a valid index into hats, or the sprite lookup below throws.
        int selectedHat = PlayerPrefs.GetInt("SelectedHat", 0);

        // Reset each time a hat starts, so a score from an earlier run does not carry over.
        scoreWithHat = -1;
        this.gameObject.GetComponent<SpriteRenderer>().sprite = hats[selectedHat];

        // Each hat index gets its own collider size and offset to match its sprite. For example,
        // index 4 becomes a 0.1 by 0.1 box shifted 0.01 left and 0.03 up. Indices with no branch
        // keep the collider's existing settings.
        BoxCollider2D hatCollider = this.gameObject.GetComponent<BoxCollider2D>();
        if (selectedHat == 0)
        {
            hatCollider.size = new Vector2(0.08f, 0.05f);
            hatCollider.offset = new Vector2(0f, 0.025f);
        }
        if (selectedHat == 1)
        {
            hatCollider.size = new Vector2(0.08f, 0.04f);
            hatCollider.offset = new Vector2(0f, 0.02f);
        }
        if (selectedHat == 2)
        {
            hatCollider.size = new Vector2(0.09f, 0.04f);
            hatCollider.offset = new Vector2(0.005f, 0.02f);
        }
        if (selectedHat == 3)
        {
            hatCollider.size = new Vector2(0.09f, 0.06f);
            hatCollider.offset = new Vector2(0.005f, 0.01f);
        }
        if (selectedHat == 4)
        {
            hatCollider.size = new Vector2(0.1f, 0.1f);
            hatCollider.offset = new Vector2(-0.01f, 0.03f);
        }
        if (selectedHat == 5)
        {
            hatCollider.size = new Vector2(0.06f, 0.08f);
            hatCollider.offset = new Vector2(0f, 0.01f);
        }
        if (selectedHat == 6)
        {
            hatCollider.size = new Vector2(0.11f, 0.06f);
            hatCollider.offset = new Vector2(0.005f, 0.02f);
        }
        if (selectedHat == 7)
        {
            hatCollider.size = new Vector2(0.1f, 0.06f);
            hatCollider.offset = new Vector2(0.01f, 0.02f);
        }
        if (selectedHat == 8)
        {
            hatCollider.size = new Vector2(0.11f, 0.05f);
            hatCollider.offset = new Vector2(-0.005f, -0.005f);
        }
        if (selectedHat == 9)
        {
            hatCollider.size = new Vector2(0.11f, 0.07f);
            hatCollider.offset = new Vector2(0.005f, 0.025f);
        }
        if (selectedHat == 10)
        {
            hatCollider.size = new Vector2(0.1f, 0.06f);
            hatCollider.offset = new Vector2(0f, 0.02f);
        }
        if (selectedHat == 11)
        {
            hatCollider.size = new Vector2(0.11f, 0.08f);
            hatCollider.offset = new Vector2(-0.005f, 0f);
        }
        if (selectedHat == 12)
        {
            hatCollider.size = new Vector2(0.09f, 0.09f);
            hatCollider.offset = new Vector2(-0.005f, 0.005f);
        }
        if (selectedHat == 13)
        {
            hatCollider.size = new Vector2(0.1f, 0.1f);
            hatCollider.offset = new Vector2(0.0f, 0.00f);
        }
        if (selectedHat == 14)
        {
            hatCollider.size = new Vector2(0.09f, 0.1f);
            hatCollider.offset = new Vector2(0.005f, 0.01f);
        }
        if (selectedHat == 15)
        {
            hatCollider.size = new Vector2(0.11f, 0.08f);
            hatCollider.offset = new Vector2(-0.005f, 0.03f);
        }
        if (selectedHat == 16)
        {
            hatCollider.size = new Vector2(0.09f, 0.06f);
            hatCollider.offset = new Vector2(0.005f, 0.0f);
        }
        if (selectedHat == 17)
        {
            hatCollider.size = new Vector2(0.09f, 0.06f);
            hatCollider.offset = new Vector2(0.005f, 0f);
        }
        if (selectedHat == 18)
        {
            hatCollider.size = new Vector2(0.09f, 0.08f);
            hatCollider.offset = new Vector2(0.005f, 0.01f);
        }
        if (selectedHat == 19)
        {
            hatCollider.size = new Vector2(0.09f, 0.08f);
            hatCollider.offset = new Vector2(0.005f, 0f);
        }
        if (selectedHat == 20)
        {
            hatCollider.size = new Vector2(0.09f, 0.08f);
            hatCollider.offset = new Vector2(0.005f, 0f);
        }
        if (selectedHat == 21)
        {
            hatCollider.size = new Vector2(0.11f, 0.08f);
            hatCollider.offset = new Vector2(0.005f, 0.01f);
        }
        if (selectedHat == 22)
        {
            hatCollider.size = new Vector2(0.1f, 0.06f);
            hatCollider.offset = new Vector2(0f, 0.01f);
        }
        if (selectedHat == 23)
        {
            hatCollider.size = new Vector2(0.1f, 0.04f);
            hatCollider.offset = new Vector2(0.01f, 0.02f);
        }

        // The Score object is optional here, but the trap handlers parse scoreTextMesh when a worn
        // hat is knocked off.
        if (GameObject.Find("Score") != null)
        {
            scoreTextMesh = GameObject.Find("Score").GetComponent<TextMesh>();
        }

}

    public bool isOnHead()
    {
        return hatOnHead;
    }

    /// <summary>
    /// Lets other code attach or drop the hat without a collision and without playing a sound.
    /// </summary>
    public void setOnHead(bool status)
    {
        hatOnHead = status;
    }

    public static int getScoreWithHat()
    {
        return scoreWithHat;
    }

    /// <summary>
    /// Overwrites the shared score that the collision handlers and Start also write.
    /// </summary>
    public static void setScoreWithHat(int score)
    {
        scoreWithHat = score;
    }

    // Update is called once per frame
    void Update()
    {
        // Once the hat is off, Update leaves it alone, so physics moves it freely until it is
        // picked up.
        if (hatOnHead)
        {
            if (this.hatPoint != null)
            {
                // Copies only x and y from the hat point and pins z at -0.5. Rotation is zeroed,
                // so the hat stays upright whatever the head's rotation.
                this.gameObject.transform.position = new Vector3(this.hatPoint.transform.position.x, this.hatPoint.transform.position.y, -0.5f);
                this.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                // Takes its scale from the hat point's parent, so a mirrored parent also mirrors
                // the hat. The hat point must have a parent.
                this.gameObject.transform.localScale = this.hatPoint.transform.parent.localScale;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Colliding with anything tagged TrapRight, TrapLeft or Saw knocks the hat off.
        if (coll.gameObject.tag == "TrapRight" || coll.gameObject.tag == "TrapLeft" || coll.gameObject.tag == "Saw")
        {
            // The score is recorded only on the change from worn to off, so later trap hits on a
            // loose hat keep the first value.
            if (hatOnHead)
            {
                // The Score text is read as a number followed by "m". For example, "125m" becomes
                // "125" and parses to 125. Any other leftover character makes int.Parse throw.
                scoreWithHat = int.Parse(scoreTextMesh.text.Replace("m", ""));
            }

            // The sound plays on every trap contact, even when the hat is already off.
            soundSource.playHatDown();
            hatOnHead = false;
        }

        // Only an object named exactly "Player" can pick the hat up, and only while it is off the
        // head.
        if(coll.gameObject.name == "Player" && !hatOnHead)
        {
            soundSource.playHatDown();
            hatOnHead = true;
        }
    }

    /// <summary>
    /// Handles contact that continues, such as a worn hat resting against a trap. It knocks the hat
    /// off the same way as OnCollisionEnter2D but plays no sound.
    /// </summary>
    private void OnCollisionStay2D(Collision2D coll)
    {
        if (!hatOnHead)
        {
            return;
        }
        if (coll.gameObject.tag == "TrapRight" || coll.gameObject.tag == "TrapLeft" || coll.gameObject.tag == "Saw")
        {
            if (hatOnHead)
            {
                scoreWithHat = int.Parse(scoreTextMesh.text.Replace("m", ""));
            }

            hatOnHead = false;
        }
    }

    public static int getCountOfUnlocedHat()
    {
        // Two hats are always available. Each saved flag equal to 1 adds one, and any other value
        // adds nothing. For example, farmer_unlock and pirate_unlock set to 1 with no other flags
        // gives 4.
        int countOfHats = 2;

        if (PlayerPrefs.GetInt("westwood_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("farmer_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("roboman_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("guess_who_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("diver_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("sheriff_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("plumber_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("commando_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("pirate_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("bird_hat_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("mr_green_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("bat_mask_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("hunter_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("rudolf_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("grandpa_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("four_eyes_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("r2d2_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("knight_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("captain_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }
        if (PlayerPrefs.GetInt("viking_unlock", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }

        // Clicking the rate button also counts as one unlocked hat.
        if (PlayerPrefs.GetInt("ratebtn_clicked", 0) == 1)
        {
            countOfHats = countOfHats + 1;
        }

        return countOfHats;
    }
}
