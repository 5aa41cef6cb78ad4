/*
 * Holds one client room row read from JSON by Newtonsoft, plus the logic that fetches that room's
 * decor asset bundle. DownloadExtensionAsset picks a source: a URI remembered in PlayerPrefs, a
 * Firebase download URI on Google Play, or a local bundle path. It hands that source and a
 * manifest hash to AssetBundleManager. Each progress report is passed on through
 * DecorDataBundleDownload after any delivered bundle is unloaded, and the busy flag clears when
 * progress reaches 1. The chosen URI and hash are saved under keys built from _RoomIdx, so later
 * calls take the saved-URI branch.
 */
using System.Collections.Generic;
using ABM;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ClientRoomDataRow
{
    /// <summary>
    /// Subscribers get the progress and the bundle, but a non-null bundle has already had
    /// Unload(true) called on it before the event is raised.
    /// </summary>
    public delegate void DecorDataBundleDownloadEvent(float progress, AssetBundle assetbundle);
    public DecorDataBundleDownloadEvent DecorDataBundleDownload;

    [JsonProperty("ClientSprite")]
    public string _ClientSprite;
    [JsonProperty("ClientName")]
    public string _ClientName;
    [JsonProperty("RoomIdx")]
    public int _RoomIdx;
    [JsonProperty("Room")]
    public string _Room;
    [JsonProperty("Desc")]
    public string _Desc;
    [JsonProperty("RequirementRoom")]
    public int _RequirementRoom;
    [JsonProperty("Requirement")]
    public List<string> _Requirement = new List<string>();

    /// <summary>
    /// Blocks overlapping downloads. It is set at the start and cleared only when a callback
    /// reports progress exactly 1 or the Firebase lookup returns no URI.
    /// </summary>
    public bool IsDownloadingDecorAsset;

    public void DownloadExtensionAsset()
    {
        if (IsDownloadingDecorAsset)
        {
            return;
        }

        IsDownloadingDecorAsset = true;

        // Keys are "decor_" or "decor_hash_" plus the room index, so room 3 uses "decor_3" and
        // "decor_hash_3". Both default to null when nothing was saved.
        var savedBundleUriString = PlayerPrefs.GetString("decor_" + _RoomIdx, null);
        var savedBundleHash = PlayerPrefs.GetString("decor_hash_" + _RoomIdx, null);

        // The current hash for this bundle in the loaded manifest; it is compared with the saved
        // hash to spot a changed bundle.
        Hash128 manifestHash = AssetBundleManager.Instance.Manifest.GetAssetBundleHash("decor_" + _RoomIdx);
        // No saved URI means this room's bundle has not been requested before.
        if (string.IsNullOrEmpty(savedBundleUriString))
        {
            if (Settings.targetPlatform == TargetPlatform.GooglePlay)
            {
                // The lookup is asynchronous, so the preferences are written inside the callback
                // and only when a non-empty URI comes back.
                FirebaseBackend.FirebaseManager.Instance.GetAssetBundleDownloadUri("decor_" + _RoomIdx, (uriString) =>
                {
                    if (!string.IsNullOrEmpty(uriString))
                    {
                        AssetBundleManager.Instance.DownloadBundle(uriString, manifestHash, (progress, bundle) =>
                        {
                            if (bundle != null)
                            {
                                bundle.Unload(true);
                            }
                            DecorDataBundleDownload?.Invoke(progress, bundle);
                            if (progress == 1)
                            {
                                IsDownloadingDecorAsset = false;
                            }
                        });
                        // The URI and hash are saved as soon as the download starts, not when it
                        // finishes.
                        PlayerPrefs.SetString("decor_hash_" + _RoomIdx, manifestHash.ToString());
                        PlayerPrefs.SetString("decor_" + _RoomIdx, uriString);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        // An empty URI is reported as finished with a null bundle, so listeners
                        // stop waiting and the busy flag resets.
                        DecorDataBundleDownload?.Invoke(1, null);
                        IsDownloadingDecorAsset = false;
                    }
                });
            }
            else
            {
                AssetBundleManager.Instance.DownloadBundle(Utilities.GetBundleLocalPath("decor_" + _RoomIdx), manifestHash, (progress, bundle) =>
                {
                    if (bundle != null)
                    {
                        bundle.Unload(true);
                    }
                    DecorDataBundleDownload?.Invoke(progress, bundle);
                    if (progress == 1)
                    {
                        IsDownloadingDecorAsset = false;
                    }
                });
                PlayerPrefs.SetString("decor_hash_" + _RoomIdx, manifestHash.ToString());
                PlayerPrefs.SetString("decor_" + _RoomIdx, Utilities.GetBundleLocalPath("decor_" + _RoomIdx));
                PlayerPrefs.Save();
            }
        }
        else
        {
            // The hash has changed: the saved URI is reused with the new manifest hash, and that
            // hash is then stored.
            if (savedBundleHash != manifestHash.ToString())
            {
                AssetBundleManager.Instance.DownloadBundle(savedBundleUriString, manifestHash, (progress, bundle) =>
                {
                    if (bundle != null)
                    {
                        bundle.Unload(true);
                    }
                    DecorDataBundleDownload?.Invoke(progress, bundle);
                    if (progress == 1)
                    {
                        IsDownloadingDecorAsset = false;
                    }
                });
                PlayerPrefs.SetString("decor_hash_" + _RoomIdx, manifestHash.ToString());
                PlayerPrefs.SetString("decor_" + _RoomIdx, savedBundleUriString);
                PlayerPrefs.Save();
            }
            else
            {
                // The hash is unchanged: the download uses the parsed saved hash, and the
                // preferences are left as they are.
                AssetBundleManager.Instance.DownloadBundle(savedBundleUriString, Hash128.Parse(savedBundleHash), (progress, bundle) =>
                {
                    if (bundle != null)
                    {
                        bundle.Unload(true);
                    }
                    DecorDataBundleDownload?.Invoke(progress, bundle);
                    if (progress == 1)
                    {
                        IsDownloadingDecorAsset = false;
                    }
                });
            }
        }
    }
}
