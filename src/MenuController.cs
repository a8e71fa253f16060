/*
 * Runs the main menu. Awake resets the time scale and cursor, shows the start screen and picks a
 * random background. Start fades the music in, enables Load only when GameData.json exists, and
 * wires every button. Starting a new game opens a shop-name panel whose Start button stays
 * disabled until a non-blank name is entered. Confirming deletes the old save files, stores the
 * shop name with the debug flag set to false in ShopNameData.json, and loads the loading scene.
 * Loading an existing game skips the deletion and goes straight to the loading scene.
 */
using I2.Loc;
using Sirenix.Utilities;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game
{
    public class MenuController : MonoBehaviour
    {
        public static MenuController Instance;

        [SerializeField] private GameObject             menuGO;
        [SerializeField] private GameObject             menuContentGO;
        [SerializeField] private TextMeshProUGUI        gameVersionText;
        [Space]
        [SerializeField] private Button                 newGameButton;
        [SerializeField] private Button                 loadButton;
        [SerializeField] private Button                 settingsButton;
        [SerializeField] private Button                 exit;
        [Space]
        [SerializeField] private Button                 discordButton;
        [SerializeField] private GameObject             loadGameContent;
        [SerializeField] private Button                 backToMenuLoadButton;
        [SerializeField] private GameObject             confirmContentGO;
        [SerializeField] private Button                 cYesButton;
        [SerializeField] private Button                 cNoButton;
        [SerializeField] private GameObject             shopNameContentGO;
        [SerializeField] private TMP_InputField         shopNameInputField;
        [SerializeField] private Button                 startGameButton;
        [SerializeField] private Button                 backButton;
        [SerializeField] private GameObject             startScreenContent;
        [SerializeField] private Image                  backgroundImage;
        [SerializeField] private Sprite[]               backgroundSprites;
        

        private void Awake()
        {
            Instance = this;
            
            if (SteamManager.Initialized)
            {
                Debug.Log(DebugColorizer.LogHeader("SYSTEM", true, DebugColorizer.SYSTEM_COLOR) + " Steam Initialized!");
            }
            else
            {
                Debug.Log(DebugColorizer.LogHeader("SYSTEM", true, DebugColorizer.SYSTEM_COLOR) + " Steam not initialized!");
            }
            
            // Time.timeScale is global and survives scene loads, so setting it to 1 undoes any
            // pause carried over from the game.
            Time.timeScale = 1;
            
            // Frees and shows the cursor, which gameplay may have locked.
            Cursor.visible = true; 
            Cursor.lockState = CursorLockMode.None;
            
            menuContentGO.SetActive(false);
            shopNameContentGO.SetActive(false);
            
            startScreenContent.SetActive(true);
            // Random.Range with integers excludes the maximum, so the index falls within the
            // array. The array needs at least one sprite.
            backgroundImage.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
        }
        
        private void Start()
        {
            // Fades the music source in over 3 seconds up to its configured volume.
            StartCoroutine(FadeAudioSource.StartFade(AudioController.Instance.MusicAudioSource, 3f,
                                                    AudioController.Instance.MusicSettngs.VolumeIN));
            
            gameVersionText.text = Application.version;
            
            // Runs before the listeners are added, so the Load button state is set from the first
            // frame.
            CheckSavedGame();
            
            newGameButton.onClick.AddListener(StartNewGame);
            loadButton.onClick.AddListener(LoadGame);
            settingsButton.onClick.AddListener(OpenSettings);
            exit.onClick.AddListener(Exit);

            backButton.onClick.AddListener(BackToMenu);
            startGameButton.onClick.AddListener(LoadNewGame);

            // Re-checks the name on every edit to enable or disable the Start button.
            shopNameInputField.onValueChanged.AddListener(InputFieldValueUpdater);
            
            discordButton.onClick.AddListener(OpenDiscord);
            
            // Yes and No both go through ConfirmExit, so both play the click sound.
            cYesButton.onClick.AddListener(() => { ConfirmExit(true); });
            cNoButton.onClick.AddListener(() => { ConfirmExit(false); });
        }

        /// <summary>
        /// Opens the community invite page in the system browser.
        /// </summary>
        private void OpenDiscord()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            Application.OpenURL("https://discord.example/invite");
        }

        private void Update()
        {
            // While the start screen is active, any key plays the "MenuReady" animation, which
            // moves on to the menu.
            if (startScreenContent.activeInHierarchy)
            {
                if (Input.anyKey)
                {
                    gameObject.GetComponent<Animation>().Play("MenuReady");
                }
            }
        }

        /// <summary>
        /// Deletes the save data, the deletable file and Boxes.json before writing the new shop
        /// name. The order matters, so the new game does not inherit old state. The name is saved
        /// together with Debug = false, which GameManager reads to keep the console hidden.
        /// </summary>
        private void LoadNewGame()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");
            
            SaveManager.DeleteSaveGame();
            SaveManager.DeleteDeletableFile();
            
            ES3.DeleteFile("Boxes.json");
            ES3.Save("ShopName", shopNameInputField.text, "ShopNameData.json");
            ES3.Save("Debug", false, "ShopNameData.json");

            LoaderManager.LoadLoadingScene();
        }
        /// <summary>
        /// Keeps the existing save files. Load is enabled only when GameData.json exists.
        /// </summary>
        private void LoadGame()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            LoaderManager.LoadLoadingScene();
        }
        private void OpenSettings()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            // Passes the menu content object to the settings screen.
            SettingsController.Instance.OpenSettingsContent(SettingsMenuType.InMainMenu, menuContentGO);
        }
        /// <summary>
        /// Asks for confirmation instead of quitting right away.
        /// </summary>
        private void Exit()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            confirmContentGO.SetActive(true);
        }
        
        
        private void ConfirmExit(bool yesOrNo)
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            if (yesOrNo)
            {
                Application.Quit();
            }
            else
            {
                confirmContentGO.SetActive(false);
            }
        }
        

        private void BackToMenu()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            // Closes whichever sub-panel is open: the shop-name panel, the load panel, or both.
            if (shopNameContentGO.activeInHierarchy) { shopNameContentGO.SetActive(false); }
            if (loadGameContent.activeInHierarchy) { loadGameContent.SetActive(false); }
            
        }
        /// <summary>
        /// A null, empty or whitespace-only name disables both the Start button and its hover
        /// highlight.
        /// </summary>
        private void InputFieldValueUpdater(string shopName)
        {
            if (shopName.IsNullOrWhitespace())
            {
                startGameButton.interactable  = false;
                startGameButton.GetComponent<MenuButtonHook>().enabled = false;
            }
            else
            {
                startGameButton.interactable  = true;
                startGameButton.GetComponent<MenuButtonHook>().enabled = true;
            }
        }

        private void StartNewGame()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

            shopNameContentGO.SetActive(true);
            
            // Fills the field with the translated prompt text.
            shopNameInputField.text = LocalizationManager.GetTranslation("Enter Shop Name");
            
            // Disables Start after the prompt is set, so it stays off even if assigning the text
            // triggers the value-changed listener.
            startGameButton.interactable  = false;
            startGameButton.GetComponent<MenuButtonHook>().enabled = false;
        }
        /// <summary>
        /// The Load button and its hover highlight depend only on whether GameData.json exists.
        /// </summary>
        private void CheckSavedGame()
        {
            if (ES3.FileExists("GameData.json"))
            {
                loadButton.interactable  = true;
                loadButton.GetComponent<MenuButtonHook>().enabled = true;
            }
            else
            {
                loadButton.interactable  = false;
                loadButton.GetComponent<MenuButtonHook>().enabled = false;
            }
        }

        public void OpenMenu()
        {
            menuContentGO.SetActive(true);
        }

        public void ClickSound()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick3");

        }
    }
}
