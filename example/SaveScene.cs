// Host-only: the save/pause/end parts of the `Game Elements` scene (builder orders 40..49), as its
// scene file would hold them: the pause menu (PauseController, its buttons, the exit confirmation
// and the settings pages shared with the menu's layout) and the game-end cutscene (GameEndHook with
// its "GameEnd" clip, the end screen with OK, and the scene's trigger at the end of the street that
// starts the cutscene when the player walks in). The console object is the core's (Scenes.QConsole).
using Game;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;

public static partial class Scenes
{
    public static PauseController Pause;   // "Pause Controller"; UI "Canvas/Pause/Content/..."
    public static GameEndHook GameEnd;     // "Game End"; trigger "Street End"; UI "End Canvas/End"

    [SceneBuilder(GameElements, 40)]
    static void BuildPause()
    {
        var pause = Kit.UI("Pause", GameCanvas, false);
        var content = Kit.UI("Content", pause.transform);
        Kit.Text("Title", content.transform, "Pause");
        var labels = new[] { "Back", "Save", "Load", "Settings", "Menu", "Exit" };
        var buttons = new UnityEngine.UI.Button[labels.Length];
        for (int i = 0; i < labels.Length; i++) buttons[i] = MenuBtn(labels[i], content.transform);
        var confirm = Kit.UI("Confirm", pause.transform, false);
        Kit.Text("Text", confirm.transform, "Are you sure you want to exit?");
        var yes = MenuBtn("Yes", confirm.transform);
        var no = MenuBtn("No", confirm.transform);
        Settings(pause.transform).MenuType = SettingsMenuType.InPauseMenu;

        var ctl = Kit.Obj("Pause Controller");
        ctl.AddComponent<AudioSource>().outputAudioMixerGroup = Kit.Blank<AudioMixerGroup>("SFX");
        Pause = Kit.Add<PauseController>(ctl,
            ("pauseGO", pause), ("pauseContentGO", content),
            ("backButton", buttons[0]), ("saveButton", buttons[1]), ("loadButton", buttons[2]), ("settingsButton", buttons[3]),
            ("menuButton", buttons[4]), ("exit", buttons[5]),
            ("confirmContentGO", confirm), ("cYesButton", yes), ("cNoButton", no));
    }

    // The project's Script Execution Order: the inventory starts (and picks its slot) before the welcome
    // popup opens, so a save's inventory can be loaded into it; the pause menu reads Escape before the
    // computer closes on it, so Escape at the computer closes only the computer; the player's ray looks
    // after a crosshair hold completes, so it turns from a repaired cashbox's broken model to the cashbox
    // before the model's repair hook is gone. Static Elements loads before Game Elements.
    [SceneBuilder(StaticElements, 40)]
    static void ExecutionOrder()
    {
        Engine.SetExecutionOrder(typeof(InventoryController), -1);
        Engine.SetExecutionOrder(typeof(PauseController), -1);
        Engine.SetExecutionOrder(typeof(PlayerController), 1);
    }

    // What SaveManager saves as objects (SaveMe): the items' prefabs as placed or thrown and their boxes.
    [SceneBuilder(GameElements, 42)]
    static void MarkSaved()
    {
        foreach (var item in Game.ItemsData.Items)
            foreach (var p in new[] { item.Prefab, item.BoxPrefab })
                if (p != null && p.GetComponent<SaveMe>() == null) p.AddComponent<SaveMe>();
    }

    [SceneBuilder(GameElements, 41)]
    static void BuildGameEnd()
    {
        // The cutscene's world objects (its camera) and the clip the hook plays.
        var elements = Kit.Obj("Game End Cutscene", (Transform)null, false);
        Kit.Obj("Cutscene Camera", elements).AddComponent<Camera>();
        Kit.Clip(elements, "GameEnd", 7f);
        elements.GetComponent<Animation>().playAutomatically = false;

        var canvas = Kit.Canvas("End Canvas").transform;
        var ui = Kit.UI("End", canvas, false);
        Kit.Text("Title", ui.transform, "The End");
        Kit.Text("Text", ui.transform, "Thank you for playing!");
        var ok = MenuBtn("OK", ui.transform);

        var hook = Kit.Obj("Game End");
        var audio = hook.AddComponent<AudioSource>();
        audio.outputAudioMixerGroup = Kit.Blank<AudioMixerGroup>("SFX");
        GameEnd = Kit.Add<GameEndHook>(hook,
            ("animation", elements.GetComponent<Animation>()), ("cutsceneElementsGO", elements),
            ("cutsceneUIElements", ui), ("audioSource", audio), ("okButton", ok),
            ("playerGO", Player.gameObject), ("playerUI", GameCanvas.gameObject),
            ("playerComputerUIGO", ComputerUI.gameObject));

        // The scene's trigger at the end of the street: the player walking in starts the cutscene.
        var zone = Kit.Obj("Street End");
        zone.transform.position = new Vector3(0f, 1f, -40f);
        Kit.Box(zone, Vector3.zero, new Vector3(10f, 3f, 2f), true);
        zone.AddComponent<PlayerTrigger>().OnPlayerEnter.AddListener(GameEnd.StartCutscene);
    }
}

// Host-only: a scene trigger as the engine's event components wire it: when a collider tagged
// "Player" enters, OnPlayerEnter runs (here GameEndHook.StartCutscene).
public class PlayerTrigger : MonoBehaviour
{
    public UnityEvent OnPlayerEnter = new UnityEvent();
    void OnTriggerEnter(Collider other) { if (other.CompareTag("Player")) OnPlayerEnter.Invoke(); }
}
