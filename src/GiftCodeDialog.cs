/*
 * Sends a typed gift code to a server and shows the outcome. The button uses the same
 * pressed-look, same-button-release pattern as the other dialogs, and a valid release starts
 * CheckCode. CheckCode builds a GET query from the code, device id, a timestamp and an MD5 hash of
 * uid + code + secretKey, then waits for the reply. It fills the shared message texts, hides this
 * dialog and shows giftCodeMsgDialog. A reply containing "No ads!" stores NO_ADS = 1 and disables
 * ads; any other reply reports an invalid code, and a request error reports a connection failure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using System.Collections;

public class GiftCodeDialog : MonoBehaviour {

    public GameObject button;

    public InputField inputFieldCode;
    public GameObject giftCodeMsgDialog;

    public TextMesh updateInfoHeader;
    public TextMesh updateInfoLine1;
    public TextMesh updateInfoLine2;
    public TextMesh updateInfoButtonText;

    private int btnDownNr = -1;

    private SoundSource soundSource;

    /// <summary>
    /// Resting y read in Start; a press lowers the button by 0.04 and the release puts it back.
    /// </summary>
    private float buttonYPos;

    /// <summary>
    /// Appended after uid and code before hashing; the key itself never goes into the query.
    /// </summary>
    string secretKey = "YOUR_SECRET_KEY";

    void Start() {
        soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
        buttonYPos = button.transform.position.y;
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            gameObject.SetActive(false);
            Time.timeScale = 1.0f;
        }

        if (Input.GetMouseButtonDown(0)) {
            btnDownNr = -1;
            Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (button.GetComponent<Collider2D>().OverlapPoint(touchPoint)) {
                btnDownNr = 0;
                button.transform.position = new Vector3(button.transform.position.x, buttonYPos - 0.04f, button.transform.position.z);
            }
        }

        if (Input.GetMouseButtonUp(0)) {
            Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            button.transform.position = new Vector3(button.transform.position.x, buttonYPos, button.transform.position.z);

            if (button.GetComponent<Collider2D>().OverlapPoint(touchPoint) && btnDownNr == 0) {
                soundSource.playClick();
                StartCoroutine(CheckCode());
                // Time is unpaused right away, without waiting for the server's reply.
                Time.timeScale = 1.0f;
            }
        }
    }


    IEnumerator CheckCode() {
        Debug.Log("CheckCode");

        string uid = SystemInfo.deviceUniqueIdentifier;
        string code = inputFieldCode.text;

        string url = "http://giftcodes.example/Servers/Towerman/checkcode.php?";
        // Local time, sent as d but not included in the hash.
        string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");

        // The server can recompute this from the uid and code it receives plus its own key.
        string hash = Md5Sum(uid + code + secretKey);

        String q = url + "&code=" + WWW.EscapeURL(code) + "&hash=" + hash + "&d=" + date + "&uid=" + uid;
        WWW hs_post = new WWW(q);
        
        yield return hs_post; // Wait until the download is done

        if (hs_post.error == null) {
            if (hs_post.text.Contains("No ads!")) {
                Debug.Log("Unlock NoAds");
                PlayerPrefs.SetInt("NO_ADS", 1);

                updateInfoHeader.text = "CONGRATULATIONS";
                updateInfoLine1.text = "CODE UNLOCKED:";
                // Shows the server's reply text itself after the dash.
                updateInfoLine2.text = "- " + hs_post.text;
                updateInfoButtonText.text = "OK";
                gameObject.SetActive(false);
                giftCodeMsgDialog.SetActive(true);

                GameAds.disableAds();
            } else {
                Debug.Log("Incorect code");
                updateInfoHeader.text = "INVALID CODE";
                updateInfoLine1.text = "CODE IS INVALID";
                updateInfoLine2.text = "PLEASE TRY AGAIN";
                updateInfoButtonText.text = "OK";
                gameObject.SetActive(false);
                giftCodeMsgDialog.SetActive(true);
            }

        } else {
            Debug.Log("CheckCode Error: " + hs_post.error);
            updateInfoHeader.text = "CONNECTION FAILED";
            updateInfoLine1.text = "CONNECTION FAILED";
            updateInfoLine2.text = "CHECK YOUR NETWORK";
            updateInfoButtonText.text = "OK";
            gameObject.SetActive(false);
            giftCodeMsgDialog.SetActive(true);
        }
        // Runs after every branch, including the error branch.
        hs_post.Dispose();
    }


    /// <summary>
    /// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lowercase hex digits,
    /// so byte 0x0A becomes "0a". The result is always 32 characters, which makes the final pad a
    /// no-op.
    /// </summary>
    public string Md5Sum(string strToEncrypt) {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash byte array
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++) {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
