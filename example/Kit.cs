// Host-only: the scene-building kit. It plays the part of the editor's scene and asset files:
// objects, components with their serialized fields set, UI controls and their layout on the screen,
// blank art, animation clips, data assets read from data/ and finding objects by hierarchy path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Kit
{
    static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();
    static readonly Dictionary<string, ScriptableObject> dataFiles = new Dictionary<string, ScriptableObject>();
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static Kit() { Engine.Resetting += () => { assets.Clear(); dataFiles.Clear(); }; }

    public static string DataDir => Path.Combine(AppContext.BaseDirectory, "data");

    // ---------- objects and fields ----------

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = parent != null && parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, bool active = true) => Obj(name, parent != null ? parent.transform : null, active);

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider>();
        c.center = center; c.size = size; c.isTrigger = trigger;
        return c;
    }

    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        foreach (var (f, v) in fields) Set(c, f, v);
        return c;
    }

    public static T Set<T>(T target, string field, object value)
    {
        var (type, setter) = Member(target.GetType(), field);
        setter(target, Convert(value, type));
        return target;
    }

    public static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach (var (f, v) in fields) Set(target, f, v);
        return target;
    }

    public static object Get(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, All);
            if (f != null) return f.GetValue(target);
            var p = t.GetProperty(field, All);
            if (p != null) return p.GetValue(target);
        }
        throw new MissingMemberException(target.GetType().Name, field);
    }

    static (Type, Action<object, object>) Member(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All);
            if (f != null) return (f.FieldType, f.SetValue);
            var p = t.GetProperty(name, All);
            if (p != null && p.CanWrite) return (p.PropertyType, p.SetValue);
        }
        throw new MissingMemberException(type.Name, name);
    }

    // Converts a value to a field's type: GameObject <-> Component, sequences to arrays/lists, numbers, enums.
    public static object Convert(object value, Type t)
    {
        if (value == null || t.IsInstanceOfType(value)) return value;
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (value is GameObject go) return go.GetComponent(t);
            if (value is Component c) return c.GetComponent(t);
        }
        if (t == typeof(GameObject) && value is Component comp) return comp.gameObject;
        if (value is IEnumerable seq && !(value is string))
        {
            var el = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
            if (el != null)
            {
                var items = seq.Cast<object>().Select(o => Convert(o, el)).ToList();
                var arr = Array.CreateInstance(el, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return t.IsArray ? arr : Activator.CreateInstance(t, arr);
            }
        }
        if (t.IsEnum) return value is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, value);
        return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    // ---------- prefabs and assets ----------

    // Call at the end of a scene builder, after the object is built: the object leaves the scene and never wakes.
    public static GameObject Prefab(GameObject built)
    {
        Engine.MarkPrefab(built);
        return Asset(built);
    }

    // Registers an asset so data files and Asset<T>(name) find it by name.
    public static T Asset<T>(T asset) where T : Object
    {
        if (!assets.TryGetValue(asset.name, out var list)) assets[asset.name] = list = new List<Object>();
        if (!list.Contains(asset)) list.Add(asset);
        return asset;
    }

    public static T Asset<T>(string name) where T : Object => (T)Asset(typeof(T), name);

    // A material of its own (blank shader), registered by name.
    public static Material Mat(string name) => Asset(new Material((Shader)null) { name = name });

    // An asset by name: a registered one, else a ScriptableObject from data/<name>.json, else blank art.
    public static Object Asset(Type t, string name)
    {
        if (assets.TryGetValue(name, out var list))
            foreach (var o in list)
            {
                if (o == null) continue;
                if (t.IsInstanceOfType(o)) return o;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(t) && g.GetComponent(t) != null) return g.GetComponent(t);
            }
        if (typeof(ScriptableObject).IsAssignableFrom(t) && File.Exists(DataFile(name))) return Data(t, name);
        if (typeof(GameObject) == t || typeof(Component).IsAssignableFrom(t))
            throw new InvalidOperationException($"no prefab named '{name}' holding {t.Name}");
        return Blank(t, name);
    }

    // Blank art placeholder (sprite, texture, clip, mixer, material...), one per type and name.
    public static T Blank<T>(string name) where T : Object => (T)Blank(typeof(T), name);

    public static T[] Blanks<T>(params string[] names) where T : Object => names.Select(Blank<T>).ToArray();

    static Object Blank(Type t, string name)
    {
        if (assets.TryGetValue(name, out var list))
            foreach (var o in list) if (o != null && o.GetType() == t) return o;
        Object made;
        if (t == typeof(AudioClip)) made = AudioClip.Create(name, 44100 * 120, 1, 44100, false);
        else if (t == typeof(Sprite)) made = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        else if (t == typeof(Texture) || t == typeof(Texture2D)) made = new Texture2D(1, 1);
        else if (typeof(ScriptableObject).IsAssignableFrom(t)) made = ScriptableObject.CreateInstance(t);
        else made = (Object)Activator.CreateInstance(t, true);
        made.name = name;
        return Asset(made);
    }

    // ---------- data assets ----------

    static string DataFile(string file) => Path.Combine(DataDir, file.EndsWith(".json") ? file : file + ".json");

    // A ScriptableObject read from data/<file>.json (one instance per file, as an asset), named after the file.
    public static T Data<T>(string file) where T : ScriptableObject => (T)Data(typeof(T), file);

    public static ScriptableObject Data(Type t, string file)
    {
        if (file.EndsWith(".json")) file = file.Substring(0, file.Length - 5);
        if (dataFiles.TryGetValue(file, out var known) && known != null) return known;
        var json = JsonNode.Parse(File.ReadAllText(DataFile(file))).AsObject();
        var so = ScriptableObject.CreateInstance(TypeOf(json, t));
        so.name = Path.GetFileNameWithoutExtension(file);
        dataFiles[file] = so;
        Fill(so, json);
        return Asset(so);
    }

    // Writes a JSON object's members into the target's fields (public or private, base classes too).
    public static object Fill(object target, JsonObject json)
    {
        foreach (var (key, node) in json)
        {
            if (key == "$type") continue;
            var (type, setter) = Member(target.GetType(), key);
            setter(target, FromJson(type, node));
        }
        return target;
    }

    // JSON to a field value: numbers, strings, enums (names), lists/arrays, nested classes/structs,
    // Vector2/3/4 and Color as [x, y, ...], engine objects by name (strings) or inline (objects, with
    // "name" and, for an abstract field type, "$type").
    public static object FromJson(Type t, JsonNode node)
    {
        if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (typeof(Object).IsAssignableFrom(t))
        {
            if (node is JsonValue) return Asset(t, node.GetValue<string>());
            t = TypeOf(node.AsObject(), t);
            var inline = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : Blank(t, "");
            Fill(inline, node.AsObject());
            return Asset(inline);
        }
        if (node is JsonArray arr)
        {
            var floats = t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color);
            if (floats)
            {
                var f = arr.Select(n => n.GetValue<float>()).Concat(new[] { 0f, 0f, 0f, 1f }).ToArray();
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                return new Color(f[0], f[1], f[2], arr.Count > 3 ? f[3] : 1f);
            }
            var el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            return Convert(arr.Select(n => FromJson(el, n)).ToList(), t);
        }
        if (node is JsonObject obj)
        {
            t = TypeOf(obj, t);
            var o = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
            return Fill(o, obj);
        }
        if (t.IsEnum) return node.GetValueKind() == System.Text.Json.JsonValueKind.String
            ? Enum.Parse(t, node.GetValue<string>(), true) : Enum.ToObject(t, node.GetValue<long>());
        return System.Text.Json.JsonSerializer.Deserialize(node.ToJsonString(), t);
    }

    // A JSON object's "$type" (a class name, e.g. "ProductItem") picks a subclass of the field's type.
    static Type TypeOf(JsonObject json, Type t)
    {
        if (!json.TryGetPropertyValue("$type", out var n)) return t;
        var name = n.GetValue<string>();
        return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
            .FirstOrDefault(x => (x.Name == name || x.FullName == name) && t.IsAssignableFrom(x))
            ?? throw new TypeLoadException($"no type '{name}' fitting {t.Name}");
    }

    // ---------- UI ----------

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static Canvas Canvas(string name = "Canvas") => UI(name, null).AddComponent<Canvas>();

    public static Image Img(string name, Transform parent, string sprite = null, bool active = true)
    {
        var img = UI(name, parent, active).AddComponent<Image>();
        if (sprite != null) img.sprite = Blank<Sprite>(sprite);
        return img;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "", bool active = true)
    {
        var t = UI(name, parent, active).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    // A button with an Image and, when label is given, a child "Text"; onClick is a scene-wired listener.
    public static Button Btn(string name, Transform parent, string label = null, UnityAction onClick = null, bool active = true)
    {
        var go = UI(name, parent, active);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (label != null) Text("Text", go.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static TMP_InputField Field(string name, Transform parent, string text = "")
    {
        var go = UI(name, parent);
        go.AddComponent<Image>();
        var f = go.AddComponent<TMP_InputField>();
        f.text = text;
        return f;
    }

    public static Slider Slider(string name, Transform parent, float min, float max, float value = 0f)
    {
        var s = UI(name, parent).AddComponent<Slider>();
        s.minValue = min; s.maxValue = max; s.value = value;
        return s;
    }

    public static Toggle Toggle(string name, Transform parent, bool on = false)
    {
        var t = UI(name, parent).AddComponent<Toggle>();
        t.isOn = on;
        return t;
    }

    public static TMP_Dropdown Dropdown(string name, Transform parent, params string[] options)
    {
        var d = UI(name, parent).AddComponent<TMP_Dropdown>();
        d.options = options.Select(o => new TMP_Dropdown.OptionData(o)).ToList();
        return d;
    }

    // ---------- animation ----------

    // Adds a legacy clip to the object's Animation (added if missing) with events (time, method name)
    // that the Animation sends to the object as its time passes.
    public static AnimationClip Clip(GameObject go, string name, float length, params (float time, string function)[] events)
    {
        var anim = go.GetComponent<Animation>();
        if (anim == null) anim = go.AddComponent<Animation>();
        var clip = new AnimationClip { name = name, legacy = true };
        clip.length = length;
        foreach (var (time, function) in events) clip.AddEvent(new AnimationEvent { time = time, functionName = function });
        anim.AddClip(clip, name);
        return clip;
    }

    // ---------- layout ----------

    // Lays out the canvases as the scenes' rects and layout groups would: a canvas fills the screen, and the
    // children of a UI object share its rect in a grid, in sibling order. A child whose LayoutElement ignores
    // layout keeps its own rect (a draggable window); an overlay (Kit.Cover) fills its parent's rect.
    public static void Layout()
    {
        foreach (var root in Roots())
            if (root.GetComponent<Canvas>() != null && root.transform is RectTransform rt)
            {
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
                rt.position = rt.sizeDelta / 2f;
                Lay(rt);
            }
    }

    static void Lay(RectTransform t)
    {
        var r = t.rect;
        var kids = t.Cast<Transform>().OfType<RectTransform>().ToList();
        var grid = kids.Where(k => k.GetComponent<Overlay>() == null && !(k.GetComponent<LayoutElement>() is LayoutElement e && e != null && e.ignoreLayout)).ToList();
        int cols = (int)Math.Ceiling(Math.Sqrt(grid.Count)), rows = cols == 0 ? 0 : (grid.Count + cols - 1) / cols;
        var cell = new Vector2(r.width / Math.Max(cols, 1), r.height / Math.Max(rows, 1));
        for (int i = 0; i < grid.Count; i++)
            Place(grid[i], r.min + new Vector2((i % cols + 0.5f) * cell.x, (rows - i / cols - 0.5f) * cell.y), cell * 0.9f);
        foreach (var k in kids)
        {
            if (k.GetComponent<Overlay>() != null) Place(k, (r.min + r.max) / 2f, r.max - r.min);
            Lay(k);
        }
    }

    static void Place(RectTransform t, Vector2 centre, Vector2 size)
    {
        t.sizeDelta = size;
        t.anchoredPosition = centre - new Vector2((0.5f - t.pivot.x) * size.x, (0.5f - t.pivot.y) * size.y);
    }

    // Marks an overlay that covers its parent's rect (its anchors stretched in the editor): set it last, so it
    // is drawn over its siblings and catches the pointer there.
    public static GameObject Cover(GameObject overlay)
    {
        overlay.AddComponent<Overlay>();
        overlay.transform.SetAsLastSibling();
        return overlay;
    }

    // The object's rect on the screen (its world corners; UI is not rotated).
    public static (Vector2 min, Vector2 max) ScreenRect(RectTransform t)
    {
        Vector2 a = t.TransformPoint(t.rect.min), b = t.TransformPoint(t.rect.max);
        return (new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y)), new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y)));
    }

    // ---------- finding objects ----------

    public static IEnumerable<GameObject> Roots() =>
        Resources.FindObjectsOfTypeAll<Transform>().Where(t => t != null && t.parent == null && !Engine.IsPrefab(t.gameObject)).Select(t => t.gameObject);

    // The object at a hierarchy path ("Canvas/Menu/New Game") in the loaded scenes; below the root, a segment
    // NAME#N is the N-th child of that name (from 1) and NAME the first. Of roots with the name, an active one first.
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        GameObject found = null;
        foreach (var root in Roots())
        {
            var t = root.name == parts[0] ? root.transform : null;
            for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
            if (t == null) continue;
            if (t.gameObject.activeInHierarchy) return t.gameObject;
            found ??= t.gameObject;
        }
        return found;
    }

    static Transform Child(Transform t, string segment)
    {
        int n = 1, hash = segment.LastIndexOf('#');
        if (hash > 0 && int.TryParse(segment.Substring(hash + 1), out var k) && k > 0) { n = k; segment = segment.Substring(0, hash); }
        for (int c = 0; c < t.childCount; c++)
            if (t.GetChild(c).name == segment && --n == 0) return t.GetChild(c);
        return null;
    }

    // The path Find takes back: a child after the first of its name gets #N.
    public static string PathOf(Transform t)
    {
        if (t.parent == null) return t.name;
        int n = 0;
        for (int c = 0; c <= t.GetSiblingIndex(); c++) if (t.parent.GetChild(c).name == t.name) n++;
        return PathOf(t.parent) + "/" + t.name + (n > 1 ? "#" + n : "");
    }
}

// Host-only: the mark Kit.Cover puts on an overlay; Kit.Layout gives it its parent's whole rect.
public class Overlay : MonoBehaviour { }
