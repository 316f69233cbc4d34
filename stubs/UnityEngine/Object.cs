// Stand-in for UnityEngine.Object: names, Unity's "destroyed equals null", Instantiate that copies a
// whole object tree and points the references inside the copy at the copy, Destroy at the end of the
// frame, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    [Serializable]
    public partial class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name;
        [NonSerialized] static int s_NextId;
        [NonSerialized] readonly int m_Id = ++s_NextId;

        public virtual string name { get => m_Name; set => m_Name = value; }
        public override string ToString() => $"{name} ({GetType().Name})";

        internal static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => m_Id;

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            foreach (var go in EngineLoop.AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var map0 = new Dictionary<object, object>();
                var copy = (Object)CopyObject(original, map0, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.BeginDefer();
            GameObject clone;
            try
            {
                clone = CloneTree(sourceGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, true);
                foreach (var pair in map.ToList())
                    if (pair.Key is Transform srcT) CopyFields(srcT, pair.Value, map, true);
                clone.name = sourceGo.name + "(Clone)";
                var t = clone.transform;
                Vector3 wp = sourceGo.transform.position; Quaternion wr = sourceGo.transform.rotation;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (worldStays) { t.position = wp; t.rotation = wr; }
                }
                else { t.localPosition = wp; t.localRotation = wr; }
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { EngineLoop.EndDefer(); }
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            EngineLoop.Created(go); // deferred: awoken at the end of Instantiate, with its fields copied
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                Component nc;
                if (c is Transform)
                {
                    if (c.GetType() != go.transform.GetType()) go.ReplaceTransform((Transform)Activator.CreateInstance(c.GetType(), true));
                    nc = go.transform;
                }
                else nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // Unity copies what it serializes: public or [SerializeField] fields of the game's classes; the
        // stand-ins' own state is all copied (it stands in for their serialized data).
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, bool unitySerialized)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (unitySerialized ? !Serialized(f) : (f.IsStatic || f.IsNotSerialized || f.IsLiteral)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is decimal) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Delegate d)
            {
                if (d.GetInvocationList().Length == 1 && d.Target is Object target && map.TryGetValue(target, out var nt))
                    return Delegate.CreateDelegate(type, nt, d.Method);
                return d;
            }
            if (v is Array arr)
            {
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            if (type.IsValueType) { if (type.Namespace == "UnityEngine" || !HasReferenceFields(type)) return v; var box = CopyObject(v, map, false); return box; }
            // Dictionaries are deep-copied entry by entry here, whereas Unity does not serialize
            // Dictionary fields and its clone gets the field's initial value.
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)Activator.CreateInstance(type, true);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return nd;
            }
            if (v is IList list && type.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(type, true);
                map[v] = nl;
                foreach (var e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (type.IsSerializable || type.IsDefined(typeof(SerializableAttribute), false))
                return CopyObject(v, map, false);
            // A public field whose class is not marked serializable keeps pointing at the
            // original's object here, whereas Unity does not serialize such a field, so its clone
            // holds whatever the constructor or initializer gave it.
            return v;
        }

        static bool HasReferenceFields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType && f.FieldType != typeof(string));

        static object CopyObject(object v, Dictionary<object, object> map, bool unitySerialized)
        {
            object n;
            try { n = Activator.CreateInstance(v.GetType(), true); }
            catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType()); }
            if (!v.GetType().IsValueType) map[v] = n;
            CopyFields(v, n, map, unitySerialized && !(v is ScriptableObject));
            return n;
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            EngineLoop.CallMessage(o, "Awake");
            EngineLoop.CallMessage(o, "OnEnable");
            return o;
        }
        public static ScriptableObject CreateInstance(Type t)
        {
            var o = (ScriptableObject)Activator.CreateInstance(t, true);
            EngineLoop.CallMessage(o, "Awake");
            EngineLoop.CallMessage(o, "OnEnable");
            return o;
        }
    }
}
