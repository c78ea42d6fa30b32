// Stand-in for DOTween (DG.Tweening): tweens that change their target over time after each frame's Updates,
// sequences, loops, eases, callbacks and the shortcuts the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InCirc, OutQuad, OutBack }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, killed, started, completed;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal abstract void Begin();
        internal abstract void Render(float time);
        internal virtual void Rewind() { }

        internal void Start()
        {
            if (started) return;
            started = true;
            Begin();
            onStart?.Invoke();
        }

        // Moves the tween on by dt; true once it has completed.
        internal bool Advance(float dt)
        {
            Start();
            elapsed += dt;
            if (duration <= 0) { Render(0); onUpdate?.Invoke(); Complete(); return true; }
            while (elapsed >= duration)
            {
                Render(duration);
                if (loops >= 0 && ++loopsDone >= loops) { onUpdate?.Invoke(); Complete(); return true; }
                elapsed -= duration;
                Rewind();
            }
            Render(elapsed);
            onUpdate?.Invoke();
            return false;
        }

        internal void Complete()
        {
            if (completed) return;
            completed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup, Ease ease = Ease.OutQuad)
        {
            this.target = target; this.duration = duration; this.setup = setup; this.ease = ease;
            DOTween.Add(this);
        }

        internal override void Begin() => apply = setup();
        internal override void Render(float time) => apply(Eased(duration <= 0 ? 1 : Math.Min(1, time / duration)));

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - p * p);
                case Ease.OutBack: { const float s = 1.70158f; float q = p - 1; return q * q * ((s + 1) * q + s) + 1; }
                default: return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        readonly HashSet<int> fired = new HashSet<int>();
        float end;

        internal Sequence() { DOTween.Add(this); }

        public Sequence Append(Tween t) => Insert(end, t);
        public Sequence AppendInterval(float interval) { end += interval; duration = Math.Max(duration, end); return this; }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(end, callback);

        public Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            items.Add((at, t, null));
            end = Math.Max(end, at + t.duration);
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        public Sequence InsertCallback(float at, TweenCallback callback)
        {
            items.Add((at, null, callback));
            duration = Math.Max(duration, at);
            return this;
        }

        internal override void Begin() { }

        internal override void Render(float time)
        {
            for (int i = 0; i < items.Count && !killed; i++)
            {
                var (at, tween, callback) = items[i];
                if (time < at) continue;
                if (callback != null) { if (fired.Add(i)) callback(); continue; }
                tween.Start();
                tween.Render(Math.Min(time - at, tween.duration));
                tween.onUpdate?.Invoke();
                if (time - at >= tween.duration) tween.Complete();
            }
        }

        internal override void Rewind()
        {
            fired.Clear();
            foreach (var item in items) if (item.tween != null) item.tween.completed = false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Engine.AddFrameHook(Update);
            Engine.AddResetHook(active.Clear);
        }

        internal static void Add(Tween t) => active.Add(t);
        internal static void Remove(Tween t) => active.Remove(t);

        public static Sequence Sequence() => new Sequence();

        static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (!active.Contains(t)) continue;
                if (t.killed || t.target is UnityEngine.Object o && !o || t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
                    active.Remove(t);
            }
        }

        public static int Kill(object target, bool complete = false)
        {
            var hit = active.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (var t in hit)
            {
                if (complete) { t.Start(); t.Render(t.duration); t.Complete(); }
                t.killed = true;
                active.Remove(t);
            }
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () => { var s = t.position; return p => t.position = Vector3.Lerp(s, end, p); });

        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            new Tweener(t, duration, () => { var s = t.position.y; return p => t.position = new Vector3(t.position.x, Mathf.Lerp(s, end, p), t.position.z); });

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, duration, () => { var s = t.localScale; return p => t.localScale = Vector3.Lerp(s, end, p); });

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);

        /// <summary>
        /// RotateMode is ignored here and each Euler angle is lerped on its own, so a turn from 10
        /// to 350 degrees sweeps 340 degrees through 180. DOTween's default Fast mode takes the
        /// 20-degree short way.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(t, duration, () => { var s = t.eulerAngles; return p => t.eulerAngles = Vector3.Lerp(s, end, p); });

        // Swings around the start rotation and settles back on it.
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            new Tweener(t, duration, () => { var s = t.eulerAngles; return p => t.eulerAngles = s + punch * ((1 - p) * (float)Math.Sin(p * Math.PI * vibrato)); }, Ease.Linear);

        // Moves through the points, starting from where the transform is, on a Catmull-Rom curve.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            new Tweener(t, duration, () =>
            {
                // pathMode, resolution and gizmoColor are ignored here; only pathType changes the
                // curve.
                var pts = new[] { t.position }.Concat(path).ToArray();
                return p => t.position = PathPoint(pts, p, pathType);
            });

        static Vector3 PathPoint(Vector3[] pts, float p, PathType type)
        {
            int segments = pts.Length - 1;
            if (segments < 1) return pts[0];
            // Time is split evenly across segments whatever their lengths: with three points after
            // the start, p 0.5 falls midway along the second segment. DOTween paces a path by its
            // length, so the speed stays even.
            float u = p * segments;
            int i = Math.Min((int)u, segments - 1);
            float f = u - i;
            Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, segments)];
            if (type == PathType.Linear) return Vector3.Lerp(p1, p2, f);
            float f2 = f * f, f3 = f2 * f;
            return 0.5f * (2 * p1 + (p2 - p0) * f + (2 * p0 - 5 * p1 + 4 * p2 - p3) * f2 + (3 * p1 - p0 - 3 * p2 + p3) * f3);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            new Tweener(g, duration, () => { var s = g.color.a; return p => g.color = new Color(g.color.r, g.color.g, g.color.b, Mathf.Lerp(s, end, p)); });

        public static Tweener DOFillAmount(this Image image, float end, float duration) =>
            new Tweener(image, duration, () => { var s = image.fillAmount; return p => image.fillAmount = Mathf.Lerp(s, end, p); });

        public static Tweener DOValue(this Slider slider, float end, float duration) =>
            new Tweener(slider, duration, () => { var s = slider.value; return p => slider.value = Mathf.Lerp(s, end, p); });

        public static Tweener DOText(this Text text, string end, float duration) =>
            new Tweener(text, duration, () =>
            {
                var s = text.text;
                // The typed part of the new text, followed by what is left of the old one, up to the new length.
                return p => { int n = (int)Math.Round(end.Length * p); text.text = end.Substring(0, n) + (Math.Min(s.Length, end.Length) > n ? s.Substring(n, Math.Min(s.Length, end.Length) - n) : ""); };
            });
    }
}
