// The main menu, new game, exit and loading, and the rules they rest on, through the host's Menu
// and Loading scenes.
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the host's Menu scene through text commands given to Do, then checks the Screen
/// text, the log that Do returns and the files on disk.
/// </summary>
public class MenuTests : HostTest
{
    [Fact]
    public void StartScreenThenAnyKeyOpensTheMenu()
    {
        Start();
        var before = Screen();
        Assert.Contains("Canvas/Start Screen/Text: Press any key", before);
        Assert.Contains("Canvas/Version: " + Application.version, before);
        Assert.DoesNotContain("Canvas/Menu/New Game", before);
        Assert.StartsWith("Menu Background", Find("Canvas/Background").GetComponent<Image>().sprite.name);
        // The test starts the game fifteen times and collects the background sprite names, which
        // must include at least two different names.
        Assert.True(Enumerable.Range(0, 15).Select(_ => { Start(); return Find("Canvas/Background").GetComponent<Image>().sprite.name; }).Distinct().Count() > 1);   // not the same at each start

        Do("press Space");
        var after = Screen();
        Assert.DoesNotContain("Press any key", after);
        Assert.Contains("Canvas/Menu/New Game/Text: New Game", after);
        // With no save file present, the Load entry shows the "(off)" label and its MenuButtonHook
        // is disabled.
        Assert.Contains("Canvas/Menu/Load/Text: Load (off)", after);
        Assert.False(Find("Canvas/Menu/Load").GetComponent<MenuButtonHook>().enabled);
    }

    [Fact]
    public void LoadIsUsableWithASave()
    {
        // GameData.json on its own is enough to make Load both interactable and hooked.
        SaveFile("GameData.json");
        Start();
        Assert.True(Find("Canvas/Menu/Load").GetComponent<Button>().interactable);
        Assert.True(Find("Canvas/Menu/Load").GetComponent<MenuButtonHook>().enabled);
    }

    [Fact]
    public void BlankShopNameKeepsStartOff()
    {
        Start();
        Do("press Space", "click Canvas/Menu/New Game");
        Assert.Contains("Canvas/Shop Name/Name/Text: Enter Shop Name", Screen());
        Assert.Contains("Canvas/Shop Name/Start/Text: Start (off)", Screen());
        // A name made only of spaces still counts as blank, so Start keeps its "(off)" label.
        Do("type Canvas/Shop Name/Name    ");
        Assert.Contains("Canvas/Shop Name/Start/Text: Start (off)", Screen());
        var click = Do("click Canvas/Shop Name/Start");
        // Clicking a disabled button is reported in the log as "not interactable", and the Loading
        // scene must not load.
        Assert.Contains("not interactable", click);
        Assert.DoesNotContain("scene loaded: Loading", click);
    }

    [Fact]
    public void NewGameStoresTheNameAndLoadsLoading()
    {
        // All five save files are written first, so the test can check that starting a new game
        // deletes each of them.
        foreach (var f in new[] { "GameData.json", "Objects.json", "Bills.json", "Boxes.json", "Deletable.json" }) SaveFile(f);
        Start();
        Do("press Space", "click Canvas/Menu/New Game", "type Canvas/Shop Name/Name Corner Store");
        Assert.Contains("Canvas/Shop Name/Start/Text: Start", Screen());
        Assert.DoesNotContain("Start (off)", Screen());
        var log = Do("click Canvas/Shop Name/Start");

        Assert.Contains("[host] scene unloaded: Menu", log);
        Assert.Contains("[host] scene loaded: Loading", log);
        // Passing f as the message makes a failure name the file that is still there.
        foreach (var f in new[] { "GameData.json", "Objects.json", "Bills.json", "Boxes.json", "Deletable.json" }) Assert.False(Saved(f), f);
        // The typed name ends up in ShopNameData.json.
        Assert.Contains("Corner Store", ReadSave("ShopNameData.json"));
    }

    [Fact]
    public void ExitAsksAndDiscordOpensItsLink()
    {
        Start();
        Do("press Space", "click Canvas/Menu/Exit");
        Assert.Contains("Canvas/Confirm/Text: Are you sure", Screen());
        // Answering No closes the confirm box without quitting.
        Do("click Canvas/Confirm/No");
        Assert.DoesNotContain("Canvas/Confirm", Screen());
        Assert.False(Host.Quit);

        Do("click Canvas/Menu/Discord");
        Assert.Contains("discord", Application.LastOpenedURL);

        Assert.Contains("[host] application quit", Do("click Canvas/Menu/Exit", "click Canvas/Confirm/Yes"));
        Assert.True(Host.Quit);
    }

    [Fact]
    public void LoadingLoadsTheGameScenesAfterThreeSeconds()
    {
        Start();
        NewGame("Corner Store");
        // A 2.8 s wait is just under the three-second delay, so no scene may load yet. The next 2
        // s wait brings the total to 4.8 s, which is past the delay.
        Assert.DoesNotContain("scene loaded", Do("wait 2.8"));
        var log = Do("wait 2");
        int stat = log.IndexOf("scene loaded: Static Elements"), game = log.IndexOf("scene loaded: Game Elements");
        int gone = log.IndexOf("scene unloaded: Loading");
        // Both game scenes must be logged as loaded before Loading is logged as unloaded. The log
        // is shown if this check fails.
        Assert.True(stat >= 0 && game >= 0 && gone > stat && gone > game, log);
        Assert.Empty(Engine.Errors);
    }
}
