// Host-only: the scene names and the two game scenes. The game scenes are built by builders in
// their own files, one per area, so several files add to a scene without touching this one:
//   public static partial class Scenes { [SceneBuilder(GameElements, 20)] static void Shop() { ... } }
// A scene's builders run in Order (then file order is not relied upon); shared objects can be kept
// in static fields of this partial class or found with Kit.Find("Root/Child").
public static partial class Scenes
{
    public const string Menu = "Menu";
    public const string Loading = "Loading";
    public const string StaticElements = "Static Elements";
    public const string GameElements = "Game Elements";
}
