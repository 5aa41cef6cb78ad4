// Stand-in for UnityEngine.Resources: text assets and plain-text prefab files from the shipped Resources folder; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExts = { ".txt", ".json", ".xml", ".bytes", ".csv" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out var hit) && hit) return hit;
            Object result = null;
            string file = Path.Combine(root, path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                var prefab = LoadPrefab(path);
                result = prefab == null ? null : type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
                if (result == null && type == typeof(Object)) result = LoadText(file);
            }
            else if (type == typeof(TextAsset)) result = LoadText(file);
            else if (!type.IsAbstract) result = Assets.Blank(type, Path.GetFileName(path));
            if (result != null) loaded[key] = result;
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, path);
            if (typeof(T) == typeof(Sprite))
            {
                string list = dir.TrimEnd('/') + ".sprites";
                return File.Exists(list)
                    ? File.ReadAllLines(list).Select(l => l.Trim()).Where(l => l.Length > 0).Select(n => (T)Assets.Blank(typeof(Sprite), n)).ToArray()
                    : new T[0];
            }
            if (!Directory.Exists(dir)) return new T[0];
            var names = Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct();
            return names.Select(n => Load(path.TrimEnd('/') + "/" + n, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        static TextAsset LoadText(string file)
        {
            var f = textExts.Select(e => file + e).FirstOrDefault(File.Exists);
            return f == null ? null : new TextAsset(Path.GetFileName(file), File.ReadAllBytes(f));
        }

        static GameObject LoadPrefab(string path)
        {
            string file = Path.Combine(root, path) + ".prefab";
            if (!File.Exists(file)) return null;
            var types = new List<Type>();
            var lengths = new Dictionary<string, int>();
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq > 0) { lengths[line.Substring(0, eq).Trim()] = int.Parse(line.Substring(eq + 1).Trim()); continue; }
                var t = FindType(line);
                if (t == null) Debug.LogError("Prefab " + path + ": no component type " + line);
                else types.Add(t);
            }
            Engine.buildingAsset = true;
            try
            {
                var go = new GameObject(Path.GetFileName(path));
                foreach (var t in types) go.AddComponent(t);
                Wiring.FillAll(go, lengths);
                return go;
            }
            finally { Engine.buildingAsset = false; }
        }

        static Type[] componentTypes;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (componentTypes == null)
            {
                foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
                componentTypes = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(Component).IsAssignableFrom(t)).ToArray();
            }
            if (!types.TryGetValue(name, out var type))
                types[name] = type = componentTypes.FirstOrDefault(t => t.FullName == name) ?? componentTypes.FirstOrDefault(t => t.Name == name);
            return type;
        }
    }
}
