/*
 * Drives a 2D player that jumps between walls, using an integer status held by GameEngine as its
 * state machine. Update turns a mouse click or an iCade button into a jump. While time scale is
 * zero, the same input ramps time back up instead. The status is halved before each jump so that
 * its sign gives the horizontal direction, and wall collisions set it to a jumpable value again.
 * Trap or saw contacts spawn blood and report the death through GameEngine.die, and status 0 turns
 * off collision handling and the fall check.
 */
using System.Collections;
using UnityEngine;

public class GamePlayer : MonoBehaviour
{
	public GameObject hatPoint;
	public GameObject bloodExplosionPrefab;
	public GameEngine gameEngine;
	public GameObject exitGameDialog;

	SoundSource soundSource;

	protected Animator animator;

	GameObject blood;
	GameObject hat;
	Rigidbody2D playerRb;

	bool isKeyDown;
	/// <summary>
	/// Start finds objects by name, so objects named SoundSource and Hat must exist in the scene
	/// when it runs.
	/// </summary>
	private void Start ()
	{
		soundSource = GameObject.Find ("SoundSource").GetComponent<SoundSource> ();
		animator = GetComponent<Animator> ();
		hat = GameObject.Find ("Hat");
		playerRb = gameObject.GetComponent<Rigidbody2D> ();
	}

	private void Update ()
	{
		// Falling below y = -1 counts as a death, unless the status is already 0.
		if (gameObject.transform.position.y < -1f && gameEngine.getStatus () != 0) {
			gameEngine.die ("fell");
		}
		if (Input.GetMouseButtonDown (0) || ICade.isAnyButtonDownIos ()) {
			isKeyDown = true;
			if (Time.timeScale == 0) {
				// Input is ignored while the exit dialog is open, so the game stays paused.
				if (exitGameDialog.activeSelf) {
					return;
				}
				GameObject.Find ("TapToResume").SetActive (false);
				StartCoroutine (incrementScaleTime ());
				return;
			}

			//jump from the start
			if (gameEngine.getStatus () == 3) {
				GameObject.Find ("Tip").GetComponent<Fade> ().fade (0f, 0.2f, true);
				gameEngine.setStatus (2);
				hat.GetComponent<Rigidbody2D> ().isKinematic = false;
				gameObject.GetComponent<Collider2D> ().enabled = true;
			}

			// Integer halving gives the direction: 3 and 2 become 1 (rightward) and -2 becomes -1
			// (leftward). Status 1 or -1 matches none of these, so input in mid-air does nothing.
			if (gameEngine.getStatus () == 3 || gameEngine.getStatus () == 2 || gameEngine.getStatus () == -2) {
				gameEngine.setStatus (gameEngine.getStatus () / 2);
				jump (gameEngine.getStatus ());
			}
		}
	}

	IEnumerator incrementScaleTime ()
	{
		Time.timeScale = 0.1f;
		// The scale doubles from 0.1 through 0.2, 0.4 and 0.8 to 1.6, which is clamped to 1. The
		// waits run in scaled time.
		while (Time.timeScale < 1.0f) {
			yield return new WaitForSeconds (0.05f);
			Time.timeScale *= 2f;
			if (Time.timeScale > 1f) {
				Time.timeScale = 1f;
			}
		}
	}

	public void jump(int direct) {
		soundSource.playJump ();
		animator.SetBool ("Jump", true);

		playerRb.gravityScale = 3.5f;
		// Vertical speed grows as the player gets lower: at y = 2 it is 7 + 5 = 12.
		playerRb.velocity = new Vector2 (direct * 9f, 7f + (7f - transform.position.y));

		gameEngine.saveState ();
	}

	void setHatPosition(float yPos) {
		hat.transform.position = new Vector3 (hatPoint.transform.position.x, yPos, -0.5f);
		hat.transform.rotation = Quaternion.Euler (Vector3.zero);
		hat.transform.localScale = gameObject.transform.localScale;
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (gameEngine.getStatus () == 0) {
			return;
		}
		//hit а trap
		if (coll.gameObject.tag == "TrapRight" || coll.gameObject.tag == "TrapLeft" || coll.gameObject.tag == "Saw") {
			//add bleeding
			if (coll.gameObject.tag == "Saw") {
				coll.gameObject.GetComponent<Animator> ().SetBool ("withBlood", true);
			}

			Vector2 contactPoint = coll.contacts [0].point;
			blood = Instantiate (bloodExplosionPrefab, new Vector3 (contactPoint.x, contactPoint.y, -3f), Quaternion.identity);
			blood.name = "blood";
			gameEngine.die (coll.gameObject.tag);
		}

		//collide but not die
		if (coll.gameObject.name == "RightWallCollider" && gameEngine.getStatus () == 1) {
			gameEngine.setStatus (-2);
			transform.localScale = new Vector3 (-5f, 5f, 5f);
			playerRb.gravityScale = 1f;
			animator.SetBool ("Jump", false);
		} 

		if (coll.gameObject.name == "LeftWallCollider" && gameEngine.getStatus () == -1) {
			gameEngine.setStatus (2);
			transform.localScale = new Vector3 (5f, 5f, 5f);
			playerRb.gravityScale = 1f;
			animator.SetBool ("Jump", false);
		}
	}

	/// <summary>
	/// Runs each frame a contact persists, so staying on a trap also triggers a death.
	/// </summary>
	private void OnCollisionStay2D(Collision2D coll) {
		//hit а trap
		if (gameEngine.getStatus () != 0 && (coll.gameObject.tag == "TrapRight" || coll.gameObject.tag == "TrapLeft" || coll.gameObject.tag == "Saw")) {
			//add bleeding
			if (coll.gameObject.tag == "Saw") {
				coll.gameObject.GetComponent<Animator> ().SetBool ("withBlood", true);
			}

			Vector2 contactPoint = coll.contacts [0].point;
			blood = Instantiate (bloodExplosionPrefab, new Vector3 (contactPoint.x, contactPoint.y, -3f), Quaternion.identity);
			blood.name = "blood";
			gameEngine.die (coll.gameObject.tag);
		}

	}

}
