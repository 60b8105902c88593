// Stand-in for the AppsFlyer SDK: it keeps what it is given and logs init, without the key.
// No install is reported anywhere.
using UnityEngine;

public static class AppsFlyer
{
    static string customerUserID;
    static string appID;
    static bool isDebug;

    public static void setCustomerUserID(string id) { customerUserID = id; }
    public static void setIsDebug(bool debug) { isDebug = debug; }
    public static void setAppID(string id) { appID = id; }

    public static void init(string devKey)
    {
        Debug.Log("AppsFlyer init: app " + appID + ", user " + customerUserID);
    }
}
