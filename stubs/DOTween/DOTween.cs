// Stand-in for DOTween: the tweens the game makes (DOMove, DOMoveX/Y, DOLocalMoveX, DOScale, DOFade),
// sequences, loops (Restart, Yoyo), Linear or the default OutQuad ease, OnComplete and Kill.
// A hidden DontDestroyOnLoad updater advances them each frame; start values are taken when each
// tween starts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only two eases exist here, while DOTween offers many more, such as InOutSine or OutBounce.
    /// </summary>
    public enum Ease { OutQuad, Linear }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool killed, started;
        internal UnityEngine.Object target;

        internal virtual void Begin() { }
        internal abstract void Apply(float time);

        // Returns true once the tween is over.
        internal bool Advance(float dt)
        {
            if (killed || (target is not null && target == null)) return true;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            bool done = loops >= 0 && elapsed >= duration * loops;
            if (duration > 0)
            {
                float time = done ? duration * loops : elapsed;
                int loop = (int)(time / duration);
                float local = time - loop * duration;
                if (loop > 0 && local < 1e-6f) { loop--; local = duration; }
                Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
            }
            else Apply(0);
            if (done) onComplete?.Invoke();
            return done;
        }

        /// <summary>
        /// Takes no complete flag, unlike DOTween's Kill(bool complete = false). The tween stops
        /// where it is, and the next Advance drops it without calling onComplete.
        /// </summary>
        public void Kill() => killed = true;
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        Vector3 start;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration;
            DOTween.Updater.tweens.Add(this);
        }
        internal override void Begin() => start = getter();
        internal override void Apply(float time)
        {
            float f = duration > 0 ? time / duration : 1;
            setter(Vector3.Lerp(start, end, ease == Ease.Linear ? f : 1 - (1 - f) * (1 - f)));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        internal Sequence() => DOTween.Updater.tweens.Add(this);

        /// <summary>
        /// Only Append exists here; DOTween's Sequence also has Join, Insert, AppendInterval and
        /// callbacks.
        /// </summary>
        public Sequence Append(Tween t)
        {
            DOTween.Updater.tweens.Remove(t);
            children.Add(t);
            duration += t.duration;
            return this;
        }
        internal override void Apply(float time)
        {
            float offset = 0;
            foreach (var t in children.Where(t => !t.killed))
            {
                if (time < offset) break;
                if (!t.started) { t.started = true; t.Begin(); }
                t.Apply(Math.Min(time - offset, t.duration));
                offset += t.duration;
            }
        }
    }

    public static class DOTween
    {
        static TweenUpdater updater;
        internal static TweenUpdater Updater => updater == null ? updater = Engine.Hidden<TweenUpdater>("[DOTween]") : updater;
        public static Sequence Sequence() => new Sequence();
    }

    internal sealed class TweenUpdater : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();
        void Update()
        {
            foreach (var t in tweens.ToList())
                if (t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => new Vector3(target.position.x, 0), v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0), duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => new Vector3(target.position.y, 0), v => target.position = new Vector3(target.position.x, v.x, target.position.z), new Vector3(endValue, 0), duration);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => new Vector3(target.localPosition.x, 0), v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0), duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            new Tweener(target, () => new Vector3(target.color.a, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0), duration);
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            new Tweener(target, () => new Vector3(target.color.a, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0), duration);
    }
}
