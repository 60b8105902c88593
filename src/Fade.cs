/*
 * Animates a renderer's material alpha toward a target over a given time, driven by Update. fade
 * stores the target and an alpha-per-second rate, and fadeAction adds rate times frame time each
 * frame until the target is reached or passed. It then clamps to the target, sets the rate to zero
 * and optionally destroys the object or re-enables the BoxCollider2D that fade disabled.
 */
using UnityEngine;
public class Fade : MonoBehaviour {
	Color color;
	float targetAlpha;
	bool destroyAfterFade;
	bool enable2dColiderAfterFade;
	float forceWithSign = 0.0f;


	void Update () {
		if(forceWithSign != 0.0f)
		{
			fadeAction();
		}
	}

	void fadeAction()
	{
			color.a = color.a +  Time.deltaTime * forceWithSign;
			GetComponent<Renderer>().material.color = color;
			if( (forceWithSign < 0.0f && GetComponent<Renderer>().material.color.a <= targetAlpha) || (forceWithSign > 0.0f && GetComponent<Renderer>().material.color.a >= targetAlpha) ) 
			{
				color.a = targetAlpha;
				GetComponent<Renderer>().material.color = color;
				forceWithSign = 0.0f;
				if(destroyAfterFade == true)
				{
					Destroy(gameObject);
				}

				if(enable2dColiderAfterFade == true)
				{
					if(gameObject != null && gameObject.GetComponent<BoxCollider2D>() != null)
					{
						gameObject.GetComponent<BoxCollider2D>().enabled = true;
					}
				}
			}
	}

	public void  fade(float targetAlpha, float timeInSec ) 
	{
		fade(-1.0f,  targetAlpha, timeInSec,false,false);
	}
	public void  fade(float targetAlpha, float timeInSec, bool destroyAfterFade) 
	{
		fade(-1.0f,  targetAlpha, timeInSec,destroyAfterFade,false);
	}

	public void  fade(float startAlpha, float targetAlpha, float timeInSec,  bool destroyAfterFade, bool enable2dColiderAfterFade) 
	{
		this.targetAlpha = targetAlpha;
		color = GetComponent<Renderer>().material.color;
		// -1 is the value the short overloads pass to keep the material's current alpha.
		if(startAlpha != -1.0f)
		{
			color.a = startAlpha;
		}
		GetComponent<Renderer>().material.color = color;
		this.destroyAfterFade = destroyAfterFade;
		this.enable2dColiderAfterFade = enable2dColiderAfterFade;
		if(enable2dColiderAfterFade == true )
		{
			if(gameObject.GetComponent<BoxCollider2D>() != null)
			{
				gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		// For example, alpha 1, target 0 and 0.5 seconds give -2 per second, and the sign picks
		// the stop test in fadeAction.
		forceWithSign = (targetAlpha - color.a) / timeInSec;
	}

}
