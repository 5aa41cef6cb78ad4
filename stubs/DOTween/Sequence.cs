// Stand-in for DOTween's Sequence: tweens placed on one timeline that plays as a single tween.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() : base(0) => ease = Ease.Linear;

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            if (t.loops < 0) t.loops = 1;
            t.delay = 0;
            t.delayDone = true;
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + (float)t.FullDuration);
            return this;
        }

        internal override void Apply(float f)
        {
            float time = EaseCurve.At(ease, f) * duration;
            // A nested tween whose insert point the sequence time has not reached is left as it
            // was. It is not rewound to its start as in DOTween.
            foreach (var (at, tween) in items.ToArray())
                if (time >= at && !tween.killed) tween.Goto(time - at);
        }
    }
}
