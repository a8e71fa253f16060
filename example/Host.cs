// Host-only: plays the engine's part. Registers the scenes, runs the frames and turns the user's
// actions (one a line, README.md's table) into input, pointer events and control changes.
// Program.cs and the tests drive the same Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Marks a static method that builds part of a scene; all builders of a scene run by Order.
[AttributeUsage(AttributeTargets.Method)]
public class SceneBuilderAttribute : Attribute
{
    /// <summary>
    /// The scene name is compared by exact string with Host.SceneNames, so a builder for any other
    /// name is never run. Lower Order values run earlier.
    /// </summary>
    public readonly string Scene;
    public readonly int Order;
    public SceneBuilderAttribute(string scene, int order = 0) { Scene = scene; Order = order; }
}

/// <summary>
/// Drives the engine one frame at a time. Nearly every public entry goes through Capture, so what
/// it prints is both returned and echoed.
/// </summary>
public static class Host
{
    /// <summary>
    /// These are the only scenes that get registered with the engine and reported by ReportScenes.
    /// </summary>
    public static readonly string[] SceneNames = { Scenes.Menu, Scenes.Loading, Scenes.StaticElements, Scenes.GameElements };

    /// <summary>
    /// When false, the outermost capture keeps its text but does not pass it on to the real
    /// console. Inner captures always forward to the capture around them.
    /// </summary>
    public static bool Echo = true;
    /// <summary>
    /// Set only by OnQuit. Run and Frames check it before every step, so nothing runs after the
    /// application quits.
    /// </summary>
    public static bool Quit { get; private set; }

    /// <summary>
    /// Holds the scene names last reported as loaded, so ReportScenes prints only changes.
    /// </summary>
    static readonly HashSet<string> loaded = new HashSet<string>();

    /// <summary>
    /// Rebuilds everything from scratch and can be called again for a new run. What it prints,
    /// including any error, comes back as a string.
    /// </summary>
    public static string Start(string savePath) => Capture(() =>
    {
        Engine.Reset();
        Directory.CreateDirectory(savePath);
        Application.persistentDataPath = savePath;
        // Removing the handler before adding it keeps a repeated Start from subscribing OnQuit
        // twice. Removing a handler that was never added does nothing.
        Application.quitting -= OnQuit;
        Application.quitting += OnQuit;
        Quit = false;
        // Cleared so the first frame after a restart reports each loaded scene again.
        loaded.Clear();
        // Finds static methods of any visibility on every type in this assembly. OrderBy is
        // stable, so builders with equal Order keep the order reflection returned them in.
        var builders = typeof(Host).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Select(m => (m, a: m.GetCustomAttribute<SceneBuilderAttribute>())).Where(x => x.a != null)
            .OrderBy(x => x.a.Order).ToList();
        foreach (var name in SceneNames)
        {
            // Filtering the sorted list keeps each scene's builders in Order. The list is built
            // once here and captured, not looked up at load time.
            var mine = builders.Where(b => b.a.Scene == name).Select(b => b.m).ToList();
            // The null target works because builders are static and take no arguments. An
            // exception inside one arrives wrapped in TargetInvocationException, which Capture
            // unwraps.
            Engine.RegisterScene(name, () => mine.ForEach(m => m.Invoke(null, null)));
        }
        // One frame is stepped after the load so ReportScenes can print the menu as loaded before
        // Start returns.
        SceneManager.LoadScene(Scenes.Menu);
        Frames(1);
    });

    static void OnQuit() { Quit = true; Console.WriteLine("[host] application quit"); }

    // Reads actions until the input ends or the application quits.
    public static void Run(TextReader input)
    {
        // Quit is tested before each read, so no further line is consumed after the application
        // quits.
        string line;
        while (!Quit && (line = input.ReadLine()) != null) Do(line);
    }

