// Stand-in for UnityEngine.Caching (the asset-bundle cache): no bundle is ever downloaded here, so nothing is cached.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool IsVersionCached(string url, Hash128 hash) => false;
        public static void ClearOtherCachedVersions(string assetBundleName, Hash128 hash) { }
    }
}
