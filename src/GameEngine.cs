/*
 * Runs an endless vertical climb. While the player holds a touch or an iCade button, Update
 * scrolls the world down, moves beams and saws that passed below -5.6 back up above their
 * partners, spawns pooled left and right traps, and records height milestones in PlayerPrefs to
 * unlock hats. Update does nothing while the exit dialog, game-over menu or shop is open, or after
 * death. die() stops play and opens the game-over menu. saveState() snapshots the run so
 * loadState() can restore it after a continue, leaving time paused behind a tap-to-resume prompt.
 * Static fields keep their values across scene loads, so the fade plays only on the first Start
 * and gameCount keeps rising for the whole app run.
 */
using UnityEngine;
using System;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System.Collections;

public class GameEngine : MonoBehaviour {

	public GameObject fadeBackground;

	/// <summary>
	/// Static, so once the first Start clears it, later scene loads skip the fade-in.
	/// </summary>
	public static bool showFadeScreen = true;

	public float gameSpeed;
	/// <summary>
	/// heightToTrap1 adds up the scroll distance since the last trap pair, and a new pair spawns
	/// once it reaches freqGenerateTrap1. That threshold drops by 0.05 per pair, down to a floor of
	/// 2.
	/// </summary>
	private float heightToTrap1 = 2f;
	private float freqGenerateTrap1 = 6f;

	/// <summary>
	/// currentShift is this frame's scroll distance. currentHeight is the score, which grows by
	/// twice that distance. currentHeightLastSet is the last whole number written to the score
	/// text.
	/// </summary>
	private float currentShift;
	private float currentHeight;
	private int currentHeightLastSet;

	public GameObject bottom;

	private GameObject[] forObjectsBuf;

	public GameObject backgroundCity1;
	public GameObject backgroundCity2;
	public GameObject backgroundCity3;

	public GameObject scrolledBackgroundGroup;

	public GameObject scrolledElements;

	public GameObject l1Beam, l2Beam, r1Beam, r2Beam;

	private GameObject sawWithBackground1, sawWithBackground2;

	private Saw saw1, saw2;

	public TextMesh score;
	public GameObject scoreObj;

	public GameObject leftTrapPrefab, rightTrapPrefab;

	/// <summary>
	/// Spacing between l1Beam and l2Beam, measured once in Start and kept whenever a beam is moved
	/// above the other.
	/// </summary>
	private float distanceBetweenBeams;

	public GameObject player;
	public Animator playerAnimator;

	public SoundSource soundSource;

	/// <summary>
	/// Spawn x and z are read from the scene objects LeftTrap0 and RightTrap0; only y is randomised
	/// in generateTrap.
	/// </summary>
	private float leftTrapXPos, rightTrapXPos, trapZPos;

	public MenuGameOver menuGameOver;

	public GameObject menuShop;

	private GameObject hat;
	/// <summary>
	/// Refreshed from the Hat every frame in Update; while it is false, moveElements scrolls the
	/// dropped hat along with the world.
	/// </summary>
	private bool hatOnHead = true;

	private Hat hatScript;

	/// <summary>
	/// Selected hat index from PlayerPrefs; checkTarget tests it against 14 for one extra unlock.
	/// </summary>
	private int hatOnHeadNr;

	public GameObject exitGameDialog;

	public static int countOfHatOnStart = 0;

	/// <summary>
	/// Incremented once per Start and sent with both analytics events.
	/// </summary>
	private static int gameCount = 0;

	public GameObject tapToResume;

	private bool gamePausedAfterShowAd;
	private bool userUseContinueGame;

	/// <summary>
	/// True while the ground still scrolls. Once it drops below -0.7 it is hidden and the city
	/// backgrounds switch to much slower parallax.
	/// </summary>
	public bool moveBottom;

	/// <summary>
	/// Snapshot written by saveState and read back by loadStateCoroutine; it is only meaningful
	/// after saveState has run.
	/// </summary>
	private Vector3 saveTowermanPosition;
	private bool saveHatOnHead;

	private Vector3 saveSawWithBackground1, saveSawWithBackground2;
	private float saveCurrentHeight;
	private Vector3 saveScrolledElementsPos;
	private int saveGameStatus;
	private Vector3 savePlayerLocalScale;

	private float saveFreqGenerateTrap1;

	private Vector3 saveL1Beam, saveL2Beam, saveR1Beam, saveR2Beam;
	private Vector3 saveBottomPos;
	private bool saveMoveBottom;

	public PoolManager poolManager;

