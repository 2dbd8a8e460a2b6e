// Stand-in for the DOTween tweening library (DG.Tweening): each tween moves its value every frame
// over its duration, with loops, sequences and OnComplete. The engine stand-in's loop updates it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here, and a new tween starts as Linear because that is the enum's
    /// first value. DOTween offers many more eases and gives new tweens its default ease, OutQuad.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool autoKill = true;
        internal bool killed;
        internal bool completed;
        internal bool begun;
        internal bool owned;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;

        // Not killed; a finished tween is killed unless auto-kill is off.
        public bool active
        {
            get { return !killed; }
        }

        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal void Advance(float dt)
        {
            if (killed || completed) return;
            if (!ReferenceEquals(target, null) && !target)
            {
                killed = true;
                return;
            }
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
            }
            if (!begun)
            {
                begun = true;
                Begin();
            }
            elapsed += dt;
            float total = loops < 0 ? float.PositiveInfinity : duration * loops;
            if (elapsed >= total)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                completed = true;
                if (onComplete != null) onComplete();
                if (autoKill && completed && !owned) killed = true;
                return;
            }
            if (duration <= 0) return;
            int loop = (int)(elapsed / duration);
            float t = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(Eased(t));
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                default: return t;
            }
        }

        internal void Rewind()
        {
            elapsed = 0;
            completed = false;
            killed = false;
            begun = false;
        }
    }

    public class Tweener : Tween
    {
        readonly Action _begin;
        readonly Action<float> _apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            _begin = begin;
            _apply = apply;
            DOTween.tweens.Add(this);
        }

        internal override void Begin() { _begin(); }
        internal override void Apply(float t) { _apply(t); }

        // A tween between two values of any kind, read when it starts.
        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, float, T> at, float duration)
        {
            T start = default(T);
            return new Tweener(target, duration, () => start = get(), t => set(at(start, t)));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            DOTween.tweens.Add(this);
        }

        internal void Add(Tween tween)
        {
            if (tween != null)
            {
                tween.owned = true;
                DOTween.tweens.Remove(tween);
                // A child gets a slot of one pass of its duration, whatever its loops. DOTween's
                // Append makes room for all of the child's loops.
                _items.Add(new KeyValuePair<float, Tween>(duration, tween));
                duration += tween.duration;
            }
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override void Begin()
        {
            foreach (KeyValuePair<float, Tween> item in _items) item.Value.Rewind();
        }

        internal override void Apply(float t)
        {
            float now = t * duration;
            foreach (KeyValuePair<float, Tween> item in _items)
            {
                Tween tween = item.Value;
                if (now < item.Key || tween.completed) continue;
                tween.Advance(now - item.Key - tween.elapsed);
            }
        }
    }

    public class TweenParams
    {
        internal Ease ease;

        /// <summary>
        /// overshootOrAmplitude and period are ignored. DOTween uses them to shape its Back,
        /// Elastic and Flash eases, which this stub lacks.
        /// </summary>
        public TweenParams SetEase(Ease ease, float? overshootOrAmplitude = null, float? period = null)
        {
            this.ease = ease;
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToArray()) tween.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && !t.completed) t.Advance(float.MaxValue);
            t.killed = true;
        }

        /// <summary>
        /// Both arguments are ignored, and Rewind does not restore the delay that the first run
        /// used up, so a restarted tween does not wait again. DOTween waits the delay again by
        /// default. A killed tween is revived here, while DOTween treats a killed tween as invalid.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            t.Rewind();
            if (!DOTween.tweens.Contains(t) && !t.owned) DOTween.tweens.Add(t);
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitWhile(() => t.active && !t.completed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Only the ease is copied, since TweenParams here holds nothing else. DOTween's SetAs also
        /// carries over the delay, loops, callbacks and other settings.
        /// </summary>
        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            t.ease = tweenParams.ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        // The tween waits this long before it starts (and reads its start value).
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

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        // Kills the live tweens on the target and returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> found = DOTween.tweens.FindAll(t => ReferenceEquals(t.target, target) && !t.killed);
            found.ForEach(t => t.Kill(complete));
            return found.Count;
        }

        /// <summary>
        /// snapping is ignored here, while in DOTween true rounds the tweened values to whole
        /// numbers. The same holds for DOLocalMoveX and the Rigidbody2D DOMove.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, () => target.position, v => target.position = v, (s, t) => Lerp(s, endValue, t), duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.To(target, () => target.localPosition, v => target.localPosition = v,
                (s, t) => new Vector3(s.x + (endValue - s.x) * t, s.y, s.z), duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, () => target.localScale, v => target.localScale = v, (s, t) => Lerp(s, endValue, t), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.localScale, v => target.localScale = v,
                (s, t) => new Vector3(s.x + (endValue - s.x) * t, s.y, s.z), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, () => target.eulerAngles, v => target.eulerAngles = v, (s, t) => Lerp(s, endValue, t), duration);
        }

        // Shakes the scale by the punch, dying out, and ends where it started.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweener.To(target, () => target.localScale, v => target.localScale = v,
                (s, t) => t >= 1 ? s : s + punch * ((float)Math.Sin(t * Math.PI * Math.Max(1, vibrato)) * (1 - t)), duration);
        }
    }

    public static class DOTweenModulePhysics2D
    {
        /// <summary>
        /// Sets the transform's position directly, while DOTween's module moves the body with
        /// Rigidbody2D.MovePosition.
        /// </summary>
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
        {
            Transform transform = target.transform;
            return Tweener.To(target, () => (Vector2)transform.position, v => transform.position = v,
                (s, t) => s + (endValue - s) * t, duration);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a),
                (s, t) => s + (endValue - s) * t, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tweener.To(target, () => target.color, c => target.color = c, (s, t) => Color.Lerp(s, endValue, t), duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a),
                (s, t) => s + (endValue - s) * t, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.To(target, () => target.fillAmount, f => target.fillAmount = f, (s, t) => s + (endValue - s) * t, duration);
        }
    }
}
