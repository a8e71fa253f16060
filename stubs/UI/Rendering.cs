// Stands in for UnityEngine's rendering classes: Renderer/MeshRenderer, Material, Shader,
// Texture/Texture2D, Sprite, Mesh/MeshFilter, Light and ParticleSystem. Nothing is drawn; materials keep their
// colours and keywords.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out int id)) Ids[name] = id = Ids.Count + 1;
            return id;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and not kept, unlike Unity, where the texture has that
        /// size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        /// <summary>
        /// Texture, rect and pivot are ignored, so the sprite keeps none of them, unlike Unity's
        /// Sprite.Create.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        /// <summary>
        /// The shader is ignored and not kept, unlike Unity, where it becomes the material's
        /// shader.
        /// </summary>
        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source._colors) _colors[kv.Key] = kv.Value;
            _keywords.UnionWith(source._keywords);
        }

        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }

        public void SetColor(int nameID, Color value) => _colors[nameID] = value;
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

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop do nothing here, while Unity starts and stops the system's emission.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }
}
