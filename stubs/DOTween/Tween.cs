// Stand-in for DOTween's Tween: a value moved from its start to its end over the simulated clock.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal object id, target;
        internal float delay, duration, elapsedDelay;
        internal double position;
        internal int loops = 1, completedLoops, createdFrame = UnityEngine.Time.frameCount;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, delayDone, started, complete, killed;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        internal Action startup;
        internal Action<float> apply;

        const float Epsilon = 1e-4f;

        internal Tween(float duration)
        {
            this.duration = duration;
            DOTween.Add(this);
        }

        int Loops => duration <= 0 || loops == 0 ? 1 : loops;

        internal double FullDuration => Loops < 0 ? double.PositiveInfinity : duration * Loops;

        internal void Advance(float dt)
        {
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Epsilon) return;
                delayDone = true;
                dt = Math.Max(0, elapsedDelay - delay);
            }
            Goto(position + dt);
        }

        internal void Goto(double to)
        {
            if (DOTween.TargetGone(target)) { DoKill(false); return; }
            if (!started)
            {
                started = true;
                if (!Safely(startup)) return;
                DOTween.Call(onStart);
            }
            if (killed) return;
            double full = FullDuration;
            position = Math.Min(to, full);
            bool done = position >= full - Epsilon;
            if (done) position = full;
            int steps = done ? Loops : (int)((position + Epsilon) / duration);
            int loop = done ? Loops - 1 : steps;
            float f = done ? 1 : (float)Math.Max(0, position / duration - steps);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            if (!Safely(() => Apply(f)) || killed) return;
            DOTween.Call(onUpdate);
            for (; completedLoops < steps && !killed; completedLoops++) DOTween.Call(onStepComplete);
            if (done && !complete && !killed)
            {
                complete = true;
                DOTween.Call(onComplete);
            }
        }

        bool Safely(Action action)
        {
            try { action?.Invoke(); return true; }
            catch (Exception e) { UnityEngine.Debug.LogWarning("DOTween: target or field is missing/null, the tween was killed: " + e.Message); DoKill(false); return false; }
        }

        internal virtual void Apply(float f) => apply?.Invoke(EaseCurve.At(ease, f));

        internal void DoKill(bool toEnd)
        {
            if (killed) return;
            if (toEnd && !complete && Loops >= 0)
            {
                delayDone = true;
                Goto(FullDuration);
            }
            killed = true;
            DOTween.Remove(this);
        }
    }
}
