// Stand-in for UnityEngine.AssetBundleManifest: a fetched manifest here lists no bundles; every hash is the zero hash.
namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }
}
