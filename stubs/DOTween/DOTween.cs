// Stand-in for DOTween's DOTween class: the tween list, advanced each frame by a hidden "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                active.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            active.Add(t);
        }

        internal static void Remove(Tween t) => active.Remove(t);

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed || t.createdFrame == Time.frameCount) continue;
                t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime);
                if (t.complete) t.DoKill(false);
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e); }
        }

        internal static bool TargetGone(object target) => target is UnityEngine.Object o && o == null;

        static bool Matches(Tween t, object targetOrId) => targetOrId != null && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId));

        /// <summary>
        /// Only int and double getters exist in this stub, whereas DOTween itself also offers To
        /// overloads for float, vectors, colours and more.
        /// </summary>
        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Make(null, duration, () => getter(), v => setter(v), (s, f) => (int)Math.Round(s + (endValue - s) * f));

        public static Tween To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
            => Make(null, duration, () => getter(), v => setter(v), (s, f) => s + (endValue - s) * f);

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (!t.killed && Matches(t, targetOrId)) { t.DoKill(complete); n++; }
            return n;
        }

        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (!t.killed && Array.FindIndex(idsOrTargetsToExclude, x => Matches(t, x)) < 0) { t.DoKill(complete); n++; }
            return n;
        }

        public static bool IsTweening(object targetOrId) => active.Exists(t => !t.killed && !t.complete && Matches(t, targetOrId));

        internal static Tween Make<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> at)
        {
            T start = default;
            var t = new Tween(duration) { target = target };
            t.startup = () => start = get();
            t.apply = f => set(at(start, f));
            return t;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
            => new Tween(delay) { target = callback, unscaled = ignoreTimeScale, ease = Ease.Linear, onStepComplete = callback };
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
    }
}
