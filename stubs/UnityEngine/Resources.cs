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
            var children = new List<(string path, Type[] types)>();
            var lengths = new Dictionary<string, int>();
            var values = new List<(int child, int comp, Type type, string field, string value)>();
            Type target = null;
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith(">"))
                {
                    var parts = line.Substring(1).Split(':');
                    children.Add((parts[0].Trim(), parts.Length < 2 ? new Type[0] : parts[1].Split(',').Select(n => n.Trim()).Where(n => n.Length > 0)
                        .Select(n => FindType(n) ?? throw new Exception("Prefab " + path + ": no component type " + n)).ToArray()));
                    target = children[children.Count - 1].types.LastOrDefault();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    string field = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                    var f = target?.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f == null || typeof(System.Collections.IList).IsAssignableFrom(f.FieldType) && children.Count == 0) lengths[field] = int.Parse(value);
                    else values.Add((children.Count - 1, types.Count - 1, target, field, value));
                    continue;
                }
                var t = FindType(line);
                if (t == null) Debug.LogError("Prefab " + path + ": no component type " + line);
                else types.Add(target = t);
            }
            Engine.buildingAsset = true;
            try
            {
                var go = new GameObject(Path.GetFileName(path));
                var added = types.Select(t => go.AddComponent(t)).ToList();
                var holders = new List<GameObject>();
                foreach (var (childPath, childTypes) in children)
                {
                    var parent = go.transform;
                    foreach (var name in childPath.Split('/'))
                    {
                        var next = parent.Find(name);
                        if (next == null) { next = new GameObject(name).transform; next.SetParent(parent, false); }
                        parent = next;
                    }
                    foreach (var t in childTypes) parent.gameObject.AddComponent(t);
                    Wiring.FillAll(parent.gameObject, lengths);
                    holders.Add(parent.gameObject);
                }
                foreach (var (child, comp, type, field, value) in values)
                {
                    var f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    var ft = f.FieldType;
                    object v = typeof(System.Collections.IList).IsAssignableFrom(ft) ? BlankList(ft, int.Parse(value))
                        : ft == typeof(string) ? value
                        : ft.IsEnum ? Enum.Parse(ft, value)
                        : typeof(Object).IsAssignableFrom(ft) ? Load(value, typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject) || ft == typeof(TextAsset) ? ft : typeof(Object))
                        : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture);
                    f.SetValue(child < 0 ? added[comp] : holders[child].GetComponent(type), v);
                }
                Wiring.FillAll(go, lengths);
                return go;
            }
            finally { Engine.buildingAsset = false; }
        }

        static System.Collections.IList BlankList(Type t, int n)
        {
            var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var list = t.IsArray ? (System.Collections.IList)Array.CreateInstance(et, n) : (System.Collections.IList)Activator.CreateInstance(t);
            for (int i = 0; i < n; i++) { var x = et.IsValueType ? Activator.CreateInstance(et) : et.GetConstructor(Type.EmptyTypes)?.Invoke(null); if (t.IsArray) list[i] = x; else list.Add(x); }
            return list;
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
