/*
 * Fits the orthographic camera to the screen shape and shakes it around its start position. On
 * screens less than 1.38 times as tall as wide, such as 1024 by 768 (1.33), the size is set to 4.8
 * and the score object moves down 0.3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour {

    public GameObject score;
    private Vector3 defCameraPos;

	void Start () {
        if(Screen.height/(float)Screen.width < 1.38f)
        {
            gameObject.GetComponent<Camera>().orthographicSize = 4.8f;
            if(score != null)
            {
                score.transform.position = new Vector3 (score.transform.position.x, score.transform.position.y - 0.3f, score.transform.position.z);
            }
        }
        defCameraPos = transform.position;
    }
	
	public void shakeCamera(float shakePower,float shakeDuration)
    {
        // The arguments swap order here: power becomes the coroutine's amount and duration becomes
        // its time.
        StartCoroutine(ShakeCameraEnum(shakeDuration,shakePower));
    }

    public IEnumerator ShakeCameraEnum(float shakeTime, float shakeAmount)
	{
		while (shakeTime > 0)
		{
			Vector2 circle = Random.insideUnitCircle;
			transform.position = new Vector3( defCameraPos.x + circle.x * shakeAmount, defCameraPos.y  + circle.y * shakeAmount, defCameraPos.z  );

			shakeTime -= Time.deltaTime;

			if (shakeTime < 0)
			{
				shakeTime = 0f;
				transform.position = defCameraPos;
			}

			yield return null;
		}
	}
}
