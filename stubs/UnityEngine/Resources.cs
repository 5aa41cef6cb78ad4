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

        // A prefab file: a component type a line; "field = N" gives a list or array field N blank elements,
        // "field = a, b" blank assets with those names, "field = @Path" the prefab at that Resources path,
        // "field = ." the prefab's own component of the field's type, "field = value" a bool, enum, string or
        // float field's value;
        // "child/path: Type ..." adds components to that child ("name*" matches every child so named).
        static GameObject LoadPrefab(string path)
        {
            string file = Path.Combine(root, path) + ".prefab";
            if (!File.Exists(file)) return null;
            var types = new List<Type>();
            var lengths = new Dictionary<string, int>();
            var values = new Dictionary<string, string>();
            var children = new List<(string path, string[] types)>();
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('='), colon = line.IndexOf(':');
                if (eq > 0)
                {
                    string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                    if (int.TryParse(value, out int n)) lengths[key] = n; else values[key] = value;
                    continue;
                }
                if (colon > 0) { children.Add((line.Substring(0, colon).Trim(), line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries))); continue; }
                var t = FindType(line);
                if (t == null) Debug.LogError("Prefab " + path + ": no component type " + line);
                else types.Add(t);
            }
            bool building = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try
            {
                var go = new GameObject(Path.GetFileName(path));
                foreach (var t in types) go.AddComponent(t);
                foreach (var pair in values) SetField(go, pair.Key, pair.Value);
                Wiring.FillAll(go, lengths);
                foreach (var (childPath, names) in children)
                    foreach (var child in Match(go.transform, childPath.Split('/'), 0).ToList())
                        foreach (var name in names)
                            if (FindType(name) is Type t && child.GetComponent(t) == null) child.gameObject.AddComponent(t);
                return go;
            }
            finally { Engine.buildingAsset = building; }
        }

        static void SetField(GameObject go, string name, string value)
        {
            foreach (var c in go.Live)
                for (var type = c.GetType(); type != null; type = type.BaseType)
                {
                    var f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (f == null) continue;
                    var ft = f.FieldType;
                    if (value == ".") { f.SetValue(c, go.GetComponent(ft)); return; }
                    if (ft.IsEnum || ft == typeof(bool) || ft == typeof(string) || ft == typeof(float))
                    {
                        f.SetValue(c, ft.IsEnum ? Enum.Parse(ft, value) : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture));
                        return;
                    }
                    if (value.StartsWith("@")) { f.SetValue(c, Load(value.Substring(1), ft)); return; }
                    var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    var items = value.Split(',').Select(n => Assets.Blank(et, n.Trim())).ToList();
                    if (ft.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); f.SetValue(c, a); }
                    else { var l = (System.Collections.IList)Activator.CreateInstance(ft); foreach (var x in items) l.Add(x); f.SetValue(c, l); }
                    return;
                }
            Debug.LogError("Prefab " + go.name + ": no field " + name);
        }

        static IEnumerable<Transform> Match(Transform t, string[] path, int i)
        {
            if (i == path.Length) return new[] { t };
            string seg = path[i];
            if (seg.EndsWith("*"))
                return t.Cast<Transform>().Where(c => c.name.StartsWith(seg.TrimEnd('*'))).SelectMany(c => Match(c, path, i + 1));
            var child = t.Find(seg);
            if (child == null) { child = new GameObject(seg).transform; child.SetParent(t, false); }
            return Match(child, path, i + 1);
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
