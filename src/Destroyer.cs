/*
 * Destroys its own game object once it falls below yPosToDestroy, checked every frame.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	public float yPosToDestroy;

	void Update () {
		if (gameObject.transform.position.y < yPosToDestroy) {
			Destroy(gameObject);
		}
	}
}
