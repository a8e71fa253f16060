/*
 * Toggles the in-game pause menu and handles its buttons. Update switches between PauseGame and
 * UnPauseGame on the pause key, except while the computer is on or the game has ended. The two
 * methods mirror each other over the player controller, inventory, cursor, time scale, the pauseGO
 * panel and IsGamePaused. The buttons resume, save, load, open settings, return to the menu scene
 * or ask before quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
    public class PauseController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it points at the last PauseController to wake.
        /// </summary>
        public static PauseController Instance;

        [SerializeField] private GameObject pauseGO;
        [SerializeField] private GameObject pauseContentGO;
        [Space]
        [SerializeField] private Button backButton;
        [SerializeField] private Button saveButton;
        [SerializeField] private Button loadButton;
        [SerializeField] private Button settingsButton;
        [SerializeField] private Button menuButton;
        [SerializeField] private Button exit;

        [Header("Confirm exit")]
        [SerializeField] private GameObject confirmContentGO;
        [SerializeField] private Button cYesButton;
        [SerializeField] private Button cNoButton;
        
        public bool IsGamePaused;
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Makes sure the button panel starts visible; OpenSettings hides it, and
            // SettingsController shows it again when settings close.
            pauseContentGO.SetActive(true);
            
            backButton.onClick.AddListener(Back);
            saveButton.onClick.AddListener(SaveGame);
            loadButton.onClick.AddListener(LoadGame);
            settingsButton.onClick.AddListener(OpenSettings);
            menuButton.onClick.AddListener(ExitToMenu);
            exit.onClick.AddListener(Exit);
            
            // Both confirm buttons share one handler, and the flag chooses between quitting and
            // closing the prompt.
            cYesButton.onClick.AddListener(() => { ConfirmExit(true); });
            cNoButton.onClick.AddListener(() => { ConfirmExit(false); });
        }

        private void Update()
        {
            // The same key both pauses and resumes; IsGamePaused decides which.
            if (Input.GetKeyDown(GameManager.Instance.InputData.GamePause) && !ComputerManager.Instance.IsComputerOn && !GameManager.Instance.IsGameEnded)
            {
                if (!IsGamePaused) PauseGame();
                else UnPauseGame();
            }
        }

        #region Menu Functions
        private void PauseGame()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.PauseON");
            GameManager.Instance.FP.ControllerPause();
            // Disabling the component stops its per-frame Unity callbacks while the game is
            // paused.
            InventoryController.Instance.enabled = false;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            // A zero time scale freezes time-scaled updates and physics; UnPauseGame restores it
            // to 1.
            Time.timeScale = 0;

            pauseGO.SetActive(true);
            IsGamePaused = true;
        }

        /// <summary>
        /// Reverses PauseGame step by step. It is called by the pause key, Back and SaveGame.
        /// </summary>
        private void UnPauseGame()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.PauseOFF");
            GameManager.Instance.FP.controllerPauseState = false;
            InventoryController.Instance.enabled = true;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            Time.timeScale = 1;

            pauseGO.SetActive(false);
            IsGamePaused = false;
        }
        #endregion

        #region Button Inputs
        private void Back()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            UnPauseGame();
        }

        private void SaveGame()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            // Unpausing first restores time scale 1 and hides the panel before the save runs.
            UnPauseGame();
            GameManager.Instance.SaveGame();
        }

        private void LoadGame()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            Time.timeScale = 1; // paused time would keep the loading scene's wait from ending
            LoaderManager.LoadLoadingScene();
        }
        
        private void OpenSettings()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            // Passes the button panel so SettingsController can hide it now and show it again,
            // followed by OpenPauseMenu, when settings close.
            SettingsController.Instance.OpenSettingsContent(SettingsMenuType.InPauseMenu, pauseContentGO);
        }

        private void ExitToMenu()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            SceneManager.LoadScene("Menu");
        }

        private void Exit()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            // Only shows the confirmation panel; quitting waits for its Yes button.
            confirmContentGO.SetActive(true);
        }
        
        private void ConfirmExit(bool yesOrNo)
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            // Application.Quit has no effect in the editor, so only a built player closes.
            if (yesOrNo) Application.Quit();
            else confirmContentGO.SetActive(false);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Only activates pauseGO and leaves time scale, cursor and IsGamePaused as they are.
        /// SettingsController calls it on closing when settings were opened from the pause menu.
        /// </summary>
        public void OpenPauseMenu()
        {
            pauseGO.SetActive(true);
        }
        #endregion
    }
}
