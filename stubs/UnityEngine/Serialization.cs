// Unity's serialization as the stand-in needs it: Instantiate's field-by-field clone and the blank wiring of prefab/scene fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngine(Type t) => t.Assembly == engine;
        static bool IsBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            // Nested collections such as int[][] or List<List<int>> pass these checks, but Unity
            // does not serialize a collection of collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType) return false;
            // Any struct passes here, even without [Serializable]. Unity serializes a custom
            // struct only when it carries that attribute, so such a field is copied by this
            // Instantiate but not by Unity's.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) || IsEngine(t);
        }

        // Fields that Unity keeps: public or [SerializeField] on the game's types; every field of the engine stand-in's own types.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType)
                foreach (var x in t.GetFields(All))
                {
                    // Auto-property backing fields on the game's types are dropped here even when
                    // marked [field: SerializeField], which Unity does serialize.
                    if (x.IsLiteral || x.IsDefined(typeof(CompilerGeneratedAttribute)) && !IsEngine(t)) continue;
                    if (HasDelegate(x.FieldType)) continue;
                    // A readonly field marked [SerializeField] is kept here, but Unity does not
                    // serialize readonly fields.
                    if (IsEngine(t) || (x.IsPublic && !x.IsInitOnly && !x.IsDefined(typeof(NonSerializedAttribute)) || x.IsDefined(typeof(SerializeField))) && IsSerializable(x.FieldType))
                        list.Add(x);
                }
            return cache[type] = list.ToArray();
        }

        internal static readonly object Skip = new object();
        static bool HasDelegate(Type t) => typeof(Delegate).IsAssignableFrom(t) || t.IsArray && HasDelegate(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && HasDelegate(t.GetGenericArguments()[0]);

        internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            if (v is string || type.IsValueType) return v;
            if (depth > 10) return Skip;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map, depth + 1); if (e != Skip) arr.SetValue(e, i); }
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) { var c = Copy(e, map, depth + 1); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            if (!IsSerializable(type)) return Skip;
            var n = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType()))
            {
                var c = Copy(f.GetValue(from), map, depth);
                if (c != Skip) f.SetValue(to, c);
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An Object that is neither a GameObject nor a component is copied with
                // MemberwiseClone, so its lists and other reference fields stay shared with the
                // original. Unity's Instantiate gives the copy its own serialized data.
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.suspend++;
            try
            {
                root = Make(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && c is not Transform)
                        Serialized.CopyFields(c, pair.Value, map, 0);
                root.name = src.name + "(Clone)";
                if (src.isAsset || !worldStays && parent != null)
                {
                    if (parent != null) root.transform.SetParent(parent, false);
                }
                else
                {
                    var t = src.transform;
                    if (parent != null) root.transform.SetParent(parent, false);
                    root.transform.position = t.position; root.transform.rotation = t.rotation;
                }
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            }
            finally { Engine.suspend--; }
            if (Engine.suspend == 0) Engine.WakeTree(root);
            return map[original];
        }

        static GameObject Make(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.SetActive(src.activeSelf);
            map[src] = g;
            var st = (RectTransform)src.transform; var dt = (RectTransform)g.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot; dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.Live.Where(c => c is not Transform).ToList())
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                Engine.ComponentAdded(n);
                map[c] = n;
            }
            foreach (Transform child in st)
                Make(child.gameObject, map).transform.SetParent(dt, false);
            return g;
        }
    }

    // Stands in for the wiring a prefab or scene holds: serialized reference fields get blank children holding that type.
    internal static class Wiring
    {
        internal static void FillAll(GameObject go, Dictionary<string, int> lengths, HashSet<Type> chain = null)
        {
            foreach (var c in go.Live.Where(c => c is not Transform && !Serialized.IsEngine(c.GetType())).ToList())
                Fill(c, c.transform, new HashSet<Type>(chain ?? new HashSet<Type>()) { c.GetType() }, lengths);
        }

        static void Fill(object target, Transform parent, HashSet<Type> chain, Dictionary<string, int> lengths)
        {
            foreach (var f in Serialized.Fields(target.GetType()))
            {
                if (f.IsDefined(typeof(HideInInspector))) continue;
                int len = lengths != null && lengths.TryGetValue(f.Name, out var n) ? n : 0;
                var cur = f.GetValue(target);
                var ft = f.FieldType;
                if (cur is Object o ? !o.destroyed : cur != null && cur is not IList)
                {
                    if (cur is not string && cur is not Object && ft.IsClass && !Serialized.IsEngine(ft) && !chain.Contains(ft)) Fill(cur, parent, new HashSet<Type>(chain) { ft }, null);
                    continue;
                }
                if (cur is IList && len == 0) continue;
                var v = Make(f.FieldType, f.Name, parent, chain, len);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Make(Type t, string name, Transform parent, HashSet<Type> chain, int len)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = Enumerable.Range(0, len).Select(i => Make(et, name + " (" + i + ")", parent, chain, 0)).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(et, len); for (int i = 0; i < len; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            if (t == typeof(GameObject)) return Child(name, parent).gameObject;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract || chain.Contains(t)) return null;
                var g = Child(name, parent);
                if (g.GetComponent(t) is Component existing) return existing;
                var c = g.AddComponent(t);
                FillAll(g, null, new HashSet<Type>(chain) { t });
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t)) return t.IsAbstract || t == typeof(TextAsset) ? null : Assets.Blank(t, name);
            if (t.IsClass && !t.IsAbstract && Serialized.IsSerializable(t) && !chain.Contains(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(t);
                if (!Serialized.IsEngine(t)) Fill(o, parent, new HashSet<Type>(chain) { t }, null);
                return o;
            }
            return null;
        }

        static GameObject Child(string name, Transform parent)
        {
            if (parent.Find(name) is Transform found) return found.gameObject;
            var g = new GameObject(name);
            g.transform.SetParent(parent, false);
            return g;
        }
    }
}
