/*
 * Plays the ending: StartCutscene hides the player and its UI, shows the cutscene objects and
 * plays the animation, then after seven seconds unlocks the cursor, marks the game ended and shows
 * the ending UI. The ok button in that UI deletes both save files and loads the "Menu" scene.
 * Instance holds the last awakened component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game
{
    public class GameEndHook : MonoBehaviour
    {
        #region EXPOSED_FIELDS

        public static GameEndHook Instance;
        
        [HideInInspector] public bool IsCutsceneStarted;

        #endregion
        
        #region SERIALIZED_FIELDS

        [SerializeField] private new Animation animation;
        [SerializeField] private GameObject cutsceneElementsGO;
        [SerializeField] private GameObject cutsceneUIElements;
        [SerializeField] private new AudioSource audioSource;
        [SerializeField] private Button okButton;

        [Space]
        [SerializeField] private GameObject playerGO;
        [SerializeField] private GameObject playerUI;
        [SerializeField] private GameObject playerComputerUIGO;

        #endregion

        private void Awake() => Instance = this;

        private void Start()
        {
            // Save data is deleted before the scene load, so returning to the menu starts with no
            // saved game.
            okButton.onClick.AddListener(() =>
            {
                AudioController.Instance.PlayAudioOneShot(audioSource, "SFX.ButtonClick3");
                SaveManager.DeleteSaveGame();
                SaveManager.DeleteDeletableFile();
                SceneManager.LoadScene("Menu");
            });
        }
        
        public void StartCutscene()
        {
            IsCutsceneStarted = true;
            
            cutsceneElementsGO.SetActive(true);
            
            playerGO.SetActive(false);
            playerUI.SetActive(false);
            playerComputerUIGO.SetActive(false);
            
            animation.Play();
            // The seven second delay is a fixed wait, independent of the animation's length.
            LeanTween.delayedCall(7f, () =>
            {
                // Unlocking and showing the cursor lets the player click the ok button.
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                
                GameManager.Instance.IsGameEnded = true;
                cutsceneUIElements.SetActive(true);
            });
        }
    }
}
