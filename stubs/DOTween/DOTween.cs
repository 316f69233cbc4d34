// Stand-in for DOTween (DG.Tweening): real tweens driven by the player loop, in scaled or unscaled time,
// with delays, eases, loops, sequences and callbacks. Written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InBack = 26, OutBack = 27, InOutBack = 28, OutBounce = 30, OutElastic = 24, Flash = 32 }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }

    public abstract class Tween : YieldInstruction
    {
        internal float duration, delay, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, playing = true, active = true, started, isRelative, autoKill = true;
        internal TweenCallback onComplete, onUpdate, onStart, onKill, onStepComplete;
        internal Sequence sequenceParent;
        public object target;
        public float timeScale = 1;
        public string id;

        protected Tween() { DOTween.Add(this); }

        /// <summary>Sets the value at this position (0..duration) of one loop.</summary>
        internal abstract void Goto(float t, bool yoyoBack);
        internal virtual void Startup() { }

        internal float Eased(float t)
        {
            if (duration <= 0) return 1;
            float x = Mathf.Clamp01(t / duration);
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - Mathf.Cos(x * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(x * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * x) - 1) / 2;
                case Ease.InQuad: return x * x;
                case Ease.Unset: case Ease.OutQuad: return 1 - (1 - x) * (1 - x);
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - Mathf.Pow(-2 * x + 2, 2) / 2;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - x, 3);
                case Ease.InOutCubic: return x < 0.5f ? 4 * x * x * x : 1 - Mathf.Pow(-2 * x + 2, 3) / 2;
                case Ease.InQuart: return x * x * x * x;
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - x, 4);
                case Ease.InOutQuart: return x < 0.5f ? 8 * x * x * x * x : 1 - Mathf.Pow(-2 * x + 2, 4) / 2;
                case Ease.InBack: return 2.70158f * x * x * x - 1.70158f * x * x;
                case Ease.OutBack: return 1 + 2.70158f * Mathf.Pow(x - 1, 3) + 1.70158f * Mathf.Pow(x - 1, 2);
                case Ease.InOutBack: { float c2 = 1.70158f * 1.525f; return x < 0.5f ? Mathf.Pow(2 * x, 2) * ((c2 + 1) * 2 * x - c2) / 2 : (Mathf.Pow(2 * x - 2, 2) * ((c2 + 1) * (x * 2 - 2) + c2) + 2) / 2; }
                case Ease.OutBounce:
                    {
                        const float n = 7.5625f, d = 2.75f;
                        if (x < 1 / d) return n * x * x;
                        if (x < 2 / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
                        if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
                        x -= 2.625f / d; return n * x * x + 0.984375f;
                    }
                case Ease.OutElastic: return x == 0 ? 0 : x == 1 ? 1 : Mathf.Pow(2, -10 * x) * Mathf.Sin((x * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
                default: return x;
            }
        }

        /// <summary>Advances the tween by dt seconds; false when it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (!active) return false;
            if (!playing) return true;
            dt *= timeScale;
            if (delayElapsed < delay) { delayElapsed += dt; if (delayElapsed < delay) return true; dt = delayElapsed - delay; }
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            elapsed += dt;
            while (true)
            {
                if (elapsed < duration)
                {
                    Goto(elapsed, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                    onUpdate?.Invoke();
                    return true;
                }
                Goto(duration, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                onUpdate?.Invoke();
                completedLoops++;
                onStepComplete?.Invoke();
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
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            if (total < delay) return;
            float tt = total - delay;
            if (loops >= 0 && tt >= duration * loops)
            {
                Goto(duration, loopType == LoopType.Yoyo && (loops - 1) % 2 == 1);
                onUpdate?.Invoke();
                completedLoops = loops; playing = false; onComplete?.Invoke(); active = false;
                return;
            }
            int loop = duration > 0 ? (int)(tt / duration) : 0;
            Goto(tt - loop * duration, loopType == LoopType.Yoyo && loop % 2 == 1);
            onUpdate?.Invoke();
        }

        internal void Finish()
        {
            playing = false;
            onComplete?.Invoke();
            if (autoKill) DoKill();
        }
        internal void DoKill() { if (!active) return; active = false; onKill?.Invoke(); }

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
        readonly List<(float at, TweenCallback cb)> callbacks = new List<(float, TweenCallback)>();
        float lastAppendStart;
        float fired = -1;
        internal Sequence() { ease = Ease.Linear; }

        void Adopt(Tween t) { DOTween.Remove(t); t.sequenceParent = this; }
        public Sequence Append(Tween t) { Adopt(t); lastAppendStart = duration; items.Add((duration, t)); duration = Math.Max(duration, duration + Length(t)); return this; }
        public Sequence Join(Tween t) { Adopt(t); items.Add((lastAppendStart, t)); duration = Math.Max(duration, lastAppendStart + Length(t)); return this; }
        public Sequence Insert(float at, Tween t) { Adopt(t); items.Add((at, t)); duration = Math.Max(duration, at + Length(t)); return this; }
        public Sequence Prepend(Tween t) { Adopt(t); for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + Length(t), items[i].tween); items.Insert(0, (0, t)); duration += Length(t); return this; }
        public Sequence AppendInterval(float interval) { lastAppendStart = duration; duration += interval; return this; }
        public Sequence PrependInterval(float interval) { for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + interval, items[i].tween); duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback cb) { callbacks.Add((duration, cb)); return this; }
        public Sequence InsertCallback(float at, TweenCallback cb) { callbacks.Add((at, cb)); duration = Math.Max(duration, at); return this; }
        static float Length(Tween t) => t.delay + (t.loops < 0 ? t.duration : t.duration * t.loops);

        internal override void NextLoop() { fired = -1; foreach (var i in items) { i.tween.completedLoops = 0; i.tween.active = true; } }

        internal override void Goto(float t, bool yoyoBack)
        {
            foreach (var (at, tw) in items)
                if (t >= at) tw.Seek(t - at);
            foreach (var (at, cb) in callbacks.OrderBy(c => c.at))
                if (at <= t && at > fired) cb();
            fired = t;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static bool s_Hooked;
        public static bool defaultAutoKill = true;
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static void Add(Tween t)
        {
            if (!s_Hooked) { s_Hooked = true; UnityEngine.PlayerLoop.OnUpdate += Update; }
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
        public static void Init() { }
        public static int KillAll(bool complete = false) { var n = s_Tweens.Count; foreach (var t in s_Tweens.ToList()) t.Kill(complete); return n; }
        public static int Kill(object targetOrId, bool complete = false) { var l = s_Tweens.Where(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId)).ToList(); foreach (var t in l) t.Kill(complete); return l.Count; }
        public static bool IsTweening(object targetOrId) => s_Tweens.Any(t => t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)));

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Vector2.LerpUnclamped);
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3.LerpUnclamped);
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        public static TweenerCore<Quaternion, Quaternion, NoOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration)
            => new TweenerCore<Quaternion, Quaternion, NoOptions>(getter, setter, endValue, duration, Quaternion.SlerpUnclamped);
        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; t.loopType = type; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetId<T>(this T t, string id) where T : Tween { t.id = id; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) => s.Append(t);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) { t.autoKill = true; t.CompleteNow(); }
            t.DoKill();
        }
        public static void Complete(this Tween t) => t?.CompleteNow();
        public static void Complete(this Tween t, bool withCallbacks) => t?.CompleteNow();
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static void Restart(this Tween t) { t.elapsed = 0; t.delayElapsed = 0; t.completedLoops = 0; t.started = false; t.active = true; t.playing = true; if (t.sequenceParent == null) DOTween.Add(t); }
        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;
        public static bool IsComplete(this Tween t) => t != null && !t.playing && t.completedLoops >= t.loops;
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops && t.loops > 1 ? t.duration * t.loops : t.duration;
        public static float Elapsed(this Tween t, bool includeLoops = true) => t.elapsed;
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitWhile(() => t.active && t.playing);
    }

    /// <summary>DOTween's shortcuts on engine objects.</summary>
    public static class ShortcutExtensions
    {
        static T On<T>(T t, object target) where T : Tween { t.target = target; return t; }
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup g, float endValue, float duration) => On(DOTween.To(() => g.alpha, x => g.alpha = x, endValue, duration), g);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this UnityEngine.UI.Graphic g, float endValue, float duration) => On(DOTween.To(() => g.color, x => g.color = x, new Color(g.color.r, g.color.g, g.color.b, endValue), duration), g);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this UnityEngine.UI.Graphic g, Color endValue, float duration) => On(DOTween.To(() => g.color, x => g.color = x, endValue, duration), g);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material m, Color endValue, float duration) => On(DOTween.To(() => m.color, x => m.color = x, endValue, duration), m);
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this UnityEngine.UI.Image i, float endValue, float duration) => On(DOTween.To(() => i.fillAmount, x => i.fillAmount = x, endValue, duration), i);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => On(DOTween.To(() => t.position, x => t.position = x, endValue, duration), t);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => On(DOTween.To(() => t.localPosition, x => t.localPosition = x, endValue, duration), t);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => t.DOMove(new Vector3(endValue, t.position.y, t.position.z), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => t.DOMove(new Vector3(t.position.x, endValue, t.position.z), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => t.DOMove(new Vector3(t.position.x, t.position.y, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => t.DOLocalMove(new Vector3(t.localPosition.x, endValue, t.localPosition.z), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, Vector3 endValue, float duration) => On(DOTween.To(() => t.localScale, x => t.localScale = x, endValue, duration), t);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform t, Quaternion endValue, float duration) => On(DOTween.To(() => t.rotation, x => t.rotation = x, endValue, duration), t);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var from = t.eulerAngles;
            var to = endValue;
            if (mode == RotateMode.Fast) to = from + new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
            return On(DOTween.To(() => t.eulerAngles, x => t.eulerAngles = x, to, duration), t);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => On(DOTween.To(() => t.localEulerAngles, x => t.localEulerAngles = x, endValue, duration), t);
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLookAt(this Transform t, Vector3 towards, float duration, AxisConstraint axis = AxisConstraint.None, Vector3? up = null) => t.DORotateQuaternion(Quaternion.LookRotation(towards - t.position), duration);
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) { var s = t.localScale; return DOTween.Sequence().Append(t.DOScale(s + punch, duration / 2)).Append(t.DOScale(s, duration / 2)); }
        public static Tween DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) { var p = t.localPosition; return On(DOTween.To(() => 0f, x => t.localPosition = p + Vector3.one * strength * Mathf.Sin(x * vibrato * Mathf.PI) * (1 - x), 1f, duration).OnComplete(() => t.localPosition = p), t); }
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => On(DOTween.To(() => t.anchoredPosition, x => t.anchoredPosition = x, endValue, duration), t);
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => On(DOTween.To(() => t.sizeDelta, x => t.sizeDelta = x, endValue, duration), t);
        public static TweenerCore<float, float, FloatOptions> DOValue(this UnityEngine.UI.Slider s, float endValue, float duration, bool snapping = false) => On(DOTween.To(() => s.value, x => s.value = x, endValue, duration), s);
        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource a, float endValue, float duration) => On(DOTween.To(() => a.volume, x => a.volume = x, endValue, duration), a);
        public static TweenerCore<float, float, FloatOptions> DOFieldOfView(this Camera c, float endValue, float duration) => On(DOTween.To(() => c.fieldOfView, x => c.fieldOfView = x, endValue, duration), c);
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOKill(this Material m, bool complete = false) => DOTween.Kill(m, complete);
    }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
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
        public T2 endValue;
        readonly T1 end;
        public TPlugOptions plugOptions;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp)
        {
            this.getter = getter; this.setter = setter; end = endValue; this.endValue = (T2)(object)endValue; this.duration = duration; this.lerp = lerp;
            ease = DOTween.defaultEaseType;
            autoKill = DOTween.defaultAutoKill;
        }
        internal override void Startup() => startValue = getter();
        internal override void Goto(float t, bool yoyoBack)
        {
            var target = isRelative ? lerp(startValue, end, 1) : end;
            var k = Eased(t);
            setter(yoyoBack ? lerp(target, startValue, k) : lerp(startValue, target, k));
        }
        public TweenerCore<T1, T2, TPlugOptions> ChangeEndValue(T2 newEnd, bool snapStartValue = false) { this.endValue = newEnd; return this; }
        public TweenerCore<T1, T2, TPlugOptions> From() { var s = getter(); setter(end); return this; }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { public bool snapping; }
    public struct VectorOptions { public bool snapping; }
    public struct ColorOptions { public bool alphaOnly; }
    public struct NoOptions { }
    public struct QuaternionOptions { }
}