    // Runs one action line; returns what it printed.
    public static string Do(string line) => Capture(() =>
    {
        // Leading spaces and a trailing CR or LF are ignored. A blank line or one starting with
        // "#" does nothing and steps no frame.
        line = line.TrimEnd('\r', '\n').TrimStart();
        if (line.Length == 0 || line.StartsWith("#")) return;
        int sp = line.IndexOf(' ');
        // The verb ends at the first space and rest is everything after that single space. For
        // example, "type Canvas/Name Field Bob" gives verb "type" and rest "Canvas/Name Field
        // Bob".
        string verb = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1);
        switch (verb)
        {
            // The argument is in seconds and FrameCount turns it into frames.
            case "wait": Frames(FrameCount(rest)); break;
            // The key is down for exactly one frame, then released with one more frame stepped so
            // the release is seen too.
            case "press": Input.SetKey(Key(rest), true); Frames(1); Input.SetKey(Key(rest), false); Frames(1); break;
            case "hold":
                // The format is "hold KEY SECONDS". A missing seconds value throws, and Capture
                // prints that as an error line.
                var kv = rest.Trim().Split(' ');
                // Math.Max keeps the key down for at least one frame even when the seconds round
                // to zero frames.
                Input.SetKey(Key(kv[0]), true); Frames(Math.Max(1, FrameCount(kv[1]))); Input.SetKey(Key(kv[0]), false); Frames(1);
                break;
            case "click": Click(Obj(rest.Trim())); Frames(1); break;
            // The field's text is assigned in one go. No per-character typing events are sent.
            case "type": { var (go, text) = PathAnd(rest); Control<TMP_InputField>(go).text = text; Frames(1); break; }
            case "set": { var (go, v) = PathAnd(rest); SetValue(go, v.Trim()); Frames(1); break; }
            case "look": Look(Obj(rest.Trim())); Frames(1); break;
            // Only hover moves the mouse to the object's centre. The enter event goes to whatever
            // is under that point and to all of its parents.
            case "hover": Send<IPointerEnterHandler>(Under(Obj(rest.Trim()), true), true, (h, e) => h.OnPointerEnter(e)); Frames(1); break;
            // Leave leaves the mouse where it is, and sends exit along the same parent chain.
            case "leave": Send<IPointerExitHandler>(Under(Obj(rest.Trim())), true, (h, e) => h.OnPointerExit(e)); Frames(1); break;
            case "drag": Drag(rest.Trim()); Frames(1); break;
            // The wheel amount is parsed with the invariant culture, so "-1.5" is read the same on
            // any locale.
            case "scroll": Input.TurnWheel(float.Parse(rest.Trim(), CultureInfo.InvariantCulture)); Frames(1); break;
            case "console":
                // A null result is taken to mean that no console took the line; one frame is
                // stepped either way.
                if (QFSW.QC.QuantumConsole.SubmitLine(rest) == null) Console.WriteLine("[host] no console is open");
                Frames(1);
                break;
            // Screen only reads the current state and steps no frame.
            case "screen": foreach (var s in Screen()) Console.WriteLine(s); break;
            // An unknown verb only prints an error, so Run goes on with the next line.
            default: Console.WriteLine($"error: unknown action '{verb}'"); break;
        }
    });

    // ---------- frames and scenes ----------

    public static void Frames(int n)
    {
        // The loop can stop early if a step quits the application. Scenes are reported after every
        // frame, so a load or unload is printed in the frame it happens.
        for (int i = 0; i < n && !Quit; i++) { Engine.Step(); ReportScenes(); }
    }

    /// <summary>
    /// Seconds divided by the frame time, then rounded half to even. If FrameTime were 0.25,
    /// "0.625" gives 2.5 and rounds to 2 frames.
    /// </summary>
    static int FrameCount(string s) => (int)Math.Round(float.Parse(s.Trim(), CultureInfo.InvariantCulture) / Engine.FrameTime);

    static void ReportScenes()
    {
        foreach (var name in SceneNames)
        {
            // Each scene's state is compared with the recorded one, and only a change is printed
            // and recorded.
            bool now = SceneManager.GetSceneByName(name).isLoaded;
            if (now == loaded.Contains(name)) continue;
            if (now) loaded.Add(name); else loaded.Remove(name);
            Console.WriteLine($"[host] scene {(now ? "loaded" : "unloaded")}: {name}");
        }
    }

    // ---------- objects and pointer events ----------

    static KeyCode Key(string s) => Enum.TryParse(s.Trim(), true, out KeyCode k) && Enum.IsDefined(typeof(KeyCode), k)
        ? k : throw new ArgumentException($"unknown key '{s.Trim()}'");

    /// <summary>
    /// Resolves an action's path. It throws, and so prints an error, when the object is missing or
    /// not active in the hierarchy.
    /// </summary>
    static GameObject Obj(string path)
    {
        var go = Kit.Find(path);
        if (go == null) throw new ArgumentException($"no object at '{path}'");
        if (!go.activeInHierarchy) throw new ArgumentException($"'{path}' is not shown");
        return go;
    }

    // "PATH REST": the longest prefix that names an object is the path; REST is what follows its space.
    static (GameObject, string) PathAnd(string s)
    {
        // Tries the whole string first, then each shorter prefix ending before a space, so paths
        // may contain spaces. With "Canvas/Name Field Bob", the object "Canvas/Name Field" yields
        // the value "Bob".
        for (int i = s.Length; i > 0; i--)
            if ((i == s.Length || s[i] == ' ') && Kit.Find(s.Substring(0, i)) != null)
                return (Obj(s.Substring(0, i)), i == s.Length ? "" : s.Substring(i + 1));
        throw new ArgumentException($"no object at the start of '{s}'");
    }

    static T Control<T>(GameObject go) where T : Component =>
        go.GetComponent<T>() ?? throw new ArgumentException($"'{Kit.PathOf(go.transform)}' has no {typeof(T).Name}");

    static PointerEventData Pointer() => new PointerEventData(EventSystem.current);

    /// <summary>
    /// Components that are not Behaviours always count. Behaviours count only when active and
    /// enabled.
    /// </summary>
    static bool Live(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

    // Where a pointer event at the object's centre goes, as the engine's graphic raycaster finds it: the top-most
    // active raycast-target graphic there on the canvases (the one drawn last), or null; an object off the
    // canvases takes it itself. Moving the mouse puts the pointer there.
    static GameObject Under(GameObject go, bool moveMouse = false)
    {
        // An object without a RectTransform, or not under a Canvas, receives the event itself.
        if (!(go.transform is RectTransform rt) || go.GetComponentInParent<Canvas>() == null) return go;
        // Layout runs first so the rects reflect the current frame before positions are read.
        Kit.Layout();
        // The rect's local centre converted to world space is the point that gets tested.
        Vector2 at = rt.TransformPoint((rt.rect.min + rt.rect.max) / 2f);
        if (moveMouse) Input.mousePosition = at;
        GameObject top = null;
        // A depth-first walk in hierarchy order. A later hit overwrites top, so the last graphic
        // drawn wins, and an inactive branch is skipped with all its children.
        void Walk(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (t.GetComponent<Graphic>() is Graphic g && g != null && g.enabled && g.raycastTarget && t is RectTransform r)
            {
                var (a, b) = Kit.ScreenRect(r);
                // The bounds are inclusive, so a point exactly on an edge counts as inside.
                if (at.x >= a.x && at.x <= b.x && at.y >= a.y && at.y <= b.y) top = t.gameObject;
            }
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
        }
        // Only root objects that have a Canvas themselves are searched.
        foreach (var root in Kit.Roots()) if (root.GetComponent<Canvas>() != null) Walk(root.transform);
        return top;
    }

    // Sends a pointer event to the handlers from the object up: on the first object that has one, or
    // (enter/exit) on the object and every parent, as the event system does.
    static int Send<T>(GameObject go, bool allParents, Action<T, PointerEventData> call, PointerEventData e = null) where T : class
    {
        // A fresh event is made unless the caller supplies one, as Drag does to carry its delta.
        e ??= Pointer();
        int sent = 0;
        // A null object means the loop never runs and 0 is returned.
        for (var t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            var hs = t.GetComponents<Component>().Where(c => c is T && Live(c)).ToList();
            foreach (var h in hs) { call(h as T, e); sent++; }
            // For click, down and drag, every live handler on the first object that has one is
            // called, and nothing above it.
            if (sent > 0 && !allParents) break;
        }
        return sent;
    }

    static void Click(GameObject go)
    {
        // The mouse is not moved for a click. Only the hit is computed.
        var hit = Under(go);
        // IsChildOf is true for the object itself, so a hit on the object or any of its
        // descendants is not counted as caught.
        bool caught = hit != null && !hit.transform.IsChildOf(go.transform);
        var sel = go.GetComponentInParent<Selectable>();
        if (caught) Console.WriteLine($"[host] {Kit.PathOf(hit.transform)} is over {Kit.PathOf(go.transform)} and catches the click");
        else if (sel != null && !sel.IsInteractable()) Console.WriteLine($"[host] {Kit.PathOf(go.transform)} is not interactable");
        // The click still goes to the covering object when it is caught. "Nothing to click" is
        // printed only when nothing covers the object and nothing handled the click.
        if (Send<IPointerClickHandler>(hit, false, (h, e) => h.OnPointerClick(e)) == 0 && !caught)
            Console.WriteLine($"[host] nothing to click at {Kit.PathOf(go.transform)}");
    }

    static void Drag(string s)
    {
        // The format is "PATH DX DY". The last two tokens are the delta and the rest is joined
        // back into a path that may hold spaces.
        var parts = s.Split(' ');
        float dx = float.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture), dy = float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
        var go = Under(Obj(string.Join(" ", parts.Take(parts.Length - 2))));
        // Pointer down goes first, then a single drag event carrying the whole delta.
        Send<IPointerDownHandler>(go, false, (h, e) => h.OnPointerDown(e));
        Send<IDragHandler>(go, false, (h, e) => h.OnDrag(e), new PointerEventData(EventSystem.current) { delta = new Vector2(dx, dy) });
    }

    static void SetValue(GameObject go, string v)
    {
        // Only "on", "true" or "1" turn a toggle on; any other value turns it off. The checks run
        // in order, so a toggle wins over a slider on the same object.
        if (go.GetComponent<Toggle>() is Toggle t && t != null) t.isOn = v == "on" || v == "true" || v == "1";
        else if (go.GetComponent<Slider>() is Slider s && s != null) s.value = float.Parse(v, CultureInfo.InvariantCulture);
        else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown d && d != null) d.value = int.Parse(v);
        else if (go.GetComponent<TMP_InputField>() is TMP_InputField f && f != null) f.text = v;
        else throw new ArgumentException($"'{Kit.PathOf(go.transform)}' has no toggle, slider or dropdown");
    }

    // Turns the view onto the object's collider centre as PlayerController casts its ray: the player
    // first walks up to it (keeping height) when it is beyond the ray's reach, then the camera and the
    // ray's start turn onto it. Without a player (menu) only the camera turns.
    static void Look(GameObject target)
    {
        var cam = Camera.main;
        if (cam == null) throw new InvalidOperationException("no main camera");
        // The first enabled collider on the object or its children is used; with none, the
        // transform's position is aimed at.
        var col = target.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled);
        var aim = col != null ? col.bounds.center : target.transform.position;
        var player = UnityEngine.Object.FindObjectOfType<Game.PlayerController>();
        // Both fields are read by name from the player, so renaming them in PlayerController
        // breaks this.
        var ray = player != null ? Kit.Get(player, "rayPosition") as Transform : null;
        if (ray != null)
        {
            float reach = (float)Kit.Get(player, "rayDistance");
            // flat is the horizontal offset from the ray's start and dy is the height difference.
            var flat = aim - ray.position; float dy = flat.y; flat.y = 0;
            // The player only walks when farther than 80% of reach. A target straight above or
            // below is never walked to.
            if ((aim - ray.position).magnitude > reach * 0.8f && flat != Vector3.zero)
            {
                float ext = col != null ? Math.Max(col.bounds.extents.x, col.bounds.extents.z) : 0f;
                // This is the horizontal distance at which the straight distance is 60% of reach,
                // but never closer than the collider's half-width plus 0.4. With a reach of 3 and
                // dy 0, h is 1.8, so a target 5 away moves the player 3.2 toward it.
                float h = Math.Max((float)Math.Sqrt(Math.Max(0f, reach * reach * 0.36f - dy * dy)), ext + 0.4f);
                // The player only moves toward the target and never backs away.
                if (flat.magnitude > h) player.transform.position += flat.normalized * (flat.magnitude - h);
            }
        }
        var dir = aim - cam.transform.position;
        // The camera turns even without a player. It is skipped when it already sits at the aim
        // point.
        if (dir != Vector3.zero) cam.transform.rotation = Quaternion.LookRotation(dir);
        // The ray's start is turned separately because it is its own transform and need not sit at
        // the camera's position.
        if (ray != null && aim != ray.position) ray.rotation = Quaternion.LookRotation(aim - ray.position);
    }

    // ---------- screen ----------

    // The texts shown now ("path: text"), and the controls' values in brackets, in hierarchy order.
    public static List<string> Screen()
    {
        var lines = new List<string>();
        // Inactive root objects and everything under them are left out.
        foreach (var root in Kit.Roots().Where(r => r.activeInHierarchy)) Show(root.transform, lines);
        return lines;
    }

    /// <summary>
    /// Each object gives at most one line, and a text wins over a control's state. A text under a
    /// non-interactable Selectable is marked " (off)", and a dropdown shows its index plus the
    /// option's label while the index is in range, such as "[1: Medium]".
    /// </summary>
    static void Show(Transform t, List<string> lines)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string text = null;
        if (t.GetComponent<TMP_Text>() is TMP_Text tx && tx != null && tx.enabled && !string.IsNullOrEmpty(tx.text))
        {
            var sel = t.GetComponentInParent<Selectable>();
            text = tx.text + (sel != null && !sel.IsInteractable() ? " (off)" : "");
        }
        else if (t.GetComponent<TMP_InputField>() is TMP_InputField f && f != null && f.textComponent == null) text = $"[{f.text}]";
        else if (t.GetComponent<Toggle>() is Toggle tg && tg != null) text = tg.isOn ? "[on]" : "[off]";
        else if (t.GetComponent<Slider>() is Slider s && s != null) text = "[" + s.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
        else if (t.GetComponent<TMP_Dropdown>() is TMP_Dropdown d && d != null)
            text = $"[{d.value}{(d.value < d.options.Count ? ": " + d.options[d.value].text : "")}]";
        if (text != null) lines.Add(Kit.PathOf(t) + ": " + text);
        // Children are listed even when their parent produced a line.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), lines);
    }

    // ---------- output ----------

    static string Capture(Action a)
    {
        // Output is redirected to a Tee for the action's duration. Because the restore happens in
        // finally, a nested or failing action never leaves the console redirected.
        var prev = Console.Out;
        var tee = new Tee(prev);
        Console.SetOut(tee);
        // Exceptions become "error:" lines and are not rethrown, so one bad action line does not
        // stop Run.
        try { a(); }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("error: " + e.Message);
        }
        finally { Console.SetOut(prev); }
        return tee.Text.ToString();
    }

    /// <summary>
    /// Collects everything written while forwarding it to the writer that was active before.
    /// </summary>
    class Tee : TextWriter
    {
        public readonly StringBuilder Text = new StringBuilder();
        readonly TextWriter next;
        public Tee(TextWriter next) { this.next = next; }
        public override Encoding Encoding => Encoding.UTF8;
        /// <summary>
        /// Writing to an inner Tee is always passed on, so an outer capture also collects nested
        /// output. Only the write to the real console depends on Echo.
        /// </summary>
        public override void Write(char c) { Text.Append(c); if (Echo || next is Tee) next.Write(c); }
        public override void Write(string s) { Text.Append(s); if (Echo || next is Tee) next.Write(s); }
        /// <summary>
        /// Going through Write puts both the text and the newline into Text.
        /// </summary>
        public override void WriteLine(string s) { Write(s); Write(Environment.NewLine); }
    }
}
