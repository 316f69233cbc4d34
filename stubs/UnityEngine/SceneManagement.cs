// Stand-in for UnityEngine.SceneManagement: scenes are built by builders the host registers; a load
// unloads the active scene's objects at the end of the frame and builds the new one, as a scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub, unlike Unity's LoadSceneMode, which also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => m_Handle != 0;
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene o) => m_Handle == o.m_Handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static partial class SceneManager
    {
        class Entry { public string name; public int index; public Action build; }
        static readonly List<Entry> s_Registered = new List<Entry>();
        static readonly List<Scene> s_Loaded = new List<Scene>();
        static readonly List<(Entry entry, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(Entry, LoadSceneMode, AsyncOperation)>();
        static int s_NextHandle = 1;
        static Scene s_Active;
        /// <summary>The scene that objects created now belong to.</summary>
        internal static Scene LoadingScene => s_Building ?? s_Active;
        static Scene? s_Building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Host: registers the builder of the scene with this name and build index.</summary>
        public static void Register(string name, int buildIndex, Action build) => s_Registered.Add(new Entry { name = name, index = buildIndex, build = build });
        /// <summary>Host: the registered scenes, in build order.</summary>
        public static IEnumerable<(string name, int buildIndex)> Registered => s_Registered.OrderBy(e => e.index).Select(e => (e.name, e.index));
        internal static void Reset() { s_Loaded.Clear(); s_Pending.Clear(); s_Active = default; s_Building = null; sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        public static Scene GetActiveScene() => s_Active;

        /// <summary>
        /// An unknown name or index throws here, unlike Unity, whose LoadScene only logs this error
        /// and loads nothing.
        /// </summary>
        static Entry Find(string name) => s_Registered.FirstOrDefault(e => e.name == name || e.name == System.IO.Path.GetFileNameWithoutExtension(name))
            ?? throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        static Entry Find(int index) => s_Registered.FirstOrDefault(e => e.index == index)
            ?? throw new ArgumentException($"Scene with build index: {index} couldn't be loaded because it has not been added to the build settings");

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(int index) => LoadScene(index, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode) => s_Pending.Add((Find(name), mode, null));
        public static void LoadScene(int index, LoadSceneMode mode) => s_Pending.Add((Find(index), mode, null));

        static void Unload(Scene s)
        {
            EngineLoop.UnloadScene(s);
            s_Loaded.RemoveAll(x => x.m_Handle == s.m_Handle);
            sceneUnloaded?.Invoke(s);
        }

        /// <summary>Host: loads a scene now (the start of a run).</summary>
        public static void LoadNow(string nameOrIndex)
        {
            if (int.TryParse(nameOrIndex, out var index)) LoadScene(index); else LoadScene(nameOrIndex);
            RunPendingLoads();
        }

        internal static void RunPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                var (entry, mode, op) = s_Pending[0];
                s_Pending.RemoveAt(0);
                if (op != null && !op.allowSceneActivation) { s_Pending.Add((entry, mode, op)); break; }
                if (mode == LoadSceneMode.Single)
                    foreach (var s in s_Loaded.ToList()) Unload(s);
                var scene = new Scene { m_Handle = s_NextHandle++, name = entry.name, buildIndex = entry.index };
                s_Loaded.Add(scene);
                var old = s_Active;
                if (mode == LoadSceneMode.Single || !s_Active.IsValid()) s_Active = scene;
                s_Building = scene;
                EngineLoop.BeginDefer();
                try { entry.build(); }
                finally { s_Building = null; EngineLoop.EndDefer(); }
                Time.LevelLoaded();
                if (s_Active == scene && old != scene) activeSceneChanged?.Invoke(old, scene);
                sceneLoaded?.Invoke(scene, mode);
                op?.Complete();
            }
        }
    }
}
