// Base of the tests that go through the host: each test gets a fresh engine and an empty save
// folder of its own; Start() loads Menu as the program does, Do() runs action lines.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class HostTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Directory.CreateDirectory(SaveDir);
        Host.Echo = false;
    }

    // Writes a save file before the start (e.g. a GameData.json so that a save exists).
    protected void SaveFile(string name, string json = "{}") => File.WriteAllText(Path.Combine(SaveDir, name), json);
    protected bool Saved(string name) => File.Exists(Path.Combine(SaveDir, name));
    protected string ReadSave(string name) => File.ReadAllText(Path.Combine(SaveDir, name));

    protected string Start() => Host.Start(SaveDir);

    // Starts a new game as the program does: the menu's New Game, the shop name, Start, and the
    // loading scene's 3 s until both game scenes are in. Returns what was printed.
    protected string StartGame(string shopName = "Shop") => Start() + Do("press Space", "click Canvas/Menu/New Game",
        "type Canvas/Shop Name/Name " + shopName, "click Canvas/Shop Name/Start", "wait 3.2");
    protected string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));
    protected string Screen() => Host.Do("screen");
    protected static GameObject Find(string path) => Kit.Find(path);

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
