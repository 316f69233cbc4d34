// Stand-in for Unity's player loop: Awake/OnEnable when an active object is created or activated, Start
// before the first Update, Update, LateUpdate, OnDisable, OnDestroy; coroutines, Destroy at the
// end of the frame. The host calls Frame() once a frame. It stands in namespace UnityEngine.PlayerLoop,
// Unity's namespace of the loop's phases, as EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.PlayerLoop
{
    public static partial class EngineLoop
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> s_DestroyQueue = new List<(Object, float)>();
        static readonly List<GameObject> s_Deferred = new List<GameObject>();
        static readonly HashSet<GameObject> s_DeferredSet = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_DeferDepth;

        /// <summary>Called after Update each frame (DOTween and the other packages' own updates hang here).</summary>
        public static event Action OnUpdate;
        /// <summary>Called after LateUpdate each frame.</summary>
        public static event Action OnLateUpdate;

        static readonly List<(float at, Action action)> s_Timers = new List<(float, Action)>();
        /// <summary>Calls the action after the delay, in scaled time.</summary>
        public static void Schedule(float delay, Action action) => s_Timers.Add((Time.time + delay, action));

        /// <summary>Forgets every object, coroutine and timer: a new run of the engine (tests).</summary>
        public static void Reset()
        {
            s_Objects.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
            s_Timers.Clear(); s_Deferred.Clear(); s_DeferredSet.Clear(); s_DeferDepth = 0; OnUpdate = null; OnLateUpdate = null;
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Application.Reset();
        }

        public static IEnumerable<GameObject> AllGameObjects() => s_Objects.Where(g => !g.m_Destroyed).ToList();
        public static IEnumerable<GameObject> RootObjects() => s_Roots.Where(g => !g.m_Destroyed).ToList();
        internal static void SetRootIndex(GameObject go, int index) { s_Roots.Remove(go); s_Roots.Insert(Math.Max(0, Math.Min(index, s_Roots.Count)), go); }

        internal static void Register(GameObject go) { s_Objects.Add(go); s_Roots.Add(go); }
        internal static void ParentChanged(GameObject go)
        {
            bool isRoot = go.transform.m_Parent is null;
            if (isRoot && !s_Roots.Contains(go)) s_Roots.Add(go);
            else if (!isRoot) s_Roots.Remove(go);
        }

        // ---- creation and activation ----
        public static void BeginDefer() => s_DeferDepth++;
        public static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            var list = s_Deferred.ToList();
            s_Deferred.Clear(); s_DeferredSet.Clear();
            foreach (var go in list)
                if (!go.m_Destroyed && go.activeInHierarchy) ActivateObject(go);
        }

        internal static void Created(GameObject go)
        {
            if (s_DeferDepth > 0) Defer(go);
        }

        static void Defer(GameObject go) { if (s_DeferredSet.Add(go)) s_Deferred.Add(go); }
        internal static void RegisterBehaviour(MonoBehaviour mb) => s_Behaviours.Add(mb);

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (s_DeferDepth > 0) { Defer(mb.gameObject); return; }
            if (mb.gameObject.activeInHierarchy) ActivateBehaviour(mb);
        }

        static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        static void ActivateObject(GameObject go)
        {
            foreach (var c in go.m_Components.OfType<MonoBehaviour>().ToList())
                if (!c.m_Destroyed && go.activeInHierarchy) ActivateBehaviour(c);
        }

        internal static void Activated(GameObject go)
        {
            if (s_DeferDepth > 0) { foreach (var g in Subtree(go)) Defer(g); return; }
            foreach (var g in Subtree(go).ToList())
                if (g.activeInHierarchy) ActivateObject(g);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var g in Subtree(go).ToList())
                foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToList())
                    Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            StopAllCoroutines(mb);
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.gameObject is null || !mb.gameObject.activeInHierarchy || s_DeferDepth > 0) return;
            if (mb.m_Enabled) ActivateBehaviour(mb);
            else if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; CallMessage(mb, "OnDisable"); }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.m_Children.ToList())
                foreach (var g in Subtree(c.gameObject)) yield return g;
        }

        // ---- messages ----
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            return s_Methods[(type, name)] = m;
        }

        /// <summary>Calls a Unity message (Awake, Start, OnMouseDown, ...) if the object declares it; an
        /// IEnumerator result starts as a coroutine. Exceptions are logged, as Unity does.</summary>
        public static void CallMessage(object target, string name, object arg = null)
        {
            var m = FindMessage(target.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        static bool Live(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;

        // ---- the frame ----
        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            // No FixedUpdate is ever sent in this stub, unlike Unity, which calls FixedUpdate on a
            // fixed timestep ahead of each frame's Update.
            foreach (var mb in s_Behaviours.ToList())
                if (Live(mb) && mb.m_Started) CallMessage(mb, "Update");
            RunTimers();
            RunCoroutines(false);
            SafeInvoke(OnUpdate);
            RunStarts();
            foreach (var mb in s_Behaviours.ToList())
                if (Live(mb) && mb.m_Started) CallMessage(mb, "LateUpdate");
            SafeInvoke(OnLateUpdate);
            RunCoroutines(true);
            RunDestroys();
            SceneManager.RunPendingLoads();
            Input.EndFrame();
        }

        static void SafeInvoke(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
                try { d(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void RunStarts()
        {
            foreach (var mb in s_Behaviours.ToList())
                if (!mb.m_Started && mb.m_Awoken && Live(mb))
                {
                    mb.m_Started = true;
                    CallMessage(mb, "Start");
                }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return new Coroutine { m_Done = true };
            }
            var c = new Coroutine { m_Routine = routine, m_Owner = owner };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.m_Done) return;
            c.m_LastFrame = Time.frameCount;
            c.m_ResumeAt = -1; c.m_Custom = null; c.m_Async = null; c.m_EndOfFrame = false; c.m_Waiting = null;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { Finish(c); return; }
            switch (c.m_Routine.Current)
            {
                case WaitForSeconds w: c.m_ResumeAt = Time.time + w.m_Seconds; break;
                case CustomYieldInstruction y: c.m_Custom = y; break;
                case WaitForEndOfFrame _: c.m_EndOfFrame = true; break;
                case AsyncOperation a: c.m_Async = a; break;
                case Coroutine n: if (!n.m_Done) { c.m_Waiting = n; n.m_Parent = c; } break;
                case IEnumerator e:
                    var nested = StartCoroutine(c.m_Owner, e);
                    if (!nested.m_Done) { c.m_Waiting = nested; nested.m_Parent = c; }
                    else if (c.m_LastFrame == Time.frameCount) { }
                    break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            var p = c.m_Parent;
            if (p != null && !p.m_Done && p.m_Waiting == c) Step(p);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToList())
            {
                if (c.m_Done || c.m_Waiting != null) continue;
                if (endOfFrame != c.m_EndOfFrame) continue;
                if (!endOfFrame && c.m_LastFrame == Time.frameCount) continue;
                if (c.m_ResumeAt >= 0 && Time.time < c.m_ResumeAt) continue;
                if (c.m_Custom != null && c.m_Custom.keepWaiting) continue;
                if (c.m_Async != null && !c.m_Async.isDone) continue;
                Step(c);
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null || c.m_Done) return;
            c.m_Done = true;
            s_Coroutines.Remove(c);
            if (c.m_Waiting != null) StopCoroutine(c.m_Waiting);
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in s_Coroutines.Where(c => c.m_Owner == owner && c.m_Routine == routine).ToList()) StopCoroutine(c);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines.Where(c => ReferenceEquals(c.m_Owner, owner)).ToList()) StopCoroutine(c);
        }
        static void RunTimers()
        {
            foreach (var t in s_Timers.ToList())
                if (Time.time >= t.at) { s_Timers.Remove(t); try { t.action(); } catch (Exception e) { Debug.LogException(e); } }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!s_DestroyQueue.Any(d => ReferenceEquals(d.obj, obj))) s_DestroyQueue.Add((obj, Time.time + delay));
        }
        static void RunDestroys()
        {
            foreach (var d in s_DestroyQueue.ToList())
                if (Time.time >= d.at)
                {
                    s_DestroyQueue.Remove(d);
                    if (!d.obj.m_Destroyed) DestroyNow(d.obj);
                }
        }

        /// <summary>
        /// A Transform passed in destroys its whole GameObject in this stub, unlike Unity, which
        /// refuses to destroy a Transform component and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var g in Subtree(go).ToList())
                    foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToList()) Disable(mb);
                foreach (var g in Subtree(go).ToList())
                {
                    foreach (var c in g.m_Components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken) CallMessage(mb, "OnDestroy");
                        c.m_Destroyed = true;
                        if (c is MonoBehaviour m2) s_Behaviours.Remove(m2);
                    }
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                    s_Roots.Remove(g);
                }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                    s_Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
                c.gameObject?.m_Components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) CallMessage(obj, "OnDestroy");
                obj.m_Destroyed = true;
            }
        }

        /// <summary>Destroys every object of a scene that is being unloaded.</summary>
        internal static void UnloadScene(Scene s)
        {
            foreach (var root in s_Roots.Where(r => r.m_Scene == s && !r.m_Destroyed).ToList()) DestroyNow(root);
            s_Coroutines.RemoveAll(c => c.m_Owner.m_Destroyed);
        }
    }
}
