// Host-only: builds the `Menu` scene as its scene file would: the start screen and menu
// (MenuController with the "MenuReady" clip whose event opens the menu), the shop-name page, the exit
// box, the settings pages (SettingsController, shared with the pause menu's layout), AudioController
// with data/AudioData.json, and the cursor (MouseController). Art is blank.
using Game;
using Game.Data;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Fed to the language dropdown in Settings, so each option's index is its place here: English
    /// is 0 and Spanish (US) is 29, of 30 entries.
    /// </summary>
    public static readonly string[] Languages =
    {
        "English", "Russian", "French", "Italian", "German", "Spanish", "Dutch", "Polish", "Ukrainian", "Swedish",
        "Japanese", "Arabic", "Bulgarian", "Portuguese", "Hungarian", "Vietnamese", "Greek", "Chinese (Traditional)",
        "Korean", "Dutch (Netherlands)", "Norwegian", "Portuguese (Brazil)", "Romanian", "Thai", "Turkish", "Finnish",
        "Czech", "Arabic (Algeria)", "Chinese (Simplified)", "Spanish (US)"
    };

    [SceneBuilder(Menu)]
    static void BuildMenu()
    {
        MainCamera("Main Camera");
        Kit.Obj("EventSystem").AddComponent<EventSystem>();
        // The field names are set by reflection through Kit.Set, so they must match
        // MouseController's members as written, or Kit throws MissingMemberException.
        Kit.Add<MouseController>(Kit.Obj("Mouse"),
            ("DefaultCursorTexture", Kit.Blank<Texture2D>("Cursor")), ("ClickableCursorTexture", Kit.Blank<Texture2D>("Cursor Hand")));
        // Builds its own root object "Audio", outside the canvas.
        Audio();

        // Every UI object below is parented under this canvas, so Kit.Layout places it in the
        // canvas's grid.
        var canvas = Kit.Canvas().transform;
        var background = Kit.Img("Background", canvas);
        // Left empty here; MenuController receives it as gameVersionText.
        var version = Kit.Text("Version", canvas);

        var start = Kit.UI("Start Screen", canvas);
        Kit.Text("Text", start.transform, "Press any key");

        var menu = Kit.UI("Menu", canvas);
        var newGame = MenuBtn("New Game", menu.transform);
        var load = MenuBtn("Load", menu.transform);
        var settings = MenuBtn("Settings", menu.transform);
        var exit = MenuBtn("Exit", menu.transform);
        var discord = MenuBtn("Discord", menu.transform);

        // The Shop Name, Load Game and Confirm pages start inactive, so at first only the start
        // screen and the menu are shown.
        var shopName = Kit.UI("Shop Name", canvas, false);
        Kit.Text("Title", shopName.transform, "Name your shop");
        var nameField = Kit.Field("Name", shopName.transform);
        // Kit.Field adds no text child, so the input field's textComponent is given one here.
        nameField.textComponent = Kit.Text("Text", nameField.transform);
        var startGame = MenuBtn("Start", shopName.transform);
        var back = MenuBtn("Back", shopName.transform);

        var loadGame = Kit.UI("Load Game", canvas, false);
        var loadBack = MenuBtn("Back", loadGame.transform);

        var confirm = Kit.UI("Confirm", canvas, false);
        Kit.Text("Text", confirm.transform, "Are you sure you want to exit?");
        var yes = MenuBtn("Yes", confirm.transform);
        var no = MenuBtn("No", confirm.transform);

        // Each pair is written by reflection, and Kit.Convert adapts the value to the field's
        // type. A GameObject becomes the named component on it, and a component becomes its
        // GameObject, so the same objects serve either kind of field.
        var mc = Kit.Add<MenuController>(canvas.gameObject,
            ("menuGO", canvas.gameObject), ("menuContentGO", menu), ("gameVersionText", version),
            ("newGameButton", newGame), ("loadButton", load), ("settingsButton", settings), ("exit", exit),
            ("discordButton", discord), ("loadGameContent", loadGame), ("backToMenuLoadButton", loadBack),
            ("confirmContentGO", confirm), ("cYesButton", yes), ("cNoButton", no),
            ("shopNameContentGO", shopName), ("shopNameInputField", nameField), ("startGameButton", startGame),
            ("backButton", back), ("startScreenContent", start), ("backgroundImage", background),
            ("backgroundSprites", Kit.Blanks<Sprite>("Menu Background 1", "Menu Background 2", "Menu Background 3")));
        // The clip fades the start screen out (its curve: ActiveCurve) and its last event opens the menu.
        Kit.Add<ActiveCurve>(canvas.gameObject, ("Target", start), ("Active", false));
        // The clip is 0.02 s long and both events fire at its end. The method names are sent to
        // the canvas object, which holds both ActiveCurve and MenuController.
        Kit.Clip(canvas.gameObject, "MenuReady", 0.02f, (0.02f, nameof(ActiveCurve.ApplyActiveCurve)), (0.02f, nameof(mc.OpenMenu)));

        // The returned controller is not kept here; the pages go under the canvas as
        // Canvas/Settings.
        Settings(canvas);
    }

    // A menu button as MenuButtonHook expects it: child 0 the highlight, child 1 the label.
    public static Button MenuBtn(string label, Transform parent)
    {
        // With a label, Kit.Btn adds the child "Text" at index 0.
        var b = Kit.Btn(label, parent, label);
        // Moving the inactive, sprite-less highlight to index 0 pushes the label to index 1, the
        // order MenuButtonHook expects.
        Kit.Img("Highlight", b.transform, null, false).transform.SetSiblingIndex(0);
        b.gameObject.AddComponent<MenuButtonHook>();
        return b;
    }

    static void Audio()
    {
        var audio = Kit.Obj("Audio");
        // Each source is a child of "Audio" routed to a blank mixer group found by name. Blank
        // returns one object per type and name, so every source using "SFX" shares a single group.
        AudioSource Source(string name, string group, float volume)
        {
            var s = Kit.Obj(name, audio).AddComponent<AudioSource>();
            s.outputAudioMixerGroup = Kit.Blank<AudioMixerGroup>(group);
            s.volume = volume;
            return s;
        }
        // Kit.Data reads data/AudioData.json once and caches it per file. Music and Outside start
        // at volume 0, while the player effects play at full volume.
        Kit.Add<AudioController>(audio,
            ("AudioData", Kit.Data<AudioData>("AudioData")),
            ("PlayerSFX", Source("Player SFX", "SFX", 1f)),
            ("MusicAudioSource", Source("Music", "Music", 0f)),
            ("OutsideAudioSource", Source("Outside", "Outside", 0f)),
            ("MusicSettngs", new AudioSourceSettings { VolumeIN = 0.25f, VolumeOUT = 0.05f }),
            ("OutsideSettings", new AudioSourceSettings { VolumeIN = 0.3f, VolumeOUT = 0.05f }),
            ("MusicClips", Kit.Blanks<AudioClip>("Music 1", "Music 2", "Music 3")));
    }

    // The settings pages under the canvas (Canvas/Settings/...), driven by a SettingsController.
    public static SettingsController Settings(Transform canvas)
    {
        // The whole settings content starts hidden; of its pages only Main is active inside it.
        var content = Kit.UI("Settings", canvas, false);
        var main = Kit.UI("Main", content.transform);
        var game = Kit.UI("Game", content.transform, false);
        var volume = Kit.UI("Volume", content.transform, false);
        var graphics = Kit.UI("Graphics", content.transform, false);
        // Adds a child "Label" text and returns the control itself, so it can be passed inline as
        // a field value.
        T Labeled<T>(T control, string label) where T : Component { Kit.Text("Label", control.transform, label); return control; }

        // This controller object is a separate root that is also named "Settings".
        // Kit.Find("Settings") therefore reaches it, and the pages are reached as Canvas/Settings.
        var ctl = Kit.Obj("Settings");
        // This resolves to the same blank "SFX" group object that the sources in Audio use.
        ctl.AddComponent<AudioSource>().outputAudioMixerGroup = Kit.Blank<AudioMixerGroup>("SFX");
        return Kit.Add<SettingsController>(ctl,
            ("gameButton", MenuBtn("Game", main.transform)),
            ("volumeButton", MenuBtn("Volume", main.transform)),
            ("graphicsButton", MenuBtn("Graphics", main.transform)),
            ("languageDropdown", Labeled(Kit.Dropdown("Language", game.transform, Languages), "Language")),
            ("mouseSensitivitySlider", Labeled(Kit.Slider("Sensitivity", game.transform, 0.1f, 10f, 7f), "Mouse sensitivity")),
            ("masterVolumeSlider", Labeled(Kit.Slider("Master", volume.transform, 0.0001f, 1f, 1f), "Master volume")),
            ("sfxVolumeSlider", Labeled(Kit.Slider("SFX", volume.transform, 0.0001f, 1f, 0.25f), "Effects volume")),
            ("musicVolumeSlider", Labeled(Kit.Slider("Music", volume.transform, 0.0001f, 1f, 0.25f), "Music volume")),
            ("fullscreenToggle", Labeled(Kit.Toggle("Fullscreen", graphics.transform, true), "Fullscreen")),
            ("vsyncToggle", Labeled(Kit.Toggle("VSync", graphics.transform, true), "VSync")),
            ("resolutionDropdown", Labeled(Kit.Dropdown("Resolution", graphics.transform,
                "1280x720", "1536x864", "1440x900", "1366x768", "1600x900", "1920x1080", "2560x1440"), "Resolution")),
            ("qualityDropdown", Labeled(Kit.Dropdown("Quality", graphics.transform, QualitySettings.names), "Quality")),
            ("backButton", MenuBtn("Back", content.transform)),
            ("settingsContentGO", content), ("settingsGO", main),
            ("gameSettingsGO", game), ("volumeSettingsGO", volume), ("graphicsSettingsGO", graphics),
            ("audioMixer", Kit.Blank<AudioMixer>("Main Mixer")));
    }
}

// Host-only: plays the part of an animation clip's curve on a GameObject's active state; the clip's
// event "ApplyActiveCurve" sets Target active or not.
public class ActiveCurve : MonoBehaviour
{
    public GameObject Target;
    public bool Active;
    /// <summary>
    /// Called by name from the MenuReady clip's event; in the Menu scene Active is false, so this
    /// hides the start screen.
    /// </summary>
    public void ApplyActiveCurve() => Target.SetActive(Active);
}
