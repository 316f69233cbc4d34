// Stand-in for DOTween (DG.Tweening): real tweens driven by the player loop, in scaled or unscaled time,
// with eases, loops, sequences and completion callbacks. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad }
    public enum LoopType { Yoyo }

    public abstract class Tween : YieldInstruction
    {
        internal float duration, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, playing = true, active = true, started, autoKill = true;
        internal TweenCallback onComplete;

        protected Tween() { DOTween.Add(this); }

        /// <summary>Sets the value at this position (0..duration) of one loop.</summary>
        internal abstract void Goto(float t, bool yoyoBack);
        internal virtual void Startup() { }

        internal float Eased(float t)
        {
            if (duration <= 0) return 1;
            float x = Mathf.Clamp01(t / duration);
            return ease == Ease.Linear ? x : 1 - (1 - x) * (1 - x);
        }

        /// <summary>Advances the tween by dt seconds; false when it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!active) return false;
            if (!playing) return true;
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            while (true)
            {
                if (elapsed < duration)
                {
                    Goto(elapsed, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                    return true;
                }
                Goto(duration, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) { Finish(); return false; }
                elapsed -= duration;
                if (duration <= 0) { elapsed = 0; return true; }
                NextLoop();
            }
        }
        internal virtual void NextLoop() { }

        /// <summary>Puts a tween inside a sequence at this time from its own start.</summary>
        internal void Seek(float total)
        {
            if (!active) return;
            if (!started) { started = true; Startup(); }
            if (loops >= 0 && total >= duration * loops)
            {
                Goto(duration, loopType == LoopType.Yoyo && (loops - 1) % 2 == 1);
                completedLoops = loops; playing = false; onComplete?.Invoke(); active = false;
                return;
            }
            int loop = duration > 0 ? (int)(total / duration) : 0;
            Goto(total - loop * duration, loopType == LoopType.Yoyo && loop % 2 == 1);
        }

        internal void Finish()
        {
            playing = false;
            onComplete?.Invoke();
            if (autoKill) DoKill();
        }
        internal void DoKill() => active = false;

        internal void CompleteNow()
        {
            if (!active) return;
            if (!started) { started = true; Startup(); }
            completedLoops = loops < 0 ? completedLoops : loops - 1;
            Goto(duration, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
            completedLoops++;
            Finish();
        }
    }

    public abstract class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { DOTween.Remove(t); items.Add((duration, t)); duration = Math.Max(duration, duration + Length(t)); return this; }
        static float Length(Tween t) => t.loops < 0 ? t.duration : t.duration * t.loops;

        internal override void NextLoop() { foreach (var i in items) { i.tween.completedLoops = 0; i.tween.active = true; } }

        /// <summary>
        /// Sequences ignore yoyoBack here. On the backward pass of a yoyo loop, each nested tween
        /// still runs forward from its own start, where DOTween plays the sequence backwards.
        /// </summary>
        internal override void Goto(float t, bool yoyoBack)
        {
            foreach (var (at, tw) in items)
                if (t >= at) tw.Seek(t - at);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static bool s_Hooked;

        internal static void Add(Tween t)
        {
            if (!s_Hooked) { s_Hooked = true; EngineLoop.OnUpdate += Update; }
            s_Tweens.Add(t);
        }
        internal static void Remove(Tween t) => s_Tweens.Remove(t);

        static void Update()
        {
            if (!s_Tweens.Any()) return;
            foreach (var t in s_Tweens.ToList())
            {
                if (!t.active) { s_Tweens.Remove(t); continue; }
                if (!t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) || !t.active) s_Tweens.Remove(t);
            }
        }
        /// <summary>Forgets every tween (a new run of the engine, for tests).</summary>
        public static void Clear(bool destroy = false) { s_Tweens.Clear(); s_Hooked = false; }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Vector2.LerpUnclamped);
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3.LerpUnclamped);
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; t.loopType = type; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) { t.autoKill = true; t.CompleteNow(); }
            t.DoKill();
        }
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitWhile(() => t.active && t.playing);
    }

    /// <summary>DOTween's shortcuts on engine objects.</summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup g, float endValue, float duration) => DOTween.To(() => g.alpha, x => g.alpha = x, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material m, Color endValue, float duration) => DOTween.To(() => m.color, x => m.color = x, endValue, duration);
        /// <summary>
        /// In this and DOLocalMove, snapping is ignored, so values are never rounded to whole
        /// numbers as DOTween does when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => DOTween.To(() => t.position, x => t.position = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => DOTween.To(() => t.localPosition, x => t.localPosition = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, Vector3 endValue, float duration) => DOTween.To(() => t.localScale, x => t.localScale = x, endValue, duration);
        /// <summary>
        /// vibrato and elasticity are ignored. The scale goes once out to the start scale plus
        /// punch and back, each half taking half the duration, with no oscillation, where DOTween's
        /// punch shakes back and forth as they set.
        /// </summary>
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) { var s = t.localScale; return DOTween.Sequence().Append(t.DOScale(s + punch, duration / 2)).Append(t.DOScale(s, duration / 2)); }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly Func<T1, T1, float, T1> lerp;
        public T1 startValue;
        readonly T1 end;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp)
        {
            this.getter = getter; this.setter = setter; end = endValue; this.duration = duration; this.lerp = lerp;
        }
        internal override void Startup() => startValue = getter();
        internal override void Goto(float t, bool yoyoBack)
        {
            var k = Eased(t);
            // On the backward half of a yoyo loop, this eases away from the end value with the
            // same curve, so with OutQuad the value leaves the end fast. DOTween instead runs the
            // forward curve in reverse, so the return leaves the end slowly.
            setter(yoyoBack ? lerp(end, startValue, k) : lerp(startValue, end, k));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
}
