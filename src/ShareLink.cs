/*
 * Opens Android's share flow with a plain-text message that holds the score. It does this through
 * Java interop calls that build an Intent and hand it to the current Unity activity, so it works
 * only on Android.
 */
using UnityEngine;

public class ShareLink : MonoBehaviour
{
	static string subject = "TOWERMAN";
    static string body = "";

	/// <summary>
	/// The score text is followed by " points", so 42 reads "42 points".
	/// </summary>
	public static void shareText (string curScore) {
        body = "I scored " + curScore + " points in #TOWERMAN ! Can you beat my score? https://play.google.com/store/apps/details?id=com.ixlatro.towerman";

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

		// Intent setters return the intent, so each call is typed to return an AndroidJavaObject.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		intentObject.Call<AndroidJavaObject>("setType", "text/plain");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// The intent goes straight to startActivity, with no chooser wrapped around it.
		currentActivity.Call("startActivity", intentObject);
	}
}
