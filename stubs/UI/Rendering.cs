// Stands in for UnityEngine's rendering classes: Renderer/MeshRenderer/SkinnedMeshRenderer, Material, Shader,
// Texture/Texture2D, Sprite, Mesh/MeshFilter, Light and ParticleSystem. Nothing is drawn; they keep what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> Found = new Dictionary<string, Shader>();
        static Shader() { Engine.Resetting += Found.Clear; }

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out int id)) Ids[name] = id = Ids.Count + 1;
            return id;
        }

        public static Shader Find(string name)
        {
            if (!Found.TryGetValue(name, out var s) || s == null) Found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var kv in source._colors) _colors[kv.Key] = kv.Value;
            _keywords.UnionWith(source._keywords);
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => _colors[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => _colors.TryGetValue(nameID, out var c) ? c : Color.white;

        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);
    }

    // As the engine, reading material/materials gives this renderer its own copies of the shared materials
    // (once; "name (Instance)"), so changing them does not change the shared assets.
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        [NonSerialized] private HashSet<Material> _own = new HashSet<Material>();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => _materials.Length > 0 ? _materials[0] : null;
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set => _materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material material
        {
            get => _materials.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get { for (int i = 0; i < _materials.Length; i++) Own(i); return (Material[])_materials.Clone(); }
            set => sharedMaterials = value;
        }

        private Material Own(int i)
        {
            var m = _materials[i];
            _own ??= new HashSet<Material>();
            if (m == null || _own.Contains(m)) return m;
            m = new Material(m) { name = m.name + " (Instance)" };
            _own.Add(m);
            return _materials[i] = m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] private bool _playing;
        public bool isPlaying => _playing;

        public void Play(bool withChildren = true) => SetPlaying(true, withChildren);
        public void Stop(bool withChildren = true) => SetPlaying(false, withChildren);

        private void SetPlaying(bool on, bool withChildren)
        {
            if (!withChildren) { _playing = on; return; }
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) ps._playing = on;
        }
    }
}
