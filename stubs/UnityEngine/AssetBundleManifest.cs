// Stand-in for UnityEngine.AssetBundleManifest: no manifest is ever fetched here, so none lists bundles.
namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }
}
