// Stand-in for Unity's Time (a fixed frame step), Input (the state the host sets for a frame),
// Application, PlayerPrefs (kept in a file under GAME_DATA_DIR), Debug, Screen, QualitySettings and Cursor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public static partial class Time
    {
        /// <summary>The fixed length of one frame, in unscaled seconds.</summary>
        public const float FrameStep = 0.02f;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Each frame adds exactly FrameStep here, so this counts frames, not the clock, unlike
        /// Unity, whose realtimeSinceStartup measures real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        static float s_LevelLoadTime;
        internal static void Advance()
        {
            frameCount++;
            // Every frame lasts exactly FrameStep in this stub, unlike Unity, which measures the
            // real time between frames.
            unscaledDeltaTime = FrameStep;
            deltaTime = FrameStep * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }
        internal static void LevelLoaded() => s_LevelLoadTime = time;
        internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; s_LevelLoadTime = 0; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        /// <summary>
        /// Only keys A to Z add to this string in this stub, always as lowercase letters. Unity's
        /// inputString holds every character typed that frame, including digits, space, backspace
        /// and return.
        /// </summary>
        public static string inputString { get; private set; } = "";

        /// <summary>Host: presses a key for the next frame (down this frame, held until released).</summary>
        public static void PressKey(KeyCode k) { s_Held.Add(k); s_Down.Add(k); if (k >= KeyCode.A && k <= KeyCode.Z) inputString += ((char)('a' + (k - KeyCode.A))).ToString(); }
        public static void ReleaseKey(KeyCode k) { if (s_Held.Remove(k)) s_Up.Add(k); }
        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); inputString = ""; mouseScrollDelta = Vector2.zero; }
        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear(); mousePosition = Vector3.zero; inputString = ""; }

        public static bool GetKey(KeyCode k) => s_Held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => s_Down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => s_Up.Contains(k);
        public static bool anyKeyDown => s_Down.Count > 0;
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static float GetAxis(string name) => s_Axes.TryGetValue(name, out var v) ? v : KeyAxis(name);
        /// <summary>
        /// This gives the same value as GetAxis in this stub, unlike Unity, where GetAxis is
        /// smoothed over frames and GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);
    }

    public static partial class Application
    {
        public static bool isQuitting { get; private set; }
        public static event Action quitting;

        /// <summary>The folder that holds saves and PlayerPrefs: GAME_DATA_DIR, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        /// <summary>The game's shipped data (what Unity keeps as assets), copied beside the program.</summary>
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static void Quit() => Quit(0);
        /// <summary>
        /// The program keeps running after this call in the stub, which only raises quitting, sends
        /// OnApplicationQuit and saves PlayerPrefs, unlike Unity, where Quit ends the player.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            Debug.Log("Application.Quit");
            quitting?.Invoke();
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>(true)) EngineLoop.CallMessage(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
        internal static void Reset() { isQuitting = false; quitting = null; PlayerPrefs.Reload(); }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return s_Values;
            }
        }
        internal static void Reload() => s_Values = null;
        /// <summary>
        /// Every Set writes the whole file to disk at once in this stub, unlike Unity, which writes
        /// PlayerPrefs only on Save or when the application quits.
        /// </summary>
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            if (s_Values == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
        }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static partial class Debug
    {
        /// <summary>Where the log goes: the host prints it.</summary>
        public static Action<LogType, string> Sink = (t, m) => Console.WriteLine(m);
        static string Str(object o) => o?.ToString() ?? "Null";
        public static void Log(object message) => Sink(LogType.Log, Str(message));
        public static void LogWarning(object message) => Sink(LogType.Warning, "Warning: " + Str(message));
        public static void LogError(object message) => Sink(LogType.Error, "Error: " + Str(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Sink(LogType.Exception, "Exception: " + e);
    }

    public partial struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    /// <summary>The screen: its resolutions and mode. The host's screen is 1920 x 1080; as in Unity,
    /// currentResolution is the desktop's while windowed, and width and height are the window's. At 1280 x 720 it has two refresh rates.</summary>
    public static partial class Screen
    {
        public static Resolution[] resolutions { get; set; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 75 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        static readonly Resolution s_Desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        static Resolution s_Window = s_Desktop;
        public static Resolution currentResolution => fullScreen ? s_Window : s_Desktop;
        public static int width => s_Window.width;
        public static int height => s_Window.height;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, s_Window.refreshRate);
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            s_Window = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate == 0 ? 60 : preferredRefreshRate };
            fullScreen = fullscreen;
        }
    }

    public static partial class QualitySettings
    {
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int s_Level = 5;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = Math.Max(0, Math.Min(index, names.Length - 1));
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
        public static int masterTextureLimit { get => globalTextureMipmapLimit; set => globalTextureMipmapLimit = value; }
        public static int globalTextureMipmapLimit;
        public static int vSyncCount = 1;
        public static Rendering.RenderPipelineAsset renderPipeline;
    }

    /// <summary>
    /// Only None exists in this stub, unlike Unity's CursorLockMode, which also has Locked and
    /// Confined.
    /// </summary>
    public enum CursorLockMode { None }
    public static partial class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
    }
}

namespace UnityEngine.Rendering
{
    public partial class RenderPipelineAsset : ScriptableObject { }
    public static partial class GraphicsSettings
    {
        public static RenderPipelineAsset renderPipelineAsset;
        public static RenderPipelineAsset currentRenderPipeline => QualitySettings.renderPipeline ?? renderPipelineAsset;
    }
}
