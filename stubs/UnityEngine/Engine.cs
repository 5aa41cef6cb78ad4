// The engine stand-in's frame loop: Unity's messages found by reflection, coroutines, Invoke, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static bool buildingAsset;
        internal static int suspend;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        sealed class Invocation { public MonoBehaviour mb; public string name; public float at, rate; }

        internal static void Register(GameObject go) => roots.Add(go);
        internal static void AddRoot(GameObject go) { if (!go.isAsset && !go.destroyed) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static int RootIndex(GameObject go) => roots.IndexOf(go);
        internal static void SetRootIndex(GameObject go, int index) { if (!roots.Remove(go)) return; roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), go); }
        internal static List<GameObject> Roots() => roots.ToList();

        internal static IEnumerable<GameObject> AllActive() => roots.ToList().SelectMany(r => GameObject.Descend(r, false));
        internal static IEnumerable<Object> FindObjects(Type type) =>
            type == typeof(GameObject) || type == typeof(Object) ? AllActive() : AllActive().SelectMany(g => g.Live).Where(type.IsInstanceOfType);

        static MethodInfo Find(Type type, string name, int args)
        {
            if (messages.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return messages[(type, name, args)] = m;
        }
        internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name, 0) != null;

        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = arg == null ? Find(mb.GetType(), name, 0) ?? Find(mb.GetType(), name, 1) : Find(mb.GetType(), name, 1);
            if (m == null) return null;
            var ps = m.GetParameters();
            try { return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
        }
        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is not MonoBehaviour mb || c.go.isAsset) return;
            behaviours.Add(mb);
            if (suspend == 0) Wake(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || suspend > 0 || b.go.isAsset) return;
            if (b.enabled) Wake(mb); else Sleep(mb);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (suspend > 0 || go.isAsset) return;
            foreach (var g in GameObject.Descend(go, true).ToList())
                foreach (var mb in g.Live.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive) Wake(mb);
                    else if (!mb.go.activeInHierarchy) { Sleep(mb); StopCoroutines(mb, c => true); }
                }
        }

        internal static void WakeTree(GameObject go)
        {
            if (go.activeInHierarchy) ActiveChanged(go, true);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, Root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                co.frame = Time.frameCount;
                co.until = cur is WaitForSeconds w ? Time.time + w.seconds : 0;
                return;
            }
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)mb && which(c)).ToList()) Finish(co);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    _ when endOfFrame || co.frame >= Time.frameCount => false,
                    WaitForSeconds _ => Time.time >= co.until,
                    Coroutine c => c.done,
                    AsyncOperation a => a.isDone,
                    _ => true,
                };
                if (ready) Resume(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) =>
            invokes.Add(new Invocation { mb = mb, name = name, at = Time.time + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 1e-5f);
                Call(inv.mb, inv.name);
            }
        }

        static void Each(string message, Func<MonoBehaviour, bool> when)
        {
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled && when(mb) && Has(mb, message)) Call(mb, message);
        }

        internal static void Frame()
        {
            Time.Advance();
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e && !mb.destroyed && mb.go.activeInHierarchy) StartCoroutine(mb, e);
                }
            Each("Update", mb => mb.started);
            RunInvokes();
            StepCoroutines(false);
            Each("LateUpdate", mb => mb.started);
            StepCoroutines(true);
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
            SceneManagement.SceneManager.EndOfFrame();
            Input.EndOfFrame();
        }

        internal static void Broadcast(string message, object arg = null)
        {
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, message, arg);
        }

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                var all = GameObject.Descend(go, true).ToList();
                foreach (var g in all) foreach (var mb in g.Live.OfType<MonoBehaviour>().ToList()) Sleep(mb);
                foreach (var g in all) foreach (var mb in g.Live.OfType<MonoBehaviour>().ToList()) if (mb.awoken) Call(mb, "OnDestroy");
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else roots.Remove(go);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Forget(c);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour mb) { Sleep(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
                c.go.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is not MonoBehaviour mb) return;
            behaviours.Remove(mb);
            StopCoroutines(mb, x => true);
            CancelInvoke(mb, null);
        }
    }
}
