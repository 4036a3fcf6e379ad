// Stand-in for the Unity engine's rendering, audio, physics, asset and GUI types. Nothing is drawn or heard: the engine keeps
// the state the scripts set, reports sounds and GUI labels to EngineHost, and loads assets from plain files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        readonly Dictionary<int, Vector4> _vectors = new Dictionary<int, Vector4>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            _colors = new Dictionary<int, Color>(source._colors);
            _floats = new Dictionary<int, float>(source._floats);
            _vectors = new Dictionary<int, Vector4>(source._vectors);
        }
        internal override Object Clone() => new Material(this);

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => _colors.TryGetValue(nameID, out var c) ? c : default(Color);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => _colors[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => _floats[nameID] = value;
        public void SetVector(string name, Vector4 value) => _vectors[Shader.PropertyToID(name)] = value;
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] _materials = { new Material() };
        [SerializeField] bool _enabled = true;
        bool _own;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        /// Reading gives this renderer its own copies of the shared materials, as in Unity.
        public Material[] materials
        {
            get
            {
                if (!_own) { _materials = _materials.Select(m => new Material(m)).ToArray(); _own = true; }
                return _materials;
            }
            set { _materials = value; _own = true; }
        }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] _positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
        public Vector3 GetPosition(int index) => _positions[index];
        /// <summary>
        /// Both widths are ignored, unlike Unity, where this sets the start and end width of the
        /// line.
        /// </summary>
        public void SetWidth(float start, float end) { }
    }

    public class Light : Behaviour
    {
        [field: SerializeField] public float intensity { get; set; } = 1;
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60;

        /// The first enabled camera on an active object tagged "MainCamera".
        public static Camera main =>
            EngineHost.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        /// <summary>
        /// Does nothing, unlike Unity, where this call renders the camera's view.
        /// </summary>
        public void Render() { }
        /// Pixels from the bottom left; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var f = (float)(1 / Math.Tan(fieldOfView * Mathf.Deg2Rad / 2));
            var aspect = (float)Screen.width / Screen.height;
            return new Vector3((v.x * f / aspect / v.z + 1) / 2 * Screen.width, (v.y * f / v.z + 1) / 2 * Screen.height, v.z);
        }
    }

    public class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Font font { get; set; }
        [field: SerializeField] public int fontSize { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Read-only here; in Unity, scripts can also set angularVelocity directly.
        /// </summary>
        public Vector3 angularVelocity { get; private set; }
        /// A torque over this frame on a body of unit inertia.
        public void AddTorque(Vector3 torque) => angularVelocity += torque * Time.deltaTime;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, length = (float)lengthSamples / frequency };
    }

    /// Plays in engine time: a clip position that moves at pitch seconds per second, backwards for a negative pitch.
    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float pitch { get; set; } = 1;
        float _start, _position;
        bool _playing, _paused;

        float Position => _position + (Time.realtimeSinceStartup - _start) * pitch;
        public bool isPlaying => _playing && !_paused && clip != null && Position >= 0 && Position <= clip.length;
        /// <summary>
        /// Write-only here, unlike Unity, where timeSamples can also be read.
        /// </summary>
        public int timeSamples { set { _position = clip == null ? 0 : (float)value / clip.samples * clip.length; } }
        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            _start = Time.realtimeSinceStartup + delay;
            _playing = true;
            _paused = false;
            EngineHost.Output("Sound " + clip.name + " from " + name + (pitch < 0 ? ", reversed" : ""));
        }
        public void PlayOneShot(AudioClip oneShot) => EngineHost.Output("Sound " + oneShot.name + " from " + name);
        public void Pause()
        {
            if (!_playing || _paused) return;
            _position = Position;
            _paused = true;
        }
        public void UnPause()
        {
            if (!_paused) return;
            _start = Time.realtimeSinceStartup;
            _paused = false;
        }
    }

    public class Font : Object { }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Rect and pivot are ignored and the sprite keeps only the texture's name, while Unity
        /// builds the sprite from the given area and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    /// A bundle is a text file of `name = file` lines; the files lie beside it. By extension, .png is a texture (its size read from
    /// the header, the picture a blank placeholder), .json and .txt a text, .ttf and .otf a font, .mat a material.
    public class AssetBundle : Object
    {
        string _folder;
        Dictionary<string, string> _files;

        public static AssetBundle LoadFromFile(string path)
        {
            path = path.Replace('\\', '/');
            if (!File.Exists(path)) return null;
            var files = File.ReadAllLines(path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
            return files.Count == 0 ? null : new AssetBundle { _folder = Path.GetDirectoryName(path), _files = files, name = Path.GetFileName(path) };
        }

        public Object LoadAsset(string name)
        {
            if (!_files.TryGetValue(name, out var file) || !File.Exists(file = Path.Combine(_folder, file))) return null;
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    var b = File.ReadAllBytes(file);
                    asset = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
                    break;
                case ".json": case ".txt": asset = new TextAsset(File.ReadAllText(file)); break;
                case ".ttf": case ".otf": asset = new Font(); break;
                case ".mat": asset = new Material(); break;
                default: return null;
            }
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// Only marks the bundle destroyed: loaded assets stay usable even when
        /// unloadAllLoadedObjects is true, whereas Unity then destroys them too.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = EngineHost.Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also fills public properties and types that Unity's JsonUtility leaves out,
        /// such as dictionaries, so a file can load here with values Unity would not set.
        /// </summary>
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>
    /// This enum has a single member, where Unity's TextAnchor has nine alignments.
    /// </summary>
    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn and position is ignored; only the text and its color are recorded in
        /// EngineHost.Drawn.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => EngineHost.Drawn.Add(text + " in " + style.normal.textColor);
    }
}
