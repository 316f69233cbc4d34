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
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type t) { m_Type0 = t; }
    }

    /// <summary>A camera: a pinhole (or orthographic) projection onto the host's screen, so that
    /// ScreenPointToRay and WorldToScreenPoint invert each other. It renders nothing.</summary>
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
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
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float nx = s.x / pixelWidth * 2 - 1, ny = s.y / pixelHeight * 2 - 1;
            float hh = HalfHeight(orthographic ? 1 : s.z), hw = hh * aspect;
            return transform.TransformPoint(new Vector3(nx * hw, ny * hh, s.z));
        }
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
    }
    public partial class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public partial class Shader : Object
    {
    }

    public partial class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetTexture(string n, Texture t) { m_Props[n] = t; if (n == "_MainTex" || n == "_BaseMap") mainTexture = t; }
    }

    public partial class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public void SetColor(string n, Color c) => m_Props[n] = c;
        public void SetFloat(string n, float f) => m_Props[n] = f;
        internal void CopyFrom(MaterialPropertyBlock o) { m_Props.Clear(); foreach (var kv in o.m_Props) m_Props[kv.Key] = kv.Value; }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[1];
        MaterialPropertyBlock m_Block = new MaterialPropertyBlock();
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; } }
        public Material material
        {
            // Returns the shared material itself, making one if none is set, so changes reach
            // every renderer that shares it. Unity's renderer.material gives this renderer its own
            // copy on first access.
            get { if (sharedMaterial is null) sharedMaterial = new Material((Shader)null); return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public void SetPropertyBlock(MaterialPropertyBlock b) => m_Block.CopyFrom(b);
        public void GetPropertyBlock(MaterialPropertyBlock b) => b.CopyFrom(m_Block);
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unlike Unity, where mesh clones sharedMesh for this filter on first access, this returns
        /// sharedMesh itself, creating an empty one if it is null.
        /// </summary>
        public Mesh mesh { get { if (sharedMesh is null) sharedMesh = new Mesh(); return sharedMesh; } set => sharedMesh = value; }
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Clamp }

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
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public void SetPixels(Color[] colors) => Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
        public void Apply() { }
    }
    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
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
        public Rendering.IndexFormat indexFormat;
        Bounds m_Bounds;
        /// <summary>
        /// uv2 is not reset here, unlike Unity's Mesh.Clear, which drops all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; m_Bounds = default; }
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
    }

    public partial class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Resources.Load: the game's data under the program's Data/Resources folder (text assets
    /// as .json or .txt files); art that is not there loads as a blank placeholder.</summary>
    public static partial class Resources
    {
        static string Root => Path.Combine(Application.dataPath, "Resources");
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Unlike Unity, which returns null for a missing asset, a request for a Sprite, Texture2D,
        /// AudioClip or Material never gives null here. Only TextAsset or Object requests read
        /// files, trying each extension in turn, and a TextAsset request with no file, or any other
        /// type, gives null.
        /// </summary>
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
    }

    public partial class AudioClip : Object
    {
        /// <summary>
        /// This is a fixed one second for every clip, not the length of any audio.
        /// </summary>
        public float length = 1f;
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, time;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>The clips played once, in order (the host can show them).</summary>
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying turns true only when there is a clip and then stays true, since nothing here
        /// stops it when the clip would end. In Unity it turns false at the end of a clip that does
        /// not loop.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip c) => playedOneShots.Add(c);
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static partial class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
    public partial class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public float mass = 1, drag, angularDrag = 0.05f;
    }
}

namespace UnityEngine.Audio
{
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { }
}

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class ReadOnlyAttribute : Attribute { }
}
