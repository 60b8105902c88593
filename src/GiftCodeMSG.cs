/*
 * Message box for the gift-code result. A press on its button lowers it by 0.04, and a release on
 * the same button plays a click, hides the box and sets Time.timeScale to 1. Escape is not handled
 * here.
 */
using UnityEngine;

public class GiftCodeMSG : MonoBehaviour {

    public GameObject button;

    private int btnDownNr = -1;

    private SoundSource soundSource;

    private float buttonYPos;
    
    void Start() {
        soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
        buttonYPos = button.transform.position.y;
    }

    void Update() {

        if (Input.GetMouseButtonDown(0)) {
            // Cleared on each press, so a release only counts after a press that started on the
            // button.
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
                gameObject.SetActive(false);
                Time.timeScale = 1.0f;
            }
        }
    }
}
