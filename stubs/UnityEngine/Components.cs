// Stand-ins for Unity's rendering, audio, animation and asset classes: cameras, lights, renderers,
// materials, textures (pixels kept), meshes (arrays kept), particles, audio and Resources. They hold
// their values and draw and play nothing. Animator holds its parameters and fires the animation events
// that the host registered for a trigger or state, after the clip's length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class MinAttribute : PropertyAttribute { public MinAttribute(float min) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A camera: a pinhole (or orthographic) projection onto the host's screen, so that
    /// ScreenPointToRay and WorldToScreenPoint invert each other. It renders nothing.</summary>
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight(float depthZ) => orthographic ? orthographicSize : depthZ * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = transform.InverseTransformPoint(p);
            var z = local.z;
            float hh = HalfHeight(orthographic ? 1 : z), hw = hh * aspect;
            if (!orthographic && Math.Abs(z) < 1e-6f) z = 1e-6f;
            float nx = local.x / hw, ny = local.y / hh;
            return new Vector3((nx + 1) * 0.5f * pixelWidth, (ny + 1) * 0.5f * pixelHeight, local.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float nx = s.x / pixelWidth * 2 - 1, ny = s.y / pixelHeight * 2 - 1;
            float hh = HalfHeight(orthographic ? 1 : s.z), hw = hh * aspect;
            return transform.TransformPoint(new Vector3(nx * hw, ny * hh, s.z));
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(ViewportToScreenPoint(v));
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic)
            {
                var o = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
                return new Ray(o, transform.forward);
            }
            var far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
        public Ray ViewportPointToRay(Vector3 v) => ScreenPointToRay(ViewportToScreenPoint(v));
        public void Render() { }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public partial class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f, shadowStrength = 1f;
        public LightType type = LightType.Directional;
        public LightShadows shadows;
    }

    public partial class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => PlayerLoop.StableHash(name);
    }

    public partial class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue;
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; if (n == "_MainTex" || n == "_BaseMap") mainTexture = t; }
        public Texture GetTexture(string n) => m_Props.TryGetValue(n, out var v) ? v as Texture : null;
        public void SetColor(string n, Color c) { m_Props[n] = c; if (n == "_Color" || n == "_BaseColor") color = c; }
        public Color GetColor(string n) => m_Props.TryGetValue(n, out var v) && v is Color c ? c : color;
        public void SetFloat(string n, float f) => m_Props[n] = f;
        public float GetFloat(string n) => m_Props.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInt(string n, int i) => m_Props[n] = i;
        public int GetInt(string n) => m_Props.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void SetVector(string n, Vector4 v) => m_Props[n] = v;
        public bool HasProperty(string n) => true;
        public void EnableKeyword(string k) => m_Props["kw:" + k] = true;
        public void DisableKeyword(string k) => m_Props.Remove("kw:" + k);
    }

    public partial class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public void SetColor(string n, Color c) => m_Props[n] = c;
        public Color GetColor(string n) => m_Props.TryGetValue(n, out var v) && v is Color c ? c : default;
        public void SetFloat(string n, float f) => m_Props[n] = f;
        public float GetFloat(string n) => m_Props.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetTexture(string n, Texture t) => m_Props[n] = t;
        public void SetVector(string n, Vector4 v) => m_Props[n] = v;
        public void Clear() => m_Props.Clear();
        public bool isEmpty => m_Props.Count == 0;
        internal MaterialPropertyBlock Copy() { var b = new MaterialPropertyBlock(); foreach (var kv in m_Props) b.m_Props[kv.Key] = kv.Value; return b; }
        internal void CopyFrom(MaterialPropertyBlock o) { m_Props.Clear(); foreach (var kv in o.m_Props) m_Props[kv.Key] = kv.Value; }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[1];
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool receiveShadows = true;
        MaterialPropertyBlock m_Block = new MaterialPropertyBlock();
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; } }
        public Material material
        {
            get { if (sharedMaterial is null) sharedMaterial = new Material((Shader)null); return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null) { var b = mf.sharedMesh.bounds; return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale)); }
                return new Bounds(transform.position, transform.lossyScale);
            }
        }
        public void SetPropertyBlock(MaterialPropertyBlock b) => m_Block.CopyFrom(b);
        public void GetPropertyBlock(MaterialPropertyBlock b) => b.CopyFrom(m_Block);
        public bool HasPropertyBlock() => !m_Block.isEmpty;
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public partial class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public bool useWorldSpace = true;
        Vector3[] m_Positions = new Vector3[0];
        public void SetPosition(int i, Vector3 p) { if (m_Positions.Length < positionCount) Array.Resize(ref m_Positions, positionCount); m_Positions[i] = p; }
        public Vector3 GetPosition(int i) => m_Positions[i];
        public void SetPositions(Vector3[] ps) { positionCount = ps.Length; m_Positions = (Vector3[])ps.Clone(); }
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { if (sharedMesh is null) sharedMesh = new Mesh(); return sharedMesh; } set => sharedMesh = value; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    /// <summary>A texture that keeps its pixels.</summary>
    public partial class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; this.format = format; m_Pixels = new Color[width * height]; }
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray()); return t; } }
        public static Texture2D blackTexture => new Texture2D(4, 4);
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixels(Color[] colors) => Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        public void SetPixels32(Color32[] colors) => SetPixels(colors.Select(c => (Color)c).ToArray());
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public Color32[] GetPixels32() => m_Pixels.Select(c => (Color32)c).ToArray();
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; return true; }
        public void Reinitialize(int w, int h) => Resize(w, h);
        public bool LoadImage(byte[] data) => true;
        public byte[] EncodeToPNG() => new byte[0];
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active;
        public bool Create() => true;
        public void Release() { }
    }

    public enum SpriteMeshType { FullRect, Tight }
    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);
        /// <summary>Art is not on this machine: a blank sprite of this name stands for it.</summary>
        public static Sprite Blank(string name) => new Sprite { name = name, rect = new Rect(0, 0, 64, 64), pivot = new Vector2(32, 32) };
    }

    /// <summary>A mesh that keeps its arrays.</summary>
    public partial class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
        public Color[] colors = new Color[0];
        public Vector4[] tangents = new Vector4[0];
        public Rendering.IndexFormat indexFormat;
        public int vertexCount => vertices.Length;
        public int subMeshCount = 1;
        Bounds m_Bounds;
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; m_Bounds = default; }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); RecalculateBounds(); }
        public void SetTriangles(int[] t, int submesh) => triangles = (int[])t.Clone();
        public void SetTriangles(List<int> t, int submesh) => triangles = t.ToArray();
        public void SetUVs(int channel, List<Vector2> u) { if (channel == 0) uv = u.ToArray(); else uv2 = u.ToArray(); }
        public void SetNormals(List<Vector3> n) => normals = n.ToArray();
        public void SetColors(List<Color> c) => colors = c.ToArray();
        public int[] GetTriangles(int submesh) => triangles;
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { m_Bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            m_Bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                var f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
            RecalculateBounds();
        }
        public void RecalculateTangents() { }
        public void Optimize() { }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public partial class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Resources.Load: the game's data under the program's Data/Resources folder (text assets
    /// as .json or .txt files); art that is not there loads as a blank placeholder.</summary>
    public static partial class Resources
    {
        static string Root => Path.Combine(Application.dataPath, "Resources");
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
                foreach (var ext in new[] { ".json", ".txt", ".bytes", ".csv", "" })
                {
                    var f = Path.Combine(Root, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(path) };
                }
            if (type == typeof(Sprite)) return Sprite.Blank(Path.GetFileName(path));
            if (type == typeof(Texture2D)) return new Texture2D(4, 4) { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(Material)) return new Material((Shader)null) { name = Path.GetFileName(path) };
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(o => o != null).ToArray();
        }
        public static void UnloadUnusedAssets() { }
    }

    public partial class AudioClip : Object
    {
        public float length = 1f;
        public int samples, channels = 2, frequency = 44100;
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, time;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        /// <summary>The clips played once, in order (the host can show them).</summary>
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip c) => playedOneShots.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => playedOneShots.Add(c);
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public partial struct ParticleSystemMainModule { public float startSize, startLifetime, duration; public bool loop, playOnAwake; public Color startColor; }
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool playOnAwake = true;
        public ParticleSystemMainModule main;
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Clear() { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
    }

    public static partial class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }
    public enum ForceMode { Force, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public partial class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) => velocity += f / mass;
        public void Sleep() { }
        public void WakeUp() { }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object { }
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        public bool SetFloat(string n, float v) { m_Values[n] = v; return true; }
        public bool GetFloat(string n, out float v) => m_Values.TryGetValue(n, out v);
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class ReadOnlyAttribute : Attribute { }
}
