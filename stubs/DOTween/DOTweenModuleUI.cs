// Stand-in for DOTween's UI and sprite modules: fades and colour tweens on Graphic, CanvasGroup and SpriteRenderer.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        static Tween Alpha(object target, float duration, System.Func<Color> get, System.Action<Color> set, float end)
            => DOTween.Make(target, duration, () => get().a, a => { var c = get(); c.a = a; set(c); }, (s, f) => s + (end - s) * f);

        public static Tween DOFade(this Graphic target, float endValue, float duration)
            => Alpha(target, duration, () => target.color, c => target.color = c, endValue);

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
            => Alpha(target, duration, () => target.color, c => target.color = c, endValue);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.Make(target, duration, () => target.alpha, a => target.alpha = a, (s, f) => s + (endValue - s) * f);

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.Make(target, duration, () => target.color, c => target.color = c, (s, f) => Color.LerpUnclamped(s, endValue, f));
    }
}
