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
            // The cache key includes the type, so loading one prefab path as GameObject, as Object
            // and as a component builds separate copies of the prefab. In Unity all three come
            // from the same asset, so Load<GameObject>(p).GetComponent<T>() equals Load<T>(p).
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
                // Sprites are listed by name, one per non-blank line, in a text file beside the
                // folder (Icons.sprites for Icons), and each comes back blank, whereas Unity loads
                // the sprites actually stored under the path.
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
            // Only these five extensions are tried, and the first existing file in this order
            // wins, whereas Unity also makes TextAssets from other text files such as .html and
            // .yaml.
            var f = textExts.Select(e => file + e).FirstOrDefault(File.Exists);
            return f == null ? null : new TextAsset(Path.GetFileName(file), File.ReadAllBytes(f));
        }

        // A prefab file: a component type a line on the root; "field = value" sets a field of the component above
        // (a number, text, or for an object field "." the root's own component, a child path in this prefab or a
        // Resources path, "@" optional;
        // for a list a number gives that many blank elements, "a, b" blank assets so named; "a.b = v" sets field b
        // of field a, "a.2.b = v" field b of list a's third element, made as needed); "> child/path: TypeA, TypeB"
        // adds a child with those components ("name*" matches every wired child so named; "inactive" among them makes the
        // child start inactive, as an unticked object in a prefab).
        static GameObject LoadPrefab(string path)
        {
            string file = Path.Combine(root, path) + ".prefab";
            if (!File.Exists(file)) return null;
            var types = new List<Type>();
            var children = new List<(string path, Type[] types, bool inactive)>();
            var lengths = new Dictionary<string, int>();
            var values = new List<(int child, int comp, Type type, string field, string value)>();
            Type target = null;
            int targetChild = -1;
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('='), colon = line.IndexOf(':');
                if (line.StartsWith(">") || colon > 0 && (eq < 0 || colon < eq))
                {
                    if (colon < 0) colon = line.Length;
                    var names = line.Substring(Math.Min(colon + 1, line.Length)).Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    children.Add((line.Substring(0, colon).TrimStart('>').Trim(), names.Where(n => n != "inactive")
                        .Select(n => FindType(n) ?? throw new Exception("Prefab " + path + ": no component type " + n)).ToArray(), names.Contains("inactive")));
                    target = children[children.Count - 1].types.LastOrDefault();
                    targetChild = children.Count - 1;
                    continue;
                }
                if (eq > 0)
                {
                    string field = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                    var owner = Owner(target, field) ?? types.FirstOrDefault(t => Owner(t, field) != null);
                    var f = owner == null ? null : Field(owner, field);
                    int child = owner == target ? targetChild : -1;
                    if (f == null || int.TryParse(value, out _) && typeof(System.Collections.IList).IsAssignableFrom(f.FieldType) && child < 0) lengths[field] = int.Parse(value);
                    else values.Add((child, owner == target && child < 0 ? types.Count - 1 : types.IndexOf(owner), owner, field, value));
                    continue;
                }
                var t = FindType(line);
                if (t == null) Debug.LogError("Prefab " + path + ": no component type " + line);
                else { types.Add(target = t); targetChild = -1; }
            }
            bool building = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try
            {
                var go = new GameObject(Path.GetFileName(path));
                var added = types.Select(t => go.AddComponent(t)).ToList();
                var holders = new List<GameObject>();
                foreach (var (childPath, childTypes, inactive) in children)
                {
                    if (childPath.Contains("*")) { holders.Add(null); continue; }
                    var holder = Match(go.transform, childPath.Split('/'), 0).First().gameObject;
                    if (inactive) holder.SetActive(false);
                    foreach (var t in childTypes) holder.AddComponent(t);
                    Wiring.FillAll(holder, lengths);
                    holders.Add(holder);
                }
                foreach (var (child, comp, type, field, value) in values.Where(v => v.child < 0 || holders[v.child] != null))
                {
                    object owner = child < 0 ? added[comp] : holders[child].GetComponent(type);
                    foreach (var part in field.Split('.').SkipLast(1)) owner = Part(owner, part);
                    SetField(go.transform, owner, Field(type, field), value);
                }
                Wiring.FillAll(go, lengths);
                foreach (var (childPath, childTypes, inactive) in children.Where(c => c.path.Contains("*")))
                    foreach (var holder in Match(go.transform, childPath.Split('/'), 0).ToList())
                    {
                        if (inactive) holder.gameObject.SetActive(false);
                        foreach (var t in childTypes)
                            if (holder.GetComponent(t) == null) holder.gameObject.AddComponent(t);
                    }
                return go;
            }
            finally { Engine.buildingAsset = building; }
        }

        static object Part(object owner, string part)
        {
            if (!int.TryParse(part, out int i)) return Field(owner.GetType(), part).GetValue(owner);
            var list = (System.Collections.IList)owner;
            while (list.Count <= i) list.Add(Activator.CreateInstance(owner.GetType().GetGenericArguments()[0]));
            return list[i];
        }

        static Type Owner(Type type, string field) => type != null && Field(type, field) != null ? type : null;

        static FieldInfo Field(Type type, string name)
        {
            int dot = name.IndexOf('.');
            if (dot > 0 && int.TryParse(name.Substring(0, dot), out _)) return Field(type.GetGenericArguments()[0], name.Substring(dot + 1));
            if (dot > 0) return Field(type, name.Substring(0, dot)) is FieldInfo outer ? Field(outer.FieldType, name.Substring(dot + 1)) : null;
            for (; type != null; type = type.BaseType)
                if (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
            return null;
        }

        static void SetField(Transform root, object c, FieldInfo f, string value)
        {
            var ft = f.FieldType;
            if (typeof(System.Collections.IList).IsAssignableFrom(ft) && !int.TryParse(value, out _))
            {
                var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                var items = value.Split(',').Select(n => Assets.Blank(et, n.Trim())).ToList();
                var list = ft.IsArray ? (System.Collections.IList)Array.CreateInstance(et, items.Count) : (System.Collections.IList)Activator.CreateInstance(ft);
                for (int i = 0; i < items.Count; i++) if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
                f.SetValue(c, list);
                return;
            }
            f.SetValue(c, typeof(System.Collections.IList).IsAssignableFrom(ft) ? BlankList(ft, int.Parse(value))
                : ft == typeof(string) ? value
                : ft.IsEnum ? Enum.Parse(ft, value)
                : value == "." ? root.GetComponent(ft)
                : root.Find(value) is Transform inPrefab && typeof(Object).IsAssignableFrom(ft) ? (ft == typeof(GameObject) ? inPrefab.gameObject : inPrefab.GetComponent(ft))
                : typeof(Object).IsAssignableFrom(ft) ? Load(value.TrimStart('@'), typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject) || ft == typeof(TextAsset) ? ft : typeof(Object))
                : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture));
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
