// Stand-in for the AppsFlyer SDK: accepts every call and logs it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log("AppsFlyer: key set");
    public static void setAppID(string appleAppId) => Debug.Log("AppsFlyer: app id set");
    public static void init(string devKey) => Debug.Log("AppsFlyer: init");
    public static void updateServerUninstallToken(string token) => Debug.Log("AppsFlyer: uninstall token " + token);

    /// <summary>
    /// Nothing leaves the device here, whereas the AppsFlyer SDK itself sends tracked events to
    /// AppsFlyer's servers.
    /// </summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log("AppsFlyer: event " + eventName + " {" + string.Join(", ", (eventValues ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value)) + "}");
}
