/*
 * Starts attribution tracking on scene start, using the device's unique id and the app identifier,
 * with debug logging off.
 */
using UnityEngine;


public class AppsflyerIntegration : MonoBehaviour
{
	string   devKey = "xiApTjZJV7aSYLctpK3qPh";

	// Use this for initialization
	void Start () {
		AppsFlyer.setCustomerUserID (SystemInfo.deviceUniqueIdentifier);
		AppsFlyer.setIsDebug (false);

		AppsFlyer.setAppID (Application.identifier);
    
    AppsFlyer.init(devKey);
	}
}
