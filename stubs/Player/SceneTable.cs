// The player's scene table: the host registers, per build index, the code that builds the scene's root objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityPlayer
{
    public static class SceneTable
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();

        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static GameObject Root(string name, params Type[] components) => Child(null, name, components);
        public static GameObject Child(GameObject parent, string name, params Type[] components) => Child(parent, name, new string[0], components);

        /// <summary>Builds an object whose children at the given paths start inactive, as a scene holds its hidden windows.</summary>
        public static GameObject Child(GameObject parent, string name, string[] inactive, params Type[] components)
        {
            Engine.suspend++;
            GameObject go;
            try
            {
                go = new GameObject(name);
                if (parent != null) go.transform.SetParent(parent.transform, false);
                foreach (var t in components) go.AddComponent(t);
                Wiring.FillAll(go, null);
                foreach (var path in inactive) go.transform.Find(path).gameObject.SetActive(false);
            }
            finally { Engine.suspend--; }
            if (Engine.suspend == 0) Engine.WakeTree(go);
            return go;
        }

        internal static bool Has(int index) => scenes.ContainsKey(index);
        internal static string NameOf(int index) => scenes.TryGetValue(index, out var s) ? s.name : index == -1 ? "DontDestroyOnLoad" : "";
        internal static void Build(int index) => scenes[index].build?.Invoke();
    }
}
