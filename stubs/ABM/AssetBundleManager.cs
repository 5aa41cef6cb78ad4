// Stand-in for the ABM asset-bundle manager: there is no bundle server, so the manifest fetch and every download report failure and the game keeps its built-in data.
using System;
using UnityEngine;

namespace ABM
{
    public class AssetBundleManager
    {
        public static AssetBundleManager Instance { get; } = new AssetBundleManager();

        public static string GetPlatformName() => Application.platform.ToString();

        public bool isInitialized => false;
        public AssetBundleManifest Manifest => null;

        public void Init(string uri, Action<bool> callback)
        {
            Debug.Log("AssetBundleManager: no bundle server, manifest " + uri + " not fetched");
            callback(false);
        }

        public void DownloadBundle(string uri, Hash128 hash, Action<float, AssetBundle> callback)
        {
            Debug.Log("AssetBundleManager: no bundle server, " + uri + " not downloaded");
            callback(1f, null);
        }
    }
}
