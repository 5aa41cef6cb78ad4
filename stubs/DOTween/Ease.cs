// Stand-in for DOTween's Ease, LoopType, PathType, PathMode and RotateMode, with the easing curves.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only twelve eases exist here. DOTween's own enum has many more and begins with Unset, so the
    /// integer value of each ease here differs from DOTween's.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, InOutQuad, InQuart, InExpo, OutExpo, InBack, OutBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public enum RotateMode { FastBeyond360 }

    static class EaseCurve
    {
        const float S = 1.70158f;

        public static float At(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.InExpo: return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.InBack: return t * t * ((S + 1) * t - S);
                case Ease.OutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t;
            }
        }
    }
}
