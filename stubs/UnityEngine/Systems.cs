// Stands in for the engine's services: Time, Input and KeyCode, Debug, Application, Screen, QualitySettings, Cursor,
// Gizmos (no-ops), Resources, JsonUtility and the script attributes. They keep what is set so a run can be read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        static double t, unscaled; // summed in double so that 50 frames make exactly one second
        internal static bool inFixed;
        public static float time => (float)t;
        /// <summary>
        /// This advances by the host's fixed frame time on each Advance and ignores timeScale,
        /// unlike Unity, which reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaled;
        public static int frameCount { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameCount > 0 ? Engine.FrameTime * timeScale : 0f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static void Advance() { frameCount++; unscaled += Engine.FrameTime; t += (double)Engine.FrameTime * timeScale; }
        internal static void ResetState() { t = unscaled = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixed = false; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote, Hash, Dollar, Percent, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon, Less, Equals, Greater, Question, At,
        LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe, RightCurlyBracket, Tilde, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
        Help = 315, Print, SysReq, Break, Menu,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
        JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            ["Fire1"] = new[] { KeyCode.Mouse0, KeyCode.LeftControl }, ["Fire2"] = new[] { KeyCode.Mouse1, KeyCode.LeftAlt },
            ["Fire3"] = new[] { KeyCode.Mouse2, KeyCode.LeftShift }, ["Jump"] = new[] { KeyCode.Space },
            ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space }, ["Cancel"] = new[] { KeyCode.Escape },
        };

        static float wheel;

        public static void SetKey(KeyCode key, bool isHeld) // host-only
        {
            if (isHeld && held.Add(key)) down.Add(key);
            else if (!isHeld && held.Remove(key)) up.Add(key);
        }
        public static void TurnWheel(float delta) => wheel = delta; // host-only: the wheel's turn in this frame
        internal static void EndFrame() { down.Clear(); up.Clear(); wheel = 0; }
        internal static void ResetState() { held.Clear(); down.Clear(); up.Clear(); wheel = 0; mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        static KeyCode[] Button(string name) => buttons.TryGetValue(name, out var k) ? k : throw new ArgumentException($"Input Button {name} is not setup.");
        public static bool GetButtonDown(string name) => Button(name).Any(GetKeyDown);
        // The mouse does not move (the host turns the view directly); the wheel turns when the host turns it.
        public static float GetAxis(string name)
        {
            float Keys(KeyCode p, KeyCode p2, KeyCode n, KeyCode n2) => (GetKey(p) || GetKey(p2) ? 1f : 0f) - (GetKey(n) || GetKey(n2) ? 1f : 0f);
            switch (name)
            {
                case "Horizontal": return Keys(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Keys(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                case "Mouse ScrollWheel": return wheel;
                case "Mouse X": case "Mouse Y": return 0f;
                default: throw new ArgumentException($"Input Axis {name} is not setup.");
            }
        }
        public static Vector3 mousePosition { get; set; } // setter host-only: the pointer's place on the screen
        public static bool anyKey => held.Count > 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        /// <summary>
        /// Warnings and errors go to standard output exactly like Log and carry no log type,
        /// whereas Unity tags each message with its type.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }

    public static class Application
    {
        static readonly string DefaultData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static string persistentDataPath { get; set; } = DefaultData;     // setter host-only
        public static string version { get; set; } = "1.0";                      // setter host-only
        public static event Action quitting;
        public static string LastOpenedURL { get; private set; } // host-only: the last URL passed to OpenURL
        /// <summary>
        /// This only raises quitting, whereas Unity also ends the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        /// <summary>
        /// The address is only recorded for the host, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => LastOpenedURL = url;
        internal static void ResetState() { persistentDataPath = DefaultData; LastOpenedURL = null; }
    }

    public static class Screen
    {
        internal static void ResetState() { width = 1920; height = 1080; fullScreen = true; }
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class QualitySettings
    {
        static int level = 5;
        /// <summary>
        /// This is a fixed list of six levels, whereas Unity lists the levels set up in the
        /// project; the level starts at 5, the last.
        /// </summary>
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
        internal static void ResetState() { level = 5; vSyncCount = 1; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static Texture2D CurrentTexture { get; private set; } // host-only: the texture last set by SetCursor
        /// <summary>
        /// The hotspot and mode are ignored and nothing on screen changes, whereas Unity shows the
        /// texture as the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => CurrentTexture = texture;
        internal static void ResetState() { lockState = CursorLockMode.None; visible = true; CurrentTexture = null; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Runtime.Find(typeof(T), true).Cast<T>().ToArray();
    }

    // JsonUtility hands on to System.Text.Json: public fields and [SerializeField] private fields, no properties.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Opts = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } },
        };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Opts) { WriteIndented = true };
        /// <summary>
        /// Unity serializes a nested custom class only if it is marked [Serializable], and it skips
        /// dictionaries; here any field type goes to System.Text.Json.
        /// </summary>
        internal static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(Object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
        }
        static void Fields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            ti.Properties.Clear();
            if (!ti.Type.IsValueType && ti.CreateObject == null) ti.CreateObject = () => Activator.CreateInstance(ti.Type, true);
            foreach (var f in Serialized(ti.Type))
            {
                var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue; p.Set = f.SetValue;
                ti.Properties.Add(p);
            }
        }
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Opts);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, Opts);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DefaultExecutionOrder : Attribute { public int order { get; } public DefaultExecutionOrder(int order) { this.order = order; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type a, Type b = null) { m_Type0 = a; m_Type1 = b; }
    }
}
