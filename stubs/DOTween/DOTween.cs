// Stand-in for the DOTween tweening library (DG.Tweening): a small working replacement. Tweens
// advance on the engine's frame loop (scaled time, or unscaled after SetUpdate(true)), ease, loop,
// wait out their delay and call OnComplete; sequences run their tweens, intervals and callbacks in
// order. Only the calls the game makes are here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A small working copy of the DOTween calls the game makes: tweens sit in one static list that
    /// an updater object moves on each frame, while a sequence takes its tweens off that list and
    /// drives them from its own timeline.
    /// </summary>
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset = 0, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum PathType { Linear = 0, CatmullRom = 1 }

    public enum PathMode { Full3D = 1 }

    [Flags]
    public enum AxisConstraint { None = 0 }

    /// <summary>Settings to copy onto a tween with SetAs.</summary>
    public class TweenParams
    {
        internal Ease ease = Ease.Unset;
        internal float delay;
        internal int loops = 1;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;

        public TweenParams SetEase(Ease e) { ease = e; return this; }
        public TweenParams SetDelay(float d) { delay = d; return this; }
        public TweenParams SetLoops(int l) { loops = l; return this; }
        public TweenParams SetUpdate(bool independent) { isIndependentUpdate = independent; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal float delayElapsed;
        internal int loops = 1;
        internal int completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool started;
        internal bool killed;
        internal bool complete;
        internal bool inSequence;
        internal TweenCallback onComplete;

        public bool active => !killed;

        /// <summary>
        /// When loops is below zero (infinite loops), this stub gives the length of one loop, where
        /// DOTween gives infinity.
        /// </summary>
        public float Duration(bool includeLoops = true) => includeLoops && loops > 0 ? duration * loops : duration;

        public bool IsPlaying() => !killed && playing && !complete;

        public bool IsComplete() => complete;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !this.complete) Finish();
            killed = true;
        }

        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            elapsed = 0f;
            completedLoops = 0;
            delayElapsed = includeDelay ? 0f : delay;
            complete = false;
            started = false;
            playing = true;
            Startup();
            ApplyAt(0f);
        }

        private void Finish()
        {
            completedLoops = loops > 0 ? loops : completedLoops;
            ApplyAt(1f);
            complete = true;
            playing = false;
            onComplete?.Invoke();
        }

        /// <summary>Captures the start values, the first time the tween runs.</summary>
        internal virtual void Startup() { started = true; }

        /// <summary>Sets the target to the value at the given eased fraction of one loop.</summary>
        internal abstract void ApplyAt(float t);

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Moves the tween on; true once it has finished.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return true;
            if (TargetGone) { killed = true; return true; }
            if (!playing || complete) return complete && autoKill;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return false;
                dt = delayElapsed - delay;
            }
            if (!started) Startup();
            elapsed += dt;
            while (duration > 0f && elapsed >= duration && (loops < 0 || completedLoops + 1 < loops))
            {
                elapsed -= duration;
                completedLoops++;
                OnLoop();
            }
            if (duration <= 0f || (elapsed >= duration && loops >= 0))
            {
                elapsed = duration;
                Finish();
                if (autoKill) killed = true;
                return true;
            }
            float fraction = elapsed / duration;
            ApplyAt(EaseFunctions.Evaluate(ease, fraction));
            return false;
        }

        internal virtual void OnLoop() { }
    }

    /// <summary>A tween of one value between a start read from the target and an end.</summary>
    public class Tweener : Tween
    {
        private readonly Func<float, float, object> applyBetween;
        private readonly Action capture;

        internal Tweener(object target, float duration, Action capture, Func<float, float, object> applyBetween)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.applyBetween = applyBetween;
        }

        internal override void Startup()
        {
            base.Startup();
            capture?.Invoke();
        }

        internal override void ApplyAt(float t)
        {
            if (!started) Startup();
            if (!TargetGone) applyBetween(t, 0f);
        }

        /// <summary>
        /// This stub ignores every argument and just returns the tween, so closePath never joins
        /// the path's end back to its start as it does in DOTween, and the lock constraints lock no
        /// axis.
        /// </summary>
        public Tweener SetOptions(bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None) => this;
    }

    /// <summary>Tweens, intervals and callbacks placed on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
            public float consumed;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastAppendEnd;

        internal Sequence() { ease = Ease.Linear; }

        internal Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.inSequence = true;
                DOTween.Remove(tween);
            }
            entries.Add(new Entry { at = at, tween = tween, callback = callback });
            float end = at + (tween != null ? tween.delay + tween.Duration() : 0f);
            duration = Math.Max(duration, end);
            return this;
        }

        public Sequence Append(Tween t) { float at = lastAppendEnd; lastAppendEnd = at + t.delay + t.Duration(); return Add(at, t, null); }
        public Sequence AppendInterval(float interval) { lastAppendEnd += interval; duration = Math.Max(duration, lastAppendEnd); return this; }
        public Sequence AppendCallback(TweenCallback callback) => Add(lastAppendEnd, null, callback);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence Join(Tween t) => Add(entries.Count > 0 ? entries[entries.Count - 1].at : 0f, t, null);

        internal override void ApplyAt(float t)
        {
            float time = t * duration;
            foreach (Entry e in entries)
            {
                if (time < e.at) continue;
                if (e.callback != null)
                {
                    if (!e.fired) { e.fired = true; e.callback(); }
                    continue;
                }
                Tween inner = e.tween;
                if (inner.killed || inner.complete) continue;
                float local = time - e.at;
                if (local <= e.consumed) continue;
                inner.Advance(local - e.consumed);
                e.consumed = local;
            }
        }

        internal override void OnLoop()
        {
            ApplyAt(1f);
            foreach (Entry e in entries)
            {
                e.fired = false;
                e.consumed = 0f;
                if (e.tween != null) { e.tween.complete = false; e.tween.elapsed = 0f; e.tween.completedLoops = 0; e.tween.killed = false; }
            }
        }
    }

    /// <summary>The engine object that moves every running tween on, once a frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static DOTweenComponent updater;

        internal static Ease defaultEaseType { get; } = Ease.OutQuad;

        internal static T Register<T>(T t) where T : Tween
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            t.ease = t is Sequence ? Ease.Linear : defaultEaseType;
            running.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { running.Remove(t); }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.inSequence) continue;
                if (t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) && t.killed) running.Remove(t);
            }
            running.RemoveAll(t => t.killed);
        }

        public static Sequence Sequence() => Register(new Sequence());

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in running.ToArray())
            {
                // Only the tween's target is matched, since these tweens have no id; DOTween also
                // kills the tweens whose id, set with SetId, equals the argument.
                if (!Equals(t.target, targetOrId)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = running.Count;
            foreach (Tween t in running.ToArray()) t.Kill(complete);
            running.Clear();
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? DOTween.defaultEaseType : ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (!t.killed) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            if (p.ease != Ease.Unset) t.ease = p.ease;
            t.delay = p.delay;
            t.loops = p.loops == 0 ? 1 : p.loops;
            t.isIndependentUpdate = p.isIndependentUpdate;
            if (p.onComplete != null) t.onComplete = p.onComplete;
            return t;
        }
    }

    /// <summary>The shortcut tweens on transforms.</summary>
    public static class ShortcutExtensions
    {
        private static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 start = Vector3.zero, to = Vector3.zero;
            return DOTween.Register(new Tweener(target, duration, () => { start = get(); to = end(start); },
                (t, _) => { set(Vector3.LerpUnclamped(start, to, t)); return null; }));
        }

        /// <summary>One axis tweened on its own: the other axes stay as the object has them at each step, so tweens of two axes run together.</summary>
        private static Tweener Axis(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float endValue)
        {
            float start = 0;
            return DOTween.Register(new Tweener(target, duration, () => { start = get()[axis]; },
                (t, _) => { Vector3 v = get(); v[axis] = Mathf.LerpUnclamped(start, endValue, t); set(v); return null; }));
        }

        /// <summary>
        /// The snapping argument of this and the other shortcuts is ignored in this stub; in
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.position, v => target.position = v, s => endValue);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, duration, () => target.position, v => target.position = v, 0, endValue);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, duration, () => target.position, v => target.position = v, 1, endValue);

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, duration, () => target.position, v => target.position = v, 2, endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.localPosition, v => target.localPosition = v, s => endValue);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, duration, () => target.localScale, v => target.localScale = v, s => endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Vector(target, duration, () => target.localScale, v => target.localScale = v, s => new Vector3(endValue, endValue, endValue));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = Quaternion.identity, to = Quaternion.Euler(endValue);
            return DOTween.Register(new Tweener(target, duration, () => start = target.localRotation,
                (t, _) => { target.localRotation = Quaternion.SlerpUnclamped(start, to, t); return null; }));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 start = Vector2.zero;
            return DOTween.Register(new Tweener(target, duration, () => start = target.anchoredPosition,
                (t, _) => { target.anchoredPosition = Vector2.LerpUnclamped(start, endValue, t); return null; }));
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, s => endValue);

        /// <summary>Shakes the scale towards the punch and back, the swing shrinking to nothing at the end.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.one;
            Tweener tw = DOTween.Register(new Tweener(target, duration, () => start = target.localScale, (t, _) =>
            {
                float decay = 1f - t;
                float swing = Mathf.Sin(t * Mathf.PI * Math.Max(1, vibrato)) * decay;
                if (swing < 0f) swing *= Mathf.Clamp01(elasticity);
                target.localScale = start + punch * swing;
                return null;
            }));
            tw.ease = Ease.Linear;
            return tw;
        }

        /// <summary>Moves along the way points, through Catmull-Rom curves or straight lines, from where the target stands.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // This stub ignores resolution, pathMode and gizmoColor, and PathPoint gives each
            // stretch between way points an equal share of the time whatever its length, so the
            // speed changes from stretch to stretch; DOTween moves along the whole path at an even
            // speed.
            List<Vector3> points = new List<Vector3>();
            return DOTween.Register(new Tweener(target, duration, () =>
            {
                points.Clear();
                points.Add(target.position);
                points.AddRange(path);
            }, (t, _) =>
            {
                target.position = PathPoint(points, pathType, t);
                return null;
            }));
        }

        private static Vector3 PathPoint(List<Vector3> p, PathType type, float t)
        {
            if (p.Count == 1) return p[0];
            int segments = p.Count - 1;
            float scaled = Mathf.Clamp01(t) * segments;
            int i = Math.Min((int)scaled, segments - 1);
            float u = scaled - i;
            if (type == PathType.Linear) return Vector3.LerpUnclamped(p[i], p[i + 1], u);
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2f * p1 + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    /// <summary>The easing curves, from their standard formulas.</summary>
    internal static class EaseFunctions
    {
        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f, c4 = 2f * Mathf.PI / 3f, c5 = 2f * Mathf.PI / 4.5f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1f - Mathf.Pow(1f - t, 5f);
                case Ease.InOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
                case Ease.InExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo: return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
                case Ease.InOutBack: return t < 0.5f ? Mathf.Pow(2f * t, 2f) * ((c2 + 1f) * 2f * t - c2) / 2f : (Mathf.Pow(2f * t - 2f, 2f) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
                case Ease.InElastic: return t <= 0f ? 0f : t >= 1f ? 1f : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * c4);
                case Ease.OutElastic: return t <= 0f ? 0f : t >= 1f ? 1f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * c4) + 1f;
                case Ease.InOutElastic: return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * c5)) / 2f : Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * c5) / 2f + 1f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return t;
            }
        }

        private static float OutBounce(float t)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (t < 1f / d1) return n1 * t * t;
            if (t < 2f / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
            if (t < 2.5f / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
            return n1 * (t -= 2.625f / d1) * t + 0.984375f;
        }
    }
}
