/*
 * Tracks the newest app version from the Unity RemoteSettings key "newest_version_android",
 * falling back to Application.version, and raises OnNewestVersionUpdated when settings arrive. The
 * static settingsFetched flag lets an instance created after the first update read the value in
 * Awake.
 */
using System;
using UnityEngine;

public class VersionManager : MonoBehaviour
{
    public static bool giveUpdateReward;
    public string newestVersion;
    public Action OnNewestVersionUpdated;
    public static string OnAppOpenedSavedGameVersion = null;
    static bool settingsFetched;
    private void Awake()
    {
        RemoteSettings.Updated += OnSettingsUpdated;
        if (settingsFetched)
        {
            newestVersion = RemoteSettings.GetString("newest_version_android", Application.version);
        }
    }

    void OnSettingsUpdated()
    {
        settingsFetched = true;
        newestVersion = RemoteSettings.GetString("newest_version_android", Application.version);
        if (Debug.isDebugBuild)
        {
            Debug.Log($"Newest version in server: {newestVersion}");
        }
        OnNewestVersionUpdated?.Invoke();
    }

    public void CheckForUpdateReward()
    {
    }
}
