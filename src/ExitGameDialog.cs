/*
 * Quit-confirmation dialog driven by raw mouse input. A press on Yes or No records which button
 * went down and lowers it as a pressed look, and a release only acts if it lands on that same
 * button. Yes ends the app on Android and iPhone but only closes the dialog on other platforms. No
 * and Escape close it. Every closing path sets Time.timeScale back to 1, which undoes the pause
 * applied when the dialog was opened.
 */
using System.Diagnostics;
using UnityEngine;

public class ExitGameDialog : MonoBehaviour {

	public GameObject yesBtn;
	public GameObject noBtn;

	private int btnDownNr = -1;

	private SoundSource soundSource;

	void Start() {
		soundSource = GameObject.Find("SoundSource").GetComponent<SoundSource>();
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Time.timeScale = 1.0f;
			gameObject.SetActive(false);
		}

		if(Input.GetMouseButtonDown(0)){
			// Cleared on each press, so a release only counts for a button that was pressed in the
			// same gesture.
			btnDownNr = -1;
			Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if (yesBtn.GetComponent<Collider2D>().OverlapPoint(touchPoint)) {
				soundSource.playClick();
				btnDownNr = 0;
				// Lowers the button 0.04 below its resting y of 4.31; the release puts both
				// buttons back to 4.31 whatever was hit.
				yesBtn.transform.position = new Vector3(yesBtn.transform.position.x, 4.27f, yesBtn.transform.position.z);
			}

			if (noBtn.GetComponent<Collider2D>().OverlapPoint(touchPoint)) {
				btnDownNr = 1;
				noBtn.transform.position = new Vector3(noBtn.transform.position.x, 4.27f, noBtn.transform.position.z);
			}
		}

		if(Input.GetMouseButtonUp(0)){
			Vector2 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			yesBtn.transform.position = new Vector3(yesBtn.transform.position.x, 4.31f, yesBtn.transform.position.z);
			noBtn.transform.position = new Vector3(noBtn.transform.position.x, 4.31f, noBtn.transform.position.z);

			if (yesBtn.GetComponent<Collider2D>().OverlapPoint(touchPoint) && btnDownNr == 0) {
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
					if(Application.platform == RuntimePlatform.Android) {
						// On Android the app ends by killing its own process instead of calling
						// Application.Quit.
						Process currentProcess = Process.GetCurrentProcess();
						currentProcess.Kill();
					} else {
						Application.Quit();
					}
				} else {
					gameObject.SetActive(false);
					Time.timeScale = 1.0f;
				}
			}
			if (noBtn.GetComponent<Collider2D>().OverlapPoint(touchPoint) && btnDownNr == 1) {
				soundSource.playClick();
				gameObject.SetActive(false);
				Time.timeScale = 1.0f;
			}
		}
	}
}
