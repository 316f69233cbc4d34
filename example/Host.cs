// The host: it does Unity's part. It registers the scenes (built from the game's own classes), loads
// one, runs its frames and takes the player's commands, one a line, printing what the game logs and
// what each command shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public class GameHost
    {
        readonly TextWriter output;
        public bool Ended { get; private set; }
        GameObject mouseOver;

        public GameHost(TextWriter output)
        {
            this.output = output;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            EngineLoop.Reset();
            DG.Tweening.DOTween.Clear();
            Debug.Sink = (type, message) => output.WriteLine(message);
            Scenes.Register();
        }

        /// <summary>Loads the scene (a name or build index; default the main menu) and runs its first frame.</summary>
        public void Start(string scene)
        {
            SceneManager.LoadNow(string.IsNullOrEmpty(scene) ? "0" : scene);
            RunFrames(1);
        }

        /// <summary>Runs the commands in the text, one a line, until quit or the end.</summary>
        public void Run(TextReader input)
        {
            string line;
            while (!Ended && (line = input.ReadLine()) != null) Execute(line);
        }

        public void RunFrames(int n)
        {
            for (int i = 0; i < n && !Ended; i++)
            {
                // Unity sends OnMouseOver each frame to the collider under the pointer (the hovered object's).
                if (mouseOver != null && mouseOver.activeInHierarchy)
                    foreach (var mb in mouseOver.GetComponents<MonoBehaviour>()) EngineLoop.CallMessage(mb, "OnMouseOver");
                EngineLoop.Frame();
                if (Application.isQuitting) { Ended = true; output.WriteLine("[the game quit]"); }
            }
        }

        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            output.WriteLine("> " + line);
            var sp = line.IndexOf(' ');
            var cmd = sp < 0 ? line : line.Substring(0, sp);
            var arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "frames": RunFrames(int.Parse(arg)); break;
                    case "wait": RunFrames((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / Time.FrameStep - 1e-3)); break;
                    case "key": Key(arg); break;
                    case "click": Click(arg, PointerEventData.InputButton.Left); break;
                    case "rclick": Click(arg, PointerEventData.InputButton.Right); break;
                    case "hover": Hover(arg, true); break;
                    case "leave": Hover(arg, false); break;
                    case "move": Move(arg); break;
                    case "set": Set(arg); break;
                    case "ground": Ground(arg, 0); break;
                    case "rground": Ground(arg, 1); break;
                    case "screen": Screen(); break;
                    case "tree": Tree(arg); break;
                    case "get": Get(arg); break;
                    case "until": Until(arg); break;
                    case "scene": SceneManager.LoadScene(int.TryParse(arg, out var idx) ? SceneManager.Registered.First(r => r.buildIndex == idx).name : arg); RunFrames(1); break;
                    case "quit": Ended = true; break;
                    default: output.WriteLine($"unknown command '{cmd}'"); break;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                output.WriteLine("error: " + (e is ArgumentException || e is FormatException ? e.Message : e.ToString()));
            }
        }

        // ---- finding objects ----
        public static GameObject FindPath(string path)
        {
            var parts = path.Split('/');
            foreach (var root in EngineLoop.RootObjects())
            {
                if (root.name != parts[0]) continue;
                var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        GameObject Active(string path)
        {
            var go = FindPath(path);
            if (go == null) throw new ArgumentException($"no object at '{path}'");
            if (!go.activeInHierarchy) throw new ArgumentException($"'{path}' is not active");
            return go;
        }

        static bool BlocksRaycasts(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.blocksRaycasts) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        static float Alpha(GameObject go)
        {
            float a = 1;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                a *= g.alpha;
                if (g.ignoreParentGroups) break;
            }
            return a;
        }

        static Vector3 ScreenPointOf(GameObject go)
        {
            if (go.transform is RectTransform || go.GetComponentInParent<Canvas>() != null) return go.transform.position;
            var cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
        }

        // ---- input ----
        void Key(string name)
        {
            if (!Enum.TryParse<KeyCode>(name, true, out var k)) throw new ArgumentException($"no key '{name}'");
            Input.PressKey(k);
            RunFrames(1);
            Input.ReleaseKey(k);
        }

        static PointerEventData Pointer(GameObject go, PointerEventData.InputButton button) => new PointerEventData(EventSystem.current)
        {
            button = button, position = Input.mousePosition, pointerEnter = go, pointerPress = go, rawPointerPress = go, pointerClick = go,
            pointerCurrentRaycast = new RaycastResult { gameObject = go, worldPosition = go.transform.position, screenPosition = Input.mousePosition },
        };

        void Click(string path, PointerEventData.InputButton button)
        {
            var go = Active(path);
            if (!BlocksRaycasts(go)) throw new ArgumentException($"'{path}' does not take clicks now (its canvas group lets them through)");
            Input.mousePosition = ScreenPointOf(go);
            var mouse = button == PointerEventData.InputButton.Left ? KeyCode.Mouse0 : KeyCode.Mouse1;
            Input.PressKey(mouse);
            var data = Pointer(go, button);
            var handled = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) != null;
            Input.ReleaseKey(mouse); // pointer up and click come with the button's release, as in Unity
            handled |= ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler) != null;
            handled |= ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler) != null;
            if (!handled && button == PointerEventData.InputButton.Left && go.GetComponentInParent<Collider>() != null)
                MouseMessages(go.GetComponentInParent<Collider>().gameObject);
            RunFrames(1);
        }

        static void MouseMessages(GameObject go)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>()) EngineLoop.CallMessage(mb, "OnMouseDown");
            foreach (var mb in go.GetComponents<MonoBehaviour>()) EngineLoop.CallMessage(mb, "OnMouseUp");
            foreach (var mb in go.GetComponents<MonoBehaviour>()) EngineLoop.CallMessage(mb, "OnMouseUpAsButton");
        }

        void Hover(string path, bool enter)
        {
            var go = Active(path);
            Input.mousePosition = ScreenPointOf(go);
            EventSystem.hovered = enter ? go : null;
            var data = Pointer(go, PointerEventData.InputButton.Left);
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (enter) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                else ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
            if (go.GetComponent<Collider>() != null)
                foreach (var mb in go.GetComponents<MonoBehaviour>()) EngineLoop.CallMessage(mb, enter ? "OnMouseEnter" : "OnMouseExit");
            mouseOver = enter ? go.GetComponentInParent<Collider>()?.gameObject : null;
            RunFrames(1);
        }

        /// <summary>Moves the pointer by DX DY screen units (dragging what follows it), then runs a frame.</summary>
        void Move(string arg)
        {
            var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Input.mousePosition += new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
            RunFrames(1);
        }

        void Ground(string arg, int button)
        {
            var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = float.Parse(p[0], CultureInfo.InvariantCulture), z = float.Parse(p[1], CultureInfo.InvariantCulture);
            var cam = Camera.main ?? throw new ArgumentException("no main camera");
            var point = new Vector3(x, 0, z);
            if (Physics.Raycast(new Ray(new Vector3(x, 10000, z), Vector3.down), out var hit, 20000)) point = hit.point;
            Input.mousePosition = cam.WorldToScreenPoint(point);
            var mouse = KeyCode.Mouse0 + button;
            Input.PressKey(mouse);
            if (button == 0 && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var under)) MouseMessages(under.collider.gameObject);
            RunFrames(1);
            Input.ReleaseKey(mouse);
        }

        void Set(string arg)
        {
            // The path may hold spaces: take the longest prefix that names an object.
            var words = arg.Split(' ');
            for (int n = words.Length - 1; n >= 1; n--)
            {
                var go = FindPath(string.Join(" ", words.Take(n)));
                if (go == null) continue;
                if (!go.activeInHierarchy) throw new ArgumentException($"'{string.Join(" ", words.Take(n))}' is not active");
                SetValue(go, string.Join(" ", words.Skip(n)));
                RunFrames(1);
                return;
            }
            throw new ArgumentException($"no object in '{arg}'");
        }

        static void SetValue(GameObject go, string value)
        {
            if (go.GetComponent<Slider>() is Slider s) s.value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(value);
            else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown td) td.value = OptionIndex(td.options.Select(o => o.text).ToList(), value);
            else if (go.GetComponent<Scrollbar>() is Scrollbar sb) sb.value = float.Parse(value, CultureInfo.InvariantCulture);
            else throw new ArgumentException($"'{go.name}' holds no value to set");
        }

        static int OptionIndex(List<string> options, string value)
        {
            var i = options.IndexOf(value);
            if (i >= 0) return i;
            if (int.TryParse(value, out i) && i >= 0 && i < options.Count) return i;
            throw new ArgumentException($"no option '{value}' in [{string.Join(", ", options)}]");
        }

        // ---- showing ----
        void Screen()
        {
            foreach (var root in EngineLoop.RootObjects())
                ShowUi(root.transform);
        }

        void ShowUi(Transform t)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            if (go.GetComponent<CanvasGroup>() != null && Alpha(go) <= 0) return;
            if (t is RectTransform && go.GetComponentInParent<Canvas>() != null)
            {
                var shown = Describe(go);
                if (shown != null)
                {
                    var a = Alpha(go);
                    output.WriteLine($"{PathOf(t)} {shown}{(a < 0.995f ? $" (alpha {a:0.00})" : "")}");
                }
            }
            foreach (Transform c in t) ShowUi(c);
        }

        static string Describe(GameObject go)
        {
            var parts = new List<string>();
            if (go.GetComponent<Button>() is Button b) parts.Add(b.IsInteractable() ? "[button]" : "[button, not interactable]");
            if (go.GetComponent<Toggle>() is Toggle tg) parts.Add(tg.isOn ? "[x]" : "[ ]");
            if (go.GetComponent<Slider>() is Slider s) parts.Add($"[slider {s.value:0.##} of {s.minValue:0.##}..{s.maxValue:0.##}]");
            if (go.GetComponent<Scrollbar>() is Scrollbar sb) parts.Add($"[scrollbar {sb.value:0.##}]");
            if (go.GetComponent<GridLayoutGroup>() is GridLayoutGroup grid) parts.Add($"[grid spacing {grid.spacing.x:0.#} x {grid.spacing.y:0.#}]");
            if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown td) parts.Add($"[dropdown '{(td.options.Count > td.value ? td.options[td.value].text : "")}' of {td.options.Count}]");
            if (go.GetComponent<TMP_Text>() is TMP_Text tt && tt.enabled && tt.text.Length > 0) parts.Add($"\"{tt.text.Replace("\n", "\\n")}\"");
            if (go.GetComponent<Text>() is Text tx && tx.enabled && tx.text.Length > 0) parts.Add($"\"{tx.text.Replace("\n", "\\n")}\"");
            if (go.GetComponent<Image>() is Image img && img.enabled && img.sprite != null) parts.Add($"<{img.sprite.name}>");
            if (go.GetComponent<RawImage>() is RawImage raw && raw.enabled && raw.texture != null) parts.Add($"<{raw.texture.name ?? "texture"}>");
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        /// <summary>Prints a value the screen does not show: "get PATH Component.member..." on an object, or
        /// "get Type.member..." for a static one (e.g. AudioListener.volume); members may be private.</summary>
        void Get(string arg)
        {
            var value = Value(arg);
            output.WriteLine($"{arg} = {(value is System.Collections.IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>()) + "]" : value ?? "null")}");
        }

        static object Value(string arg)
        {
            var sp = arg.LastIndexOf(' ');
            var names = arg.Substring(sp + 1).Split('.');
            object value;
            if (sp < 0)
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == names[0])).FirstOrDefault(t => t != null)
                    ?? throw new ArgumentException($"no type '{names[0]}'");
                value = Member(type, null, names[1]);
                names = names.Skip(1).ToArray();
            }
            else
            {
                var go = FindPath(arg.Substring(0, sp)) ?? throw new ArgumentException($"no object at '{arg.Substring(0, sp)}'");
                value = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == names[0]) ?? throw new ArgumentException($"no {names[0]} on '{go.name}'");
            }
            foreach (var name in names.Skip(1)) value = Member(value.GetType(), value, name);
            return value;
        }

        /// <summary>Runs frames until the value (as get reads it) is true: work the game does on its own
        /// threads takes real time, which frames here do not. Gives up after a minute of real time.</summary>
        void Until(string arg)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!Ended && !(Value(arg) is true))
            {
                if (clock.Elapsed.TotalSeconds > 60) throw new ArgumentException($"'{arg}' is still not true after a minute");
                RunFrames(1);
                System.Threading.Thread.Sleep(1);
            }
        }

        static object Member(Type type, object target, string name)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy;
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.GetField(name, flags) is var f && f != null) return f.GetValue(target);
                if (t.GetProperty(name, flags) is var p && p != null) return p.GetValue(target);
            }
            throw new ArgumentException($"no member '{name}' in {type.Name}");
        }

        void Tree(string path)
        {
            if (path.Length > 0) TreeOf(Active(path).transform, 0);
            else foreach (var root in EngineLoop.RootObjects()) if (root.activeInHierarchy) TreeOf(root.transform, 0);
        }

        void TreeOf(Transform t, int depth)
        {
            var comps = t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            var pos = t is RectTransform r ? $"({r.anchoredPosition.x:0.##}, {r.anchoredPosition.y:0.##})" : $"({t.position.x:0.##}, {t.position.y:0.##}, {t.position.z:0.##})";
            output.WriteLine($"{new string(' ', depth * 2)}{t.name} {pos} [{string.Join(", ", comps)}]");
            foreach (Transform c in t) if (c.gameObject.activeSelf) TreeOf(c, depth + 1);
        }
    }
}
