// Stand-in for DOTween (DG.Tweening): the fluent tween settings (SetDelay, SetEase, SetLoops,
// SetUpdate, SetTarget, OnComplete), Kill on a tween, and the Transform/Component shortcut
// extension methods (DOScale, DOScaleX/Y, DOLocalMove, DOLocalMoveX/Y, DOMoveX, DOKill).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops: number of legs; -1 (any negative) plays forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>Called once, after the last loop; callback may be null.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (complete = jump to its end first); a finished one is left as it is.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete) t.Complete();
            t.active = false;
        }
    }

    /// <summary>Shortcut tweens. Each reads its start value when it starts (after its delay) and targets the Transform.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            VectorTween(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
            FloatTween(target, () => target.localScale.x,
                x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, false);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            FloatTween(target, () => target.localScale.y,
                y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, false);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            VectorTween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTween(target, () => target.localPosition.x,
                x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTween(target, () => target.localPosition.y,
                y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            FloatTween(target, () => target.position.x,
                x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);

        /// <summary>Kills the tweens whose target is this component; complete = jump to their end first.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static Tweener FloatTween(Transform target, Func<float> get, Action<float> set, float to, float duration, bool snapping)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration,
                () => from = get(),
                e => set(Snap(Tween.Lerp(from, to, e), snapping))));
        }

        static Tweener VectorTween(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration, bool snapping)
        {
            Vector3 from = default;
            return DOTween.Add(new Tweener(target, duration,
                () => from = get(),
                e => set(new Vector3(
                    Snap(Tween.Lerp(from.x, to.x, e), snapping),
                    Snap(Tween.Lerp(from.y, to.y, e), snapping),
                    Snap(Tween.Lerp(from.z, to.z, e), snapping)))));
        }

        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;
    }
}