	private int gameStatus = 3;
	/*
	 * -1 - just start game, first touch
	 * 0 - die
	 * 1 - gameplay
	 * 3 - start session
	 */

	public CameraController cameraController;

	void Start() {
		if (showFadeScreen) {
			showFadeScreen = false;
			fadeBackground.SetActive(true);
			fadeBackground.GetComponent<Fade>().fade(1, 0, 0.2f, true, true);
		}

		// Ten instances of each trap prefab are made up front, and generateTrap reuses them
		// through the pool.
		poolManager.CreatePool(leftTrapPrefab, 10);
		poolManager.CreatePool(rightTrapPrefab, 10);

		// A player who signed in once is signed in again at start.
		if (PlayerPrefs.GetInt("PLAYER_CONNECT_TO_GOOGLE", 0) == 1) {
			SocialUtils.startAuthenticate();
		}

		countOfHatOnStart = Hat.getCountOfUnlocedHat();

		// Positive only if l2Beam sits above l1Beam in the scene; checkBeamsPosition relies on
		// that ordering.
		distanceBetweenBeams = l2Beam.transform.position.y - l1Beam.transform.position.y;

		sawWithBackground1 = GameObject.Find("SawWithBackground1");
		sawWithBackground2 = GameObject.Find("SawWithBackground2");

		saw1 = GameObject.Find("Saw1").GetComponent<Saw>();
		saw2 = GameObject.Find("Saw2").GetComponent<Saw>();

		hat = GameObject.Find("Hat");
		hatScript = hat.GetComponent<Hat>();

		hatOnHeadNr = PlayerPrefs.GetInt("SelectedHat", 0);

		leftTrapXPos = GameObject.Find("LeftTrap0").transform.position.x;
		rightTrapXPos = GameObject.Find("RightTrap0").transform.position.x;
		trapZPos = GameObject.Find("RightTrap0").transform.position.z;


		// Turns off 2D collisions between the default layer 0 and layers 8 and 9.
		Physics2D.IgnoreLayerCollision(0, 8, true);
		Physics2D.IgnoreLayerCollision(0, 9, true);

		moveBottom = true;

		gameCount++;
	}

	void Update() {
		// Any open overlay freezes the game. Returning before the Escape check also stops Escape
		// from reopening the exit dialog while one is shown.
		if (exitGameDialog.activeSelf) {
			return;
		}

		if (menuGameOver.isActive()) {
			return;
		}

		if (menuShop.activeSelf) {
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape)) {
			// Pauses by setting timeScale to 0; the exit dialog sets it back to 1 when it closes.
			Time.timeScale = 0;
			exitGameDialog.SetActive(true);
		}

		if (hat != null) {
			hatOnHead = hatScript.isOnHead();
		}		

		// After death (status 0) nothing moves until another caller changes the status.
		if(gameStatus == 0) {
			return;
		}

