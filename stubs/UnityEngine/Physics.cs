// Stand-in for Unity's physics queries and Animator. Colliders: boxes from their bounds,
// mesh colliders against their mesh's triangles; Raycast, Linecast and OverlapSphere against them with
// layer masks. Animator: holds its parameters and fires the animation events that the host registered
// for a trigger or state, after the clip's length.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    public partial struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
    }

    public abstract partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Bounds bounds => WorldBounds();
        protected abstract Bounds WorldBounds();
        internal virtual bool Raycast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default;
            if (!WorldBounds().IntersectRay(ray, out var d) || d > max) return false;
            // The hit uses the world-space axis-aligned bounds, so a rotated box is hit as its
            // enclosing box, and the normal is the reversed ray direction; Unity hits the real
            // shape and returns its surface normal.
            hit = new RaycastHit { point = ray.GetPoint(d), distance = d, normal = -ray.direction, collider = this };
            return true;
        }
        internal Vector3 Scale => transform.lossyScale;
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        protected override Bounds WorldBounds()
        {
            var s = Scale;
            var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        protected override Bounds WorldBounds()
        {
            if (sharedMesh is null || sharedMesh.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
            var b = new Bounds(transform.TransformPoint(sharedMesh.vertices[0]), Vector3.zero);
            foreach (var v in sharedMesh.vertices) b.Encapsulate(transform.TransformPoint(v));
            return b;
        }
        internal override bool Raycast(Ray ray, float max, out RaycastHit hit)
        {
            hit = default;
            if (sharedMesh is null || !WorldBounds().IntersectRay(ray, out var bd) || bd > max) return false;
            // In the mesh's own space, then back.
            var o = transform.InverseTransformPoint(ray.origin);
            var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            var v = sharedMesh.vertices; var t = sharedMesh.triangles;
            float best = float.MaxValue; int bestI = -1;
            for (int i = 0; i + 2 < t.Length; i += 3)
                if (Intersect(o, d, v[t[i]], v[t[i + 1]], v[t[i + 2]], out var s) && s < best) { best = s; bestI = i; }
            if (bestI < 0) return false;
            var p = transform.TransformPoint(o + d * best);
            var dist = Vector3.Distance(ray.origin, p);
            if (dist > max) return false;
            var n = Vector3.Cross(v[t[bestI + 1]] - v[t[bestI]], v[t[bestI + 2]] - v[t[bestI]]);
            hit = new RaycastHit { point = p, distance = dist, normal = transform.TransformDirection(n).normalized, collider = this };
            return true;
        }
        static bool Intersect(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
            float det = Vector3.Dot(e1, p);
            // Only near-parallel triangles are skipped, so back faces are hit too, whereas Unity's
            // mesh colliders by default are not hit from behind.
            if (Math.Abs(det) < 1e-9f) return false;
            float inv = 1 / det; var s = o - a;
            float u = Vector3.Dot(s, p) * inv; if (u < 0 || u > 1) return false;
            var q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(d, q) * inv; if (w < 0 || u + w > 1) return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0;
        }
    }

    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { var k = (Math.Min(a, b), Math.Max(a, b)); if (ignore) s_Ignored.Add(k); else s_Ignored.Remove(k); }
        public static bool GetIgnoreLayerCollision(int a, int b) => s_Ignored.Contains((Math.Min(a, b), Math.Max(a, b)));

        static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, q))
                if (c.Raycast(ray, maxDistance, out var h)) hits.Add(h);
            // Hits are sorted nearest first here, whereas Unity leaves the order of RaycastAll
            // results undefined.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask, q);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), layerMask);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Colliders(layerMask, q).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
    }
    public partial struct AnimatorStateInfo
    {
        internal string m_Name; internal float m_Time, m_Length;
        public bool IsName(string name) => m_Name == name || (m_Name != null && m_Name.EndsWith("." + name));
    }

    /// <summary>An animation event the host registered as data: when a trigger is set (or a bool or state
    /// becomes true), the named method is called on the animator's object after the clip's length.</summary>
    public sealed class AnimationEventClip
    {
        public string parameter;     // the trigger or bool that plays the clip
        public string function;      // the method the animation event calls
        public float time;           // seconds into the clip
        public object argument;
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        public string currentState = "Idle";
        float m_StateTime;
        /// <summary>Host data: the events of the clips that each parameter plays.</summary>
        public static readonly Dictionary<string, List<AnimationEventClip>> Clips = new Dictionary<string, List<AnimationEventClip>>();
        /// <summary>Host data: the layer names of this animator's controller.</summary>
        public List<string> layerNames = new List<string> { "Base Layer" };

        public void SetBool(string n, bool v)
        {
            bool was = GetBool(n);
            m_Params[n] = v;
            if (v && !was) Play(n);
        }
        public bool GetBool(string n) => m_Params.TryGetValue(n, out var v) && v is bool b && b;
        /// <summary>
        /// Switches at once to the state named after the trigger, and the trigger stays true; in
        /// Unity a trigger feeds the controller's transitions and is reset when one uses it.
        /// </summary>
        public void SetTrigger(string n) { m_Params[n] = true; Play(n); }
        public void SetLayerWeight(int layer, float w) => m_LayerWeights[layer] = w;
        public int GetLayerIndex(string name) => layerNames.IndexOf(name);
        /// <summary>
        /// The layer and normalizedTime arguments are ignored here, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            currentState = stateName;
            m_StateTime = Time.time;
            if (!Clips.TryGetValue(stateName, out var events)) return;
            foreach (var e in events) EngineLoop.Schedule(e.time, () =>
            {
                if (this && gameObject.activeInHierarchy && currentState == stateName)
                    foreach (var mb in GetComponents<MonoBehaviour>()) EngineLoop.CallMessage(mb, e.function, e.argument);
            });
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            // Length is the latest event time, or 1 for a state without events, and the layer is
            // ignored; Unity reports the state's real duration.
            float len = Clips.TryGetValue(currentState, out var ev) && ev.Count > 0 ? ev.Max(x => x.time) : 1f;
            return new AnimatorStateInfo { m_Name = currentState, m_Time = Time.time - m_StateTime, m_Length = len };
        }
        /// <summary>
        /// Empty here, while Unity's Animator.Update advances the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
    }
}
