// Stand-in for DOTween's shortcut extension methods on Transform, RectTransform and Component.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tween V3(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
            => DOTween.Make(t, duration, get, set, (s, f) => s + (end - s) * f);

        static Tween F(object target, float duration, Func<float> get, Action<float> set, float end)
            => DOTween.Make(target, duration, get, set, (s, f) => s + (end - s) * f);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        public static Tween DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
            => F(target, duration, () => target.localScale.x, x => { var v = target.localScale; v.x = x; target.localScale = v; }, endValue);

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
            => F(target, duration, () => target.localScale.y, y => { var v = target.localScale; v.y = y; target.localScale = v; }, endValue);

        /// <summary>
        /// snapping is ignored here, as in every overload below that takes it. DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.position, v => target.position = v, endValue);

        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, duration, () => target.position.y, y => { var v = target.position; v.y = y; target.position = v; }, endValue);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, duration, () => target.localPosition.x, x => { var v = target.localPosition; v.x = x; target.localPosition = v; }, endValue);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, duration, () => target.localPosition.y, y => { var v = target.localPosition; v.y = y; target.localPosition = v; }, endValue);

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
            => V3(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => DOTween.Make(target, duration, () => target.localScale, v => target.localScale = v, (s, f) => s + Punch(punch, f, vibrato * duration, elasticity));

        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => DOTween.Make(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, (s, f) => s + Punch(punch, f, vibrato * duration, elasticity));

        static Vector3 Punch(Vector3 punch, float f, float vibrations, float elasticity)
        {
            float s = MathF.Sin(f * Math.Max(2, (int)vibrations) * MathF.PI);
            return punch * (s * (1 - f) * (s < 0 ? elasticity : 1));
        }

        /// <summary>
        /// pathMode and resolution are ignored here. The path starts from the target's position and
        /// is worked out from the waypoints on each update, instead of being sampled in advance as
        /// DOTween does.
        /// </summary>
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
            => DOTween.Make(target, duration, () => target.position, v => target.position = v, (s, f) => PathPoint(s, path, pathType, f));

        static Vector3 PathPoint(Vector3 start, Vector3[] path, PathType type, float f)
        {
            var p = new Vector3[path.Length + 1];
            p[0] = start;
            path.CopyTo(p, 1);
            float total = 0;
            for (int i = 1; i < p.Length; i++) total += Len(p[i] - p[i - 1]);
            float d = Math.Clamp(f, 0, 1) * total;
            for (int i = 1; i < p.Length; i++)
            {
                float len = Len(p[i] - p[i - 1]);
                if (d > len && i < p.Length - 1) { d -= len; continue; }
                float u = len > 0 ? Math.Min(d / len, 1) : 1;
                if (type == PathType.Linear) return p[i - 1] + (p[i] - p[i - 1]) * u;
                Vector3 a = p[Math.Max(i - 2, 0)], b = p[i - 1], c = p[i], e = p[Math.Min(i + 1, p.Length - 1)];
                return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - e) * (u * u) + (3 * b - a - 3 * c + e) * (u * u * u));
            }
            return start;
        }

        static float Len(Vector3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.Make(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, (s, f) => s + (endValue - s) * f);

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => F(target, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.Make(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, (s, f) => s + (endValue - s) * f);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
