// Stand-in for the ABM asset-bundle manager: there is no bundle server; a location that is a local path or file:// URL is read from disk (the manifest is an existing file and lists no bundles, a bundle is a folder whose files are its text assets), any other location reports failure, so the game keeps its built-in data.
using System;
using System.IO;
using UnityEngine;

namespace ABM
{
    public class AssetBundleManager
    {
        public static AssetBundleManager Instance { get; } = new AssetBundleManager();

        public static string GetPlatformName() => Application.platform.ToString();

        public bool isInitialized => Manifest != null;
        public AssetBundleManifest Manifest { get; private set; }

        static string LocalPath(string uri)
        {
            bool fileUrl = uri != null && uri.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            return fileUrl ? new Uri(uri).LocalPath : uri != null && !uri.Contains("://") ? uri : null;
        }

        public void Init(string uri, Action<bool> callback)
        {
            if (File.Exists(LocalPath(uri))) Manifest = new AssetBundleManifest();
            else Debug.Log("AssetBundleManager: no bundle server, manifest " + uri + " not fetched");
            callback(Manifest != null);
        }

        public void DownloadBundle(string uri, Hash128 hash, Action<float, AssetBundle> callback)
        {
            string folder = LocalPath(uri);
            if (Directory.Exists(folder)) { callback(1f, new AssetBundle(folder)); return; }
            Debug.Log("AssetBundleManager: no bundle server, " + uri + " not downloaded");
            callback(1f, null);
        }
    }
}
