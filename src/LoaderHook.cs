/*
 * Waits three seconds after Start, then has LoaderManager additively load the Static Elements and
 * Game Elements scenes, in that order, and unload the scene that was active when loading began.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class LoaderHook : MonoBehaviour
    {
        private void Start()
        {
            StartCoroutine(Wait());
        }

        IEnumerator Wait()
        {
            yield return new WaitForSeconds(3f);

            List<string> scenes = new List<string>();
            scenes.Add(LoaderManager.STATIC_ELEMENTS);
            scenes.Add(LoaderManager.GAME_ELEMENTS);

            StartCoroutine(LoaderManager.LoadScenesAsync(scenes));
        }
    }
}
