// Game start and HUD, the day clock and the settings, and the rules they rest on,
// through the host's game scenes and menu.
using Game;
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts from the fixture's empty save folder, so each one begins with the menu's New
/// Game and the start values asserted first: 500 money, day 1, 8:00 and full bars.
/// </summary>
public class GameCoreTests : HostTest
{
    /// <summary>
    /// Reads the colour of the slider's fill image by walking its "Fill Area" then "Fill" children;
    /// if either child is missing, the second Find runs on null and the lookup throws.
    /// </summary>
    static Color32 FillColor(Slider s) => s.transform.Find("Fill Area").Find("Fill").GetComponent<Image>().color;

    [Fact]
    public void NewGameShowsShopNameMoneyDayTimeBarsAndWelcome()
    {
        StartGame("Corner Store");
        var screen = Screen();
        Assert.Contains("Shop/Sign/Name: Corner Store", screen);
        Assert.Contains("Canvas/HUD/Money: 500 $", screen);
        Assert.Contains("Canvas/HUD/Day: 1", screen);
        Assert.Contains("Canvas/HUD/Time: 8:00", screen);
        Assert.Contains("Canvas/HUD/Hunger: [100]", screen);
        Assert.Contains("Canvas/HUD/Water: [100]", screen);
        Assert.Contains("Canvas/Shop Closed/Text: The shop is closed", screen);
        Assert.Contains("Canvas/Info Popup/Scroll/Header: Welcome to your shop!", screen);
        Assert.Contains("Canvas/Tasks/Task: Repair the electric box", screen);
        // The welcome popup is still open here, and the player's controller stays paused while it
        // is; Play closes it with I.
        Assert.True(Scenes.Player.controllerPauseState);
        Assert.False(Gm.IsFirstStart);

        // A money value written straight into the manager reaches the HUD within a tenth of a
        // second, formatted with a thousands separator: 1234 shows as "1,234 $".
        Gm.Money = 1234;
        Do("wait 0.1");
        Assert.Contains("Canvas/HUD/Money: 1,234 $", Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FirstStartResetsTheTasks()
    {
        StartGame();
        var tasks = Scenes.Tasks.TasksData.TasksList;
        foreach (var t in tasks) t.IsTaskCompleted = true;
        // Going back to the menu scene directly and starting a new game must clear the same task
        // objects: Assert.Same shows the list survives the scene change, so the completed flags
        // set above are reset in place.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Menu);
        Do("wait 0.1"); NewGame("Shop"); Do("wait 3.2");
        Assert.Same(tasks, Scenes.Tasks.TasksData.TasksList);
        Assert.Contains("Canvas/Tasks/Task: Repair the electric box", Screen());
        Assert.All(tasks, t => Assert.False(t.IsTaskCompleted));
    }

    [Fact]
    public void MinutesDrainTheBarsAndMidnightStartsANewDay()
    {
        Play();
        // Ten seconds move the clock 12 game minutes, from 8:00 to 8:12, and both bars lose 0.36:
        // 0.03 per game minute, the walking rate used in the sprint test.
        Do("wait 10");
        var screen = Screen();
        Assert.Contains("Canvas/HUD/Time: 8:12", screen);
        Assert.Contains("Canvas/HUD/Hunger: [99.64]", screen);
        Assert.Contains("Canvas/HUD/Water: [99.64]", screen);

        Gm.ShopIncomeDay = 70;
        // One game minute before midnight, so the one-second wait crosses into day 2 and runs the
        // day events: the save to GameData.json, the bills countdown set to 2 and the day's income
        // reset from 70 to 0.
        Scenes.Sky.Cycle.Hour = 23.99f;
        var log = Do("wait 1");
        screen = Screen();
        Assert.Contains("Canvas/HUD/Day: 2", screen);
        Assert.Contains("Canvas/HUD/Time: 0:0", screen);
        Assert.Contains(Note + "Game saved.", screen);
        Assert.Contains("Game Saved", log);
        Assert.Equal(2, ES3.Load<int>("Day", "GameData.json"));
        Assert.Equal(2, Gm.DaysBeforeBills);
        Assert.Equal(0, Gm.ShopIncomeDay);
        // After 14 more seconds the "Game saved." notification is gone.
        Do("wait 14");
        Assert.DoesNotContain("Game saved.", Screen());
    }

    [Fact]
    public void SunsetLightsTheStreetAndSlowsThePassersSunriseUndoesIt()
    {
        StartGame();
        var lamp = Find("Street/Lamp 1/Light");
        float interval = Scenes.Crowd.TimeToSpawnHumans;
        Assert.False(lamp.activeSelf);
        // Just before 18:00 and, below, just before 6:00, so each one-second wait crosses the
        // hour. At night the lamp light and its second material's emission are on and the spawn
        // interval doubles; in the morning the light is off and the interval is back to its start
        // value.
        Scenes.Sky.Cycle.Hour = 17.99f;
        Do("wait 1");
        Assert.True(lamp.activeSelf);
        Assert.True(Find("Street/Lamp 1").GetComponent<Renderer>().materials[1].IsKeywordEnabled("_EMISSION"));
        Assert.Equal(interval * 2, Scenes.Crowd.TimeToSpawnHumans);
        Scenes.Sky.Cycle.Hour = 5.99f;
        Do("wait 1");
        Assert.False(lamp.activeSelf);
        Assert.Equal(interval, Scenes.Crowd.TimeToSpawnHumans);
    }

    // At 10 or less a bar turns red and sprint/jump stop; at 5 or less walking slows to half; above, all comes back.
    [Theory]
    [InlineData(10.02f, 100f, true, false, false)]
    [InlineData(100f, 10.02f, true, false, false)]
    [InlineData(5.02f, 100f, true, false, true)]
    [InlineData(100f, 5.02f, true, false, true)]
    [InlineData(11.04f, 100f, false, true, false)]
    public void LowBarsTurnRedAndSlowThePlayer(float hunger, float water, bool red, bool canSprint, bool slowed)
    {
        Play();
        float walk = Scenes.Player.walkSpeed;
        // The one-second wait drains about 0.036 (1.2 game minutes at 0.03). So 10.02 and 5.02 end
        // just under the 10 and 5 thresholds, while 11.04 stays above 10.
        Gm.HungerValue = hunger;
        Gm.WaterValue = water;
        Do("wait 1");
        // Only the lower bar's colour is checked; in every data row the two bars differ, so the
        // lower one is clear.
        var low = hunger < water ? Scenes.HUD.HungerSlider : Scenes.HUD.WaterSlider;
        Assert.Equal(red ? ConstValues.REDColor : ConstValues.WHITEColor, FillColor(low));
        Assert.Equal(canSprint, Scenes.Player.canSprint);
        Assert.Equal(canSprint, Scenes.Player.canJump);
        Assert.Equal(slowed ? walk / 2 : walk, Scenes.Player.walkSpeed);

        // Both bars set back to 50 must restore the colour, sprint and walking speed within one
        // second.
        Gm.HungerValue = Gm.WaterValue = 50f;
        Do("wait 1");
        Assert.Equal(ConstValues.WHITEColor, FillColor(low));
        Assert.True(Scenes.Player.canSprint);
        Assert.Equal(walk, Scenes.Player.walkSpeed);
    }

    // Sprinting drains twice as fast, but not once the bars are low enough to stop the sprint.
    [Theory]
    [InlineData(100f, 0.06f)]
    [InlineData(9f, 0.03f)]
    public void SprintingDoublesTheDrainWhileSprintIsAllowed(float start, float perMinute)
    {
        Play();
        Gm.HungerValue = Gm.WaterValue = start;
        Do("wait 1");
        float before = Gm.HungerValue;
        int minute = (int)Scenes.Sky.Cycle.Minute;
        Do("hold LeftShift 4");
        // The +60 and % 60 keep the count right across the hour: from minute 58 to minute 2 gives
        // (2 - 58 + 60) % 60 = 4. This assumes less than an hour of game time passes during the
        // hold.
        int minutes = ((int)Scenes.Sky.Cycle.Minute - minute + 60) % 60;
        // At 100, a sprinting minute costs 0.06, twice the 0.03 walking rate. At 9, sprint is not
        // allowed, so the drain stays at 0.03. The last argument compares to 3 decimal places.
        Assert.Equal(before - minutes * perMinute, Gm.HungerValue, 3);
        Assert.Equal(Gm.HungerValue, Gm.WaterValue, 3);
    }

    [Fact]
    public void SettingsPagesChangeSaveAndComeBackAfterARestart()
    {
        Start();
        // Space passes the start screen so the menu's buttons can be clicked.
        Do("press Space", "click Canvas/Menu/Settings");
        Assert.Contains("Canvas/Settings/Main/Graphics/Text: Graphics", Screen());
        Do("click Canvas/Settings/Main/Game", "set Canvas/Settings/Game/Language 1", "set Canvas/Settings/Game/Sensitivity 3.5",
            "click Canvas/Settings/Back", "click Canvas/Settings/Main/Volume", "set Canvas/Settings/Volume/Master 0.1",
            "set Canvas/Settings/Volume/SFX 0.5", "set Canvas/Settings/Volume/Music 0.01", "click Canvas/Settings/Back",
            "click Canvas/Settings/Main/Graphics", "set Canvas/Settings/Graphics/Fullscreen off", "set Canvas/Settings/Graphics/VSync off",
            "set Canvas/Settings/Graphics/Resolution 0", "set Canvas/Settings/Graphics/Quality 3");
        Assert.Contains("Canvas/Settings/Graphics/Quality: [3: High]", Screen());
        // The expected mixer values are 20 × log10 of the slider values: 0.1 gives -20 dB and 0.01
        // gives -40 dB.
        Assert.Equal(-20f, Mixer("MasterVolume"), 3);
        Assert.Equal(-40f, Mixer("MusicVolume"), 3);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        // Resolution 0 with fullscreen off is expected to give a 1280 × 720 window, and language 1
        // to select Russian.
        Assert.Equal((1280, 720, false), (UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.fullScreen));
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        Do("click Canvas/Settings/Back", "click Canvas/Settings/Back");
        Assert.Contains("Canvas/Menu/Settings/Text", Screen());

        // Leaving the settings writes every setting's key into Settings.json in the save folder.
        var json = ReadSave("Settings.json");
        foreach (var key in new[] { "Language", "MouseSensitivity", "MasterVolume", "SFXVolume", "MusicVolume", "IsFullscreen", "IsVSyncOn", "ScreenResolution", "QualityLevel" })
            Assert.Contains(key, json);

        // Starting again on the same save folder must apply the saved values to the sliders,
        // toggle, mixer, quality level and screen before any game begins.
        Start();
        Assert.Equal(1, ES3.Load<int>("Language", "Settings.json"));
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        Assert.Equal(3.5f, Find("Canvas/Settings/Game/Sensitivity").GetComponent<Slider>().value);
        Assert.Equal(0.5f, Find("Canvas/Settings/Volume/SFX").GetComponent<Slider>().value);
        Assert.Equal(-20f, Mixer("MasterVolume"), 3);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(Find("Canvas/Settings/Graphics/VSync").GetComponent<Toggle>().isOn);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal((1280, 720, false), (UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.fullScreen));
        NewGame("Shop");
        Do("wait 3.2");
        Assert.Equal(3.5f, Scenes.Player.mouseSensitivity);   // the pause menu's settings set it at game start
    }

    static float Mixer(string name)
    {
        // GetFloat returns false for a name the mixer does not expose; this assert turns that into
        // a failure instead of a zero reading.
        Assert.True(Kit.Blank<AudioMixer>("Main Mixer").GetFloat(name, out var v));
        return v;
    }
}
