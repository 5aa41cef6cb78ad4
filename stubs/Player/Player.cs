// The player: runs the simulated frames and reads one command a line (wait, tap, call, key, screen, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityPlayer
{
    public static class Player
    {
        internal static bool quitRequested;
        static GameObject selected;

        public static void Start(int buildIndex)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            MainThreadTasks.Run(() => SceneManager.LoadNow(buildIndex));
        }

        public static void Run(TextReader input)
        {
            string line;
            while (!quitRequested && (line = input.ReadLine()) != null)
                if (!Execute(line)) break;
            Quit();
        }

        public static void Frames(int count) => MainThreadTasks.Run(() => { for (int i = 0; i < count && !quitRequested; i++) Engine.Frame(); });

        public static bool Execute(string line)
        {
            var parts = Split(line.Trim());
            if (parts.Count == 0) return true;
            Console.WriteLine("> " + line.Trim());
            if (parts[0] == "quit") return false;
            string arg = parts.Count > 1 ? line.Trim().Substring(parts[0].Length).Trim() : "";
            try
            {
                MainThreadTasks.Run(() => { switch (parts[0])
                {
                    case "wait": Frames((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / Time.Step - 1e-4)); break;
                    case "tap": Tap(arg); break;
                    case "call": Call(parts.Skip(1).ToList()); break;
                    case "key": Input.down.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Frames(1); break;
                    case "screen": Screen(); break;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                } });
            }
            catch (Exception e) { Console.WriteLine("command failed: " + e); }
            return true;
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }

        static List<string> Split(string line)
        {
            var list = new List<string>();
            var cur = new System.Text.StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (c == ' ' && !quoted) { if (any) list.Add(cur.ToString()); cur.Clear(); any = false; }
                else { cur.Append(c); any = true; }
            }
            if (any) list.Add(cur.ToString());
            return list;
        }

        public static GameObject FindActive(string nameOrPath)
        {
            var all = Engine.AllActive().ToList();
            return all.FirstOrDefault(g => g.name == nameOrPath) ?? all.FirstOrDefault(g => PathOf(g).EndsWith("/" + nameOrPath) || PathOf(g) == nameOrPath)
                ?? all.FirstOrDefault(g => g.Live.Any(c => c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public) is PropertyInfo p
                    && p.PropertyType == typeof(string) && p.GetValue(c) as string == nameOrPath));
        }

        static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        /// <summary>
        /// Unlike Unity's EventSystem, which picks the target by raycasting the pointer position, a
        /// tap goes straight to the object FindActive returns, and OnMouseDown and OnMouseUp reach
        /// its enabled Collider2D without any physics hit test.
        /// </summary>
        static void Tap(string name)
        {
            var go = FindActive(name);
            if (go == null) { Console.WriteLine("tap: no active object " + name); return; }
            var pos = go.transform.position;
            var data = new PointerEventData();
            if (selected != null && selected != go && selected.activeInHierarchy)
                foreach (var h in selected.GetComponents<IDeselectHandler>()) h.OnDeselect(data);
            selected = go;
            bool collider = go.GetComponent<Collider2D>() is Collider2D c && c.enabled;
            Input.mouse = true;
            Input.mousePosition = new Vector3(pos.x, pos.y, 0);
            Bubble<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Bubble<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (collider) go.SendMessage("OnMouseDown");
            Frames(1);
            if (!go.activeInHierarchy) return;
            Bubble<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (collider) { go.SendMessage("OnMouseUp"); go.SendMessage("OnMouseUpAsButton"); }
            Bubble<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Bubble<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            Frames(1);
        }

        static void Bubble<T>(GameObject go, Action<T> send)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<T>().Where(h => h is not Behaviour b || b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) send(h);
                return;
            }
        }

        static void Call(List<string> args)
        {
            int dot = args[0].LastIndexOf('.');
            string typeName = args[0].Substring(0, dot), method = args[0].Substring(dot + 1);
            var values = args.Skip(1).ToArray();
            var target = Engine.AllActive().SelectMany(g => g.Live).OfType<MonoBehaviour>()
                .FirstOrDefault(m => m.isActiveAndEnabled && (m.GetType().Name == typeName || m.GetType().FullName == typeName));
            if (target == null) { Console.WriteLine("call: no active " + typeName); return; }
            var mi = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == values.Length);
            if (mi == null) { Console.WriteLine("call: no method " + method + " with " + values.Length + " argument(s) on " + typeName); return; }
            var ps = mi.GetParameters();
            var converted = values.Select((v, i) => Convert(v, ps[i].ParameterType)).ToArray();
            object result;
            try { result = mi.Invoke(mi.IsStatic ? null : target, converted); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (result is IEnumerator routine) target.StartCoroutine(routine);
        }

        static object Convert(string v, Type t)
        {
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v, true);
            return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        static void Screen()
        {
            var scene = SceneManager.GetActiveScene();
            Console.WriteLine("scene: " + scene.name + " (" + scene.buildIndex + ")");
            foreach (var root in Engine.Roots()) Print(root, 0);
        }

        static void Print(GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            var line = new string(' ', depth * 2) + go.name;
            foreach (var c in go.Live)
            {
                var p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.PropertyType == typeof(string) && (c is not Behaviour b || b.enabled))
                    line += " \"" + (p.GetValue(c) as string ?? "").Replace("\n", "\\n") + "\"";
            }
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.enabled && r.sprite != null) line += " (" + r.sprite.name + ")";
            if (go.GetComponents<IPointerClickHandler>().Length > 0) line += " [button " + go.name + "]";
            Console.WriteLine(line);
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1);
        }
    }
}
