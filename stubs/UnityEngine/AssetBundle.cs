// Stand-in for UnityEngine.AssetBundle: no bundle is ever downloaded here, so none holds assets.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public string[] GetAllAssetNames() => new string[0];
        public T LoadAsset<T>(string name) where T : Object => null;
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
