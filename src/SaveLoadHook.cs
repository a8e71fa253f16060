/*
 * Survives scene loads and checks each frame until Loading is no longer the active scene, then
 * loads GameData.json if present and destroys itself, so loading happens once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class SaveLoadHook : MonoBehaviour
    {
        private void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            if (SceneManager.GetActiveScene().name == LoaderManager.LOADING) return;

            if (ES3.FileExists("GameData.json"))
                SaveManager.LoadGame();

            Destroy(gameObject);
        }
    }
}
