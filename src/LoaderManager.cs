/*
 * Static scene helpers: LoadScenesAsync remembers the active scene, starts every requested
 * additive load with activation held back, releases the loads one at a time in list order, and
 * finally unloads the remembered scene, so it must be run as a coroutine. LoadLoadingScene
 * replaces all loaded scenes with the Loading scene, and MoveObjectToScene moves an object into a
 * loaded scene found by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{

    public class LoaderManager
    {
        public const string MAIN_MENU = "Menu";
        public const string LOADING = "Loading";
        public const string GAME_ELEMENTS =  "Game Elements";
        public const string STATIC_ELEMENTS = "Static Elements";

        public static IEnumerator LoadScenesAsync(List<string> namesOfScenesToLoad)
        {
            // Captured before any load starts; additive loads leave the active scene unchanged, so
            // this is the caller's scene, which is unloaded at the end.
            Scene originalScene = SceneManager.GetActiveScene();

            List<AsyncOperation> sceneLoads = new List<AsyncOperation>();

            // [References]
            // https://docs.unity3d.com/ScriptReference/SceneManagement.LoadSceneMode.Additive.html
            // https://answers.unity.com/questions/1382688/loadasync-multiple-scenes-while-showing-other-scen.html
            // https://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager.CreateScene.html
            // https://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager.MoveGameObjectToScene.html

            // [NOTE] Start loading all scenes
            for (int i = 0; i < namesOfScenesToLoad.Count; i++)
            {
                AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(namesOfScenesToLoad[i], LoadSceneMode.Additive);
                // With activation disallowed, Unity holds each load at progress 0.9 until it is
                // allowed, which the wait loop below relies on.
                sceneLoad.allowSceneActivation = false;
                sceneLoads.Add(sceneLoad);
            }

            // [NOTE] Finish loading all scenes
            for (int i = 0; i < sceneLoads.Count; i++)
            {
                // Wait until the scene is loaded up to 90%
                while (sceneLoads[i].progress < 0.9f) yield return null;
                // Only the current load is released, so activation follows list order: with Static
                // Elements then Game Elements, the first finishes before the second activates.
                sceneLoads[i].allowSceneActivation = true;
                while (!sceneLoads[i].isDone) yield return null; // Wait until all scenes are 100% done
            }

            // [NOTE] Unload Original Scene (It's a loading scene)
            AsyncOperation sceneUnloading = SceneManager.UnloadSceneAsync(originalScene);
            while (!sceneUnloading.isDone) yield return null;
        }

        public static void LoadLoadingScene()
        {
            SceneManager.LoadScene(LOADING);
        }

        public static void MoveObjectToScene(GameObject gameObject, string sceneName)
        {
            SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetSceneByName(sceneName));
        }
    }
}
