// Host-only: builds the `Loading` scene as its scene file would: the loading screen, LoaderHook
// (loads the two game scenes after 3 s) and SaveLoadHook (loads the save once they are in).
using Game;
using UnityEngine;

public static partial class Scenes
{
    [SceneBuilder(Loading)]
    static void BuildLoading()
    {
        MainCamera("Main Camera");
        var canvas = Kit.Canvas().transform;
        Kit.Img("Background", canvas, "Loading Background");
        Kit.Text("Loading", canvas, "Loading...");
        Kit.Obj("Loader").AddComponent<LoaderHook>();
        Kit.Obj("Save Load").AddComponent<SaveLoadHook>();
    }

    public static Camera MainCamera(string name, Transform parent = null)
    {
        var go = Kit.Obj(name, parent);
        go.tag = "MainCamera";
        go.AddComponent<AudioListener>();
        return go.AddComponent<Camera>();
    }
}
