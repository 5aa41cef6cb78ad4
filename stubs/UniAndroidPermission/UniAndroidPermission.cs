// Stand-in for the UniAndroidPermission plugin: a request is accepted (granted) and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE }

public static class UniAndroidPermission
{
    static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission) => granted.Contains(permission);

    /// <summary>
    /// Every request is granted at once, and the deny callbacks never run.
    /// </summary>
    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        Debug.Log("Permission: " + permission + " granted");
        granted.Add(permission);
        onAllow?.Invoke();
    }
}