		if (gameStatus == 1 || gameStatus == -1) { //play
			// Scrolling happens only while input is held, and releasing freezes the world in
			// place. The world moves first, so the recycle, spawn and milestone checks all see
			// this frame's new positions and height.
			if (Input.GetMouseButton(0) || ICade.isAnyButtonHoldIos()) {
				moveElements();
				checkBeamsPosition();
				checkSawsPosition();
				generateTrap();
				checkTarget();
			}
		}		
	}

	public float getSavedScore() {
		return saveCurrentHeight;
	}

	/// <summary>
	/// Saws store their own positions through savePos, and loadPos restores them. Beams and the
	/// ground use world positions, while the player and saw groups use local positions.
	/// </summary>
	public void saveState() {
		saveTowermanPosition = player.transform.localPosition;
		savePlayerLocalScale = player.transform.localScale;

		saveHatOnHead = hatScript.isOnHead();

		saveSawWithBackground1 = sawWithBackground1.transform.localPosition;
		saveSawWithBackground2 = sawWithBackground2.transform.localPosition;
		saveCurrentHeight = currentHeight;
		saveScrolledElementsPos = scrolledElements.transform.localPosition;
		saveGameStatus = gameStatus * 2;

		saveFreqGenerateTrap1 = freqGenerateTrap1;

		saw1.savePos();
		saw2.savePos();

		saveL1Beam = l1Beam.transform.position;
		saveL2Beam = l2Beam.transform.position;
		saveR1Beam = r1Beam.transform.position;
		saveR2Beam = r2Beam.transform.position;

		saveBottomPos = bottom.transform.position;
		saveMoveBottom = moveBottom;
	}

	public void loadState() {
		StartCoroutine(loadStateCoroutine());
	}

	/// <summary>
	/// Waits one frame before restoring. It then leaves Time.timeScale at 0 with the tap-to-resume
	/// prompt shown, so the restored scene stays still until play resumes.
	/// </summary>
	public IEnumerator loadStateCoroutine() {
		yield return null;

		gamePausedAfterShowAd = true;
		userUseContinueGame = true;

		gameStatus = saveGameStatus;

		Time.timeScale = 0;

		// Undoes what die() set: velocity, the death animation flags and the disabled collider.
		player.GetComponent<Rigidbody2D>().gravityScale = 1;
		player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

		player.transform.localScale = savePlayerLocalScale;

		player.GetComponent<Animator>().SetBool("Jump", false);
		player.GetComponent<Animator>().SetBool("DieLeft", false);
		player.GetComponent<Animator>().SetBool("DieRight", false);
		player.GetComponent<Collider2D>().enabled = true;

		player.transform.localPosition = saveTowermanPosition;
		player.transform.localRotation = Quaternion.identity;

		hatScript.setOnHead(saveHatOnHead);

		sawWithBackground1.transform.localPosition = saveSawWithBackground1;
		sawWithBackground2.transform.localPosition = saveSawWithBackground2;
		currentHeight = saveCurrentHeight;
		score.text = ((int)currentHeight).ToString() + "m";
		scrolledElements.transform.position = saveScrolledElementsPos;
		scoreObj.SetActive(true);

		freqGenerateTrap1 = saveFreqGenerateTrap1;

		// The ground is only brought back if it was still scrolling when the state was saved;
		// otherwise it stays hidden.
		if (saveMoveBottom) {
			moveBottom = saveMoveBottom;
			bottom.transform.position = saveBottomPos;
			bottom.SetActive(true);
		}

		saw1.loadPos();
		saw2.loadPos();
		l1Beam.transform.position = saveL1Beam;
		l2Beam.transform.position = saveL2Beam;
		r1Beam.transform.position = saveR1Beam;
		r2Beam.transform.position = saveR2Beam;

		menuGameOver.setUserUseContinue();
		menuGameOver.hide();

		GameObject.Find("Saw1").GetComponent<Animator>().SetBool("withBlood", false);
		GameObject.Find("Saw2").GetComponent<Animator>().SetBool("withBlood", false);

		// GameObject.Find returns a single match, so this removes at most one object named
		// "blood".
		Destroy(GameObject.Find("blood"));

		tapToResume.SetActive(true);
	}

	/// <summary>
	/// Reads the status before setting it to 0. During play the status is 1 or -1, so the player is
	/// knocked sideways in that direction at 1.5 upward, for example x = -1 with the DieLeft
	/// animation when the status is -1.
	/// </summary>
	public void die(string dieType) {
		soundSource.playDie();
		cameraController.shakeCamera(0.08f, 0.2f);

		player.GetComponent<Collider2D>().enabled = false;
		player.GetComponent<Rigidbody2D>().velocity = new Vector2(getStatus(), 1.5f);

		string eventName = "gameOver";
		Dictionary<string, object> obj = new Dictionary<string, object>();
		obj.Add("height", currentHeight);
		obj.Add("hatOnHead", hatScript.isOnHead());
		obj.Add("gameCount", gameCount);
		obj.Add("dieType", dieType);
		
		Analytics.CustomEvent(eventName, obj);

		if (getStatus() > 0) {
			playerAnimator.SetBool("DieRight", true);
		} else {
			playerAnimator.SetBool("DieLeft", true);
		}

		if (hat != null) {
			// Only a hat still worn at death records a score, and that score is the last whole
			// number shown, not the fractional height.
			if(hatScript.isOnHead()) {
				Hat.setScoreWithHat(currentHeightLastSet);
			}

			hatScript.setOnHead(false);
		}

		setStatus(0);

		menuGameOver.show();
	}

	public void setStatus(int status) {
		gameStatus = status;
	}

	public int getStatus() {
		return gameStatus;
	}

	/// <summary>
	/// Example: gameSpeed 3 at deltaTime 0.02 gives a shift of 0.06, a height gain of 0.12 and 0.06
	/// added toward the next trap pair.
	/// </summary>
	private void moveElements() {
		currentShift = Time.deltaTime * gameSpeed;
		currentHeight += currentShift * 2f;
		heightToTrap1 += currentShift;

		// Rebuilds the score string only when the whole part changes, not every frame.
		if (currentHeightLastSet != (int)currentHeight) {
			currentHeightLastSet = (int)currentHeight;
			score.text = ((int)currentHeight).ToString() + "m";
		}

		// While the ground is visible, city layers move at 1, 0.7 and 0.5 times the shift.
		// Afterwards they move at 0.01, 0.008 and 0.006, and the whole group at 0.03.
		if (moveBottom) {
			if (bottom.transform.position.y < -0.7f) {
				moveBottom = false;
				bottom.SetActive(false);
			} else {
				bufPosition = new Vector3(bottom.transform.position.x, bottom.transform.position.y - currentShift, bottom.transform.position.z);
				bottom.transform.position = bufPosition;
				backgroundCity1.transform.Translate(0f, -currentShift, 0f);
				backgroundCity2.transform.Translate(0f, -currentShift * 0.7f, 0f);
				backgroundCity3.transform.Translate(0f, -currentShift * 0.5f, 0f);
			}
		} else {
			scrolledBackgroundGroup.transform.Translate(0f, -currentShift * 0.03f, 0f);
			backgroundCity1.transform.Translate(0f, -currentShift * 0.01f, 0f);
			backgroundCity2.transform.Translate(0f, -currentShift * 0.008f, 0f);
			backgroundCity3.transform.Translate(0f, -currentShift * 0.006f, 0f);
		}


		scrolledElements.transform.Translate(0f, -currentShift, 0f);

		if (!hatOnHead && hat != null) {
			bufPosition = new Vector3(hat.transform.position.x, hat.transform.position.y - currentShift, hat.transform.position.z);
			hat.transform.position = bufPosition;
		}

	}

	/// <summary>
	/// Leapfrogs the two beam rows. A beam below -5.6 is moved distanceBetweenBeams above the other
	/// one, and its right beam copies the new y. With l2 at 0 and a spacing of 5, l1 goes to 5.
	/// </summary>
	private void checkBeamsPosition() {
		if (l1Beam.transform.position.y < -5.6) {
			bufPosition = new Vector3(l1Beam.transform.position.x, l2Beam.transform.position.y + distanceBetweenBeams, l1Beam.transform.position.z);
			l1Beam.transform.position = bufPosition;

			bufPosition = new Vector3(r1Beam.transform.position.x, l1Beam.transform.position.y, r1Beam.transform.position.z);
			r1Beam.transform.position = bufPosition;
		}

		if (l2Beam.transform.position.y < -5.6) {
			bufPosition = new Vector3(l2Beam.transform.position.x, l1Beam.transform.position.y + distanceBetweenBeams, l2Beam.transform.position.z);
			l2Beam.transform.position = bufPosition;

			bufPosition = new Vector3(r2Beam.transform.position.x, l2Beam.transform.position.y, r2Beam.transform.position.z);
			r2Beam.transform.position = bufPosition;
		}
	}

	/// <summary>
	/// Same leapfrog for the saw groups but with a fixed spacing of 10, and each moved saw is reset
	/// through resetPosition.
	/// </summary>
	private void checkSawsPosition() {
		if (sawWithBackground1.transform.position.y < -5.6) {
			bufPosition = new Vector3(sawWithBackground1.transform.position.x, sawWithBackground2.transform.position.y + 10f, sawWithBackground1.transform.position.z);
			sawWithBackground1.transform.position = bufPosition;
			saw1.resetPosition();
		}

		if (sawWithBackground2.transform.position.y < -5.6) {
			bufPosition = new Vector3(sawWithBackground2.transform.position.x, sawWithBackground1.transform.position.y + 10f, sawWithBackground2.transform.position.z);
			sawWithBackground2.transform.position = bufPosition;
			saw2.resetPosition();
		}
	}

	private Vector3 bufPosition;

	private void generateTrap() {
		// Trap y is random in [10, 8.5 + threshold + 2]. With the starting threshold of 6 that is
		// [10, 15.5]. After 80 pairs the threshold reaches its floor of 2, giving [10, 11.5].
		if (heightToTrap1 >= freqGenerateTrap1) {
			heightToTrap1 = 0;

			bufPosition = new Vector3(leftTrapXPos, UnityEngine.Random.Range(10f, 10f + freqGenerateTrap1 - 0.5f), trapZPos);
			poolManager.ReuseObject(leftTrapPrefab, bufPosition, Quaternion.identity);

			bufPosition = new Vector3(rightTrapXPos, UnityEngine.Random.Range(10f, 10f + freqGenerateTrap1 - 0.5f), trapZPos);
			poolManager.ReuseObject(rightTrapPrefab, bufPosition, Quaternion.identity);

			freqGenerateTrap1 -= 0.05f;
			if (freqGenerateTrap1 < 2) freqGenerateTrap1 = 2;
		}
	}
	
	private bool over100, over100Hat, over150, over150SantaHat;
	private int value;

	private bool over150Hat, over200, over200Hat, over300, over300Hat;

	/// <summary>
	/// Each milestone fires at most once per run through its bool flag and adds 1 to a persistent
	/// counter. A hat unlocks on the run that takes that counter to 1 or 2, so later runs unlock
	/// nothing more. The "Hat" variants count only while a hat is worn.
	/// </summary>
	private void checkTarget() {
		if (over100 == false && currentHeight > 100) {
			over100 = true;
			value = PlayerPrefs.GetInt("over100", 0) + 1;
			PlayerPrefs.SetInt("over100", value);
			if (value == 1)
				unlockHat("westwood");
			if (value == 2)
				unlockHat("farmer");
		}

		if (over100Hat == false && currentHeight > 100 && hatOnHead == true) {
			over100Hat = true;
			value = PlayerPrefs.GetInt("over100Hat", 0) + 1;
			PlayerPrefs.SetInt("over100Hat", value);
			if (value == 2)
				unlockHat("roboman");
		}

		if (over150 == false && currentHeight > 150) {
			over150 = true;
			value = PlayerPrefs.GetInt("over150", 0) + 1;
			PlayerPrefs.SetInt("over150", value);
			if (value == 2)
				unlockHat("guess_who");
		}

		if (over150Hat == false && currentHeight > 150 && hatOnHead == true) {
			over150Hat = true;
			value = PlayerPrefs.GetInt("over150Hat", 0) + 1;
			PlayerPrefs.SetInt("over150Hat", value);
			if (value == 2)
				unlockHat("diver");
		}

		if (over200 == false && currentHeight > 200) {
			over200 = true;
			value = PlayerPrefs.GetInt("over200", 0) + 1;
			PlayerPrefs.SetInt("over200", value);
			if (value == 2)
				unlockHat("sheriff");
		}

		if (over200Hat == false && currentHeight > 200 && hatOnHead == true) {
			over200Hat = true;
			value = PlayerPrefs.GetInt("over200Hat", 0) + 1;
			PlayerPrefs.SetInt("over200Hat", PlayerPrefs.GetInt("over200Hat", 0) + 1);
			if (value == 2)
				unlockHat("plumber");
		}

		if (over300 == false && currentHeight > 300) {
			over300 = true;
			value = PlayerPrefs.GetInt("over300", 0) + 1;
			PlayerPrefs.SetInt("over300", value);
			if (value == 1)
				unlockHat("commando");
			if (value == 2)
				unlockHat("pirate");
		}

		if (over300Hat == false && currentHeight > 300 && hatOnHead == true) {
			over300Hat = true;
			value = PlayerPrefs.GetInt("over300Hat", 0) + 1;
			PlayerPrefs.SetInt("over300Hat", value);
			if (value == 2)
				unlockHat("grandpa");
		}

		// Sets the unlock key directly instead of calling unlockHat, so SocialUtils is not told.
		if (over150SantaHat == false && currentHeight > 150 && hatOnHead == true && hatOnHeadNr == 14) {
			over150SantaHat = true;
			PlayerPrefs.SetInt("over150SantaHat", PlayerPrefs.GetInt("over150SantaHat", 0) + 1);
			PlayerPrefs.SetInt("rudolf_unlock", 1);
		}
	}

	/// <summary>
	/// Reports the unlock through SocialUtils and stores name + "_unlock" = 1 in PlayerPrefs.
	/// </summary>
	private void unlockHat(string name) {
		SocialUtils.unlockHat(name);
		PlayerPrefs.SetInt(name + "_unlock", 1);
	}

	/// <summary>
	/// Sends the height at quit, the selected hat, the session count and Time.time, which counts
	/// seconds since the app started.
	/// </summary>
	void OnApplicationQuit() {
		string eventName = "gameQuit";
		Dictionary<string, object> obj = new Dictionary<string, object>();
		obj.Add("lastHeight", currentHeight);
		obj.Add("hatOnHeadNr", hatOnHeadNr);
		obj.Add("gameCount", gameCount);
		obj.Add("gameTime", Time.time);
		
		Analytics.CustomEvent(eventName, obj);
	}
}
