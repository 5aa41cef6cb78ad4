// Stand-in for UnityEngine.AssetBundle: a bundle read from a local folder; its assets are the folder's files, loaded as text assets by file name (with or without extension, any case).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string[] files = new string[0];

        AssetBundle() { }

        internal AssetBundle(string folder)
        {
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
            files = Directory.GetFiles(folder);
        }

        public string[] GetAllAssetNames() => files.Select(f => Path.GetFileName(f).ToLowerInvariant()).ToArray();

        public T LoadAsset<T>(string name) where T : Object
        {
            string file = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file != null && typeof(T) == typeof(TextAsset) ? new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)) as T : null;
        }

        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
