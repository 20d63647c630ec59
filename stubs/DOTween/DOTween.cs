// Stand-in for DOTween (DG.Tweening): the core tween engine. Tweens, delegates, enums,
// the static DOTween entry points (ToAlpha, Kill, KillAll, IsTweening, Init) and
// DOVirtual.DelayedCall. The engine's frame loop drives every tween through DOTween.Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, OutQuad, InBack, OutBack, InExpo }

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// A timed animation. It waits for its delay, then plays its loops (legs) of
    /// <c>duration</c> seconds each, then fires OnComplete once and is removed.
    /// A plain Tween (as made by DOVirtual.DelayedCall) changes no value.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;                 // negative = forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;      // DOTween's default ease
        internal bool isIndependentUpdate;      // SetUpdate(true): unscaled time
        internal TweenCallback onComplete;

        internal bool active = true;            // false once completed or killed
        bool _started;                          // delay over, start value read
        float _delayElapsed;
        double _time;                           // time played since the start, all loops

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        bool Infinite => loops < 0;
        int Legs => loops < 1 ? 1 : loops;

        /// <summary>Reads the start value. Called once, when the delay is over.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the animated value at eased progress e (0 = start, 1 = end).</summary>
        internal virtual void Apply(float e) { }

        internal void Step(float dt)
        {
            if (!_started)
            {
                _delayElapsed += dt;
                if (_delayElapsed < delay) return;
                dt = _delayElapsed - delay;     // time left over after the delay
                _started = true;
                Startup();
            }

            _time += dt;
            if (duration <= 0f || (!Infinite && _time >= (double)duration * Legs))
            {
                Finish();
                return;
            }
            long leg = (long)(_time / duration);
            float f = (float)((_time - leg * (double)duration) / duration);
            ApplyLeg(leg, f);
        }

        /// <summary>Jumps to the end and fires OnComplete (DOKill(true)). Endless tweens just stop.</summary>
        internal void Complete()
        {
            if (!active) return;
            if (Infinite) { active = false; return; }
            if (!_started) { _started = true; Startup(); }
            Finish();
        }

        void Finish()
        {
            ApplyLeg(Legs - 1, 1f);
            active = false;
            // As in DOTween, an exception in the callback is logged and the frame goes on.
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        void ApplyLeg(long leg, float f)
        {
            if (loopType == LoopType.Yoyo && leg % 2 == 1) f = 1f - f;
            Apply(Evaluate(ease, f));
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const double s = 1.70158;           // the usual back overshoot
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return (float)(x * x * ((s + 1) * x - s));
                case Ease.OutBack: x -= 1; return (float)(x * x * ((s + 1) * x + s) + 1);
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                default: return (float)(-x * (x - 2));   // OutQuad
            }
        }

        /// <summary>Interpolation that returns a and b exactly at 0 and 1.</summary>
        internal static float Lerp(float a, float b, float t) => a * (1f - t) + b * t;
    }

    /// <summary>A tween that animates a value through a start hook and a setter.</summary>
    public class Tweener : Tween
    {
        readonly Action _startup;
        readonly Action<float> _apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
            : base(target, duration)
        {
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup() => _startup();
        internal override void Apply(float e) => _apply(e);
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        /// <summary>Nothing to set up; kept because the game calls it at start-up.</summary>
        public static void Init() { }

        /// <summary>Tweens the alpha of a Color from its value at the start to endValue. No target.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float from = 0f;
            return Add(new Tweener(null, duration,
                () => from = getter().a,
                e =>
                {
                    Color c = getter();
                    c.a = Tween.Lerp(from, endValue, e);
                    setter(c);
                }));
        }

        /// <summary>Kills (without completing) every tween whose target is targetOrId.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in _tweens.ToArray())
            {
                if (!t.active || !Matches(t, targetOrId)) continue;
                if (complete) t.Complete();
                t.active = false;
                n++;
            }
            _tweens.RemoveAll(t => !t.active);
            return n;
        }

        public static int KillAll()
        {
            int n = 0;
            foreach (Tween t in _tweens)
            {
                if (t.active) n++;
                t.active = false;
            }
            _tweens.Clear();
            return n;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in _tweens)
                if (t.active && Matches(t, targetOrId)) return true;
            return false;
        }

        /// <summary>Called by the engine's frame loop once per frame, after Invoke timers, before LateUpdate.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            // Snapshot: callbacks may create or kill tweens. New ones start next frame.
            foreach (Tween t in _tweens.ToArray())
            {
                if (!t.active) continue;
                // Safe mode: a tween whose target object was destroyed dies quietly.
                if (t.target is UnityEngine.Object o && o == null) { t.active = false; continue; }
                t.Step(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
            _tweens.RemoveAll(t => !t.active);
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        static bool Matches(Tween t, object targetOrId) =>
            targetOrId != null && t.target != null && Equals(t.target, targetOrId);
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback after delay seconds, on unscaled time unless ignoreTimeScale is false.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween t = new Tween(null, delay);
            t.isIndependentUpdate = ignoreTimeScale;
            t.onComplete = callback;
            return DOTween.Add(t);
        }
    }
}
