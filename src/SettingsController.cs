/*
 * Runs the settings screen shared by the main and pause menus. It keeps language, sensitivity,
 * three mixer volumes, fullscreen, vsync, resolution and quality in step across widgets, engine
 * and Settings.json. Awake wires each widget to a setter, and Start wires the page buttons, then
 * LoadSettings feeds each stored value, or a default, through those setters. Each setter applies
 * its value, writes it back to the widget, stores it in _valuesToSave and saves that key.
 * OpenSettingsContent remembers the caller's panel for closing, and MenuPages lets Back step one
 * level out.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
    public class SettingsController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; PauseController reaches the settings screen through it.
        /// </summary>
        public static SettingsController Instance;

        /// <summary>
        /// Records which menu opened settings. CloseSettingsContent uses it to choose the menu to
        /// reopen, and SetSensitivity uses it to decide whether to update the player controller.
        /// </summary>
        public SettingsMenuType MenuType;
        /// <summary>
        /// The page currently shown; Back reads it to choose between closing settings and returning
        /// to the main settings page.
        /// </summary>
        public SettingsMenuPages MenuPages;

        [SerializeField] private Button backButton;
        [Space]
        [SerializeField] private Button gameButton;
        [SerializeField] private Button volumeButton;
        [SerializeField] private Button graphicsButton;

        [Space]
        [SerializeField] private GameObject settingsContentGO;
        [SerializeField] private GameObject settingsGO;
        [SerializeField] private GameObject gameSettingsGO;
        [SerializeField] private GameObject volumeSettingsGO;
        [SerializeField] private GameObject graphicsSettingsGO;
        
        [SerializeField] private AudioMixer audioMixer;
        
        [Space]
        [SerializeField] private TMP_Dropdown languageDropdown;
        [SerializeField] private Slider mouseSensitivitySlider;
        [SerializeField] private Slider masterVolumeSlider;
        [SerializeField] private Slider sfxVolumeSlider;
        [SerializeField] private Slider musicVolumeSlider;
        [SerializeField] private Toggle fullscreenToggle;
        [SerializeField] private Toggle vsyncToggle;
        [SerializeField] private TMP_Dropdown resolutionDropdown;
        [SerializeField] private TMP_Dropdown qualityDropdown;
        
        /// <summary>
        /// A mutable struct held in a field, so setters assign into it in place. SaveSetting reads
        /// from it, so each setter fills its field before saving.
        /// </summary>
        private ValuesToSave _valuesToSave;
        /// <summary>
        /// Panel of the menu that opened settings. OpenSettingsContent stores it and
        /// CloseSettingsContent shows it again, so CloseSettingsContent needs it set first.
        /// </summary>
        private GameObject _menuContentGO;

        private void Awake()
        {
            // Each widget's change event calls its setter, and each setter assigns the value back
            // to the widget. Slider, Toggle and TMP_Dropdown raise onValueChanged only when the
            // value actually changes, so the chain stops there. During LoadSettings, if a widget
            // held a different value, that first assignment does fire and the setter runs a second
            // time with the same value.
            Instance = this;
            
            //Language
            languageDropdown.onValueChanged.AddListener(SetLanguage);
            
            //Game
            mouseSensitivitySlider.onValueChanged.AddListener(SetSensitivity);
            
            //Volume
            masterVolumeSlider.onValueChanged.AddListener(SetMasterVolume);
            sfxVolumeSlider.onValueChanged.AddListener(SetSFXVolume);
            musicVolumeSlider.onValueChanged.AddListener(SetMusicVolume);
            
            //Graphics
            fullscreenToggle.onValueChanged.AddListener(SetFullscreen);
            vsyncToggle.onValueChanged.AddListener(SetVSync);
            resolutionDropdown.onValueChanged.AddListener(SetResolution);
            qualityDropdown.onValueChanged.AddListener(SetQuality);
        }

        private void Start()
        {
            //Settings
            backButton.onClick.AddListener(Back);
            gameButton.onClick.AddListener(() => { SwitchWindow(SettingsMenuPages.Game); });
            volumeButton.onClick.AddListener(() => { SwitchWindow(SettingsMenuPages.Volume); });
            graphicsButton.onClick.AddListener(() => { SwitchWindow(SettingsMenuPages.Graphics); });
            // Runs after every Awake, so the listeners added there already exist when the setters
            // it calls change widget values.
            LoadSettings();
        }

        #region Base functions
        /// <summary>
        /// Opens the main settings page and hides the caller's panel. Callers pass the panel to
        /// restore later and their menu type.
        /// </summary>
        public void OpenSettingsContent(SettingsMenuType menuType, GameObject content)
        {
            _menuContentGO = content;
            content.SetActive(false);
            settingsContentGO.SetActive(true);
            settingsGO.SetActive(true);

            // Resetting to Main makes the first Back close settings rather than act on a stale
            // subpage.
            MenuPages = SettingsMenuPages.Main;
            MenuType = menuType;
        }
        
        private void CloseSettingsContent()
        {
            // _menuContentGO is only set by OpenSettingsContent, so that method must run before
            // this one.
            _menuContentGO.SetActive(true);
            settingsContentGO.SetActive(false);
            settingsGO.SetActive(false);

            // The recorded menu type decides what reopens: MenuController for the main menu, or
            // PauseController's pauseGO for the pause menu.
            if (MenuType == SettingsMenuType.InMainMenu) MenuController.Instance.OpenMenu();
            else if (MenuType == SettingsMenuType.InPauseMenu) PauseController.Instance.OpenPauseMenu();
        }
        
        private void SwitchWindow(SettingsMenuPages page)
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            // Shows one subpage and hides the main settings page. Main or any other value changes
            // nothing beyond the click sound.
            switch (page)
            {
                case SettingsMenuPages.Game:
                    gameSettingsGO.SetActive(true);
                    // Hiding the main page leaves only the chosen subpage visible.
                    settingsGO.SetActive(false);
                    MenuPages = SettingsMenuPages.Game;
                    break;
                case SettingsMenuPages.Volume:
                    volumeSettingsGO.SetActive(true);
                    settingsGO.SetActive(false);
                    MenuPages = SettingsMenuPages.Volume;
                    break;
                case SettingsMenuPages.Graphics:
                    graphicsSettingsGO.SetActive(true);
                    settingsGO.SetActive(false);
                    MenuPages = SettingsMenuPages.Graphics;
                    break;
            }
        }
        #endregion

        #region Button Inputs
        private void Back()
        {
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.ButtonClick3");
            // Steps one level back: from Main it closes settings, and from a subpage it hides that
            // page and returns to Main.
            switch (MenuPages)
            {
                case SettingsMenuPages.Main:
                    CloseSettingsContent();
                    break;
                case SettingsMenuPages.Game:
                    gameSettingsGO.SetActive(false);
                    settingsGO.SetActive(true);
                    MenuPages = SettingsMenuPages.Main;
                    break;
                case SettingsMenuPages.Volume:
                    volumeSettingsGO.SetActive(false);
                    settingsGO.SetActive(true);
                    MenuPages = SettingsMenuPages.Main;
                    break;
                case SettingsMenuPages.Graphics:
                    graphicsSettingsGO.SetActive(false);
                    settingsGO.SetActive(true);
                    MenuPages = SettingsMenuPages.Main;
                    break;
            }
        }
        #endregion

        #region Settings
        #region Language
        private void SetLanguage(int languageIndex)
        {
            // The index must follow the dropdown's option order; index 0 sets "en". An index
            // outside 0–29 changes no language but is still shown and saved.
            switch (languageIndex)
            {
                case 0:
                    LocalizationManager.CurrentLanguageCode = "en";
                    break;
                case 1:
                    LocalizationManager.CurrentLanguageCode = "ru";
                    break;
                case 2:
                    LocalizationManager.CurrentLanguageCode = "fr";
                    break;
                case 3:
                    LocalizationManager.CurrentLanguageCode = "it";
                    break;
                case 4:
                    LocalizationManager.CurrentLanguageCode = "de";
                    break;
                case 5:
                    LocalizationManager.CurrentLanguageCode = "es";
                    break;
                case 6:
                    LocalizationManager.CurrentLanguageCode = "nl";
                    break;
                case 7:
                    LocalizationManager.CurrentLanguageCode = "pl";
                    break;
                case 8:
                    LocalizationManager.CurrentLanguageCode = "uk";
                    break;
                case 9:
                    LocalizationManager.CurrentLanguageCode = "sv";
                    break;
                case 10:
                    LocalizationManager.CurrentLanguageCode = "ja";
                    break;
                case 11:
                    LocalizationManager.CurrentLanguageCode = "ar";
                    break;
                case 12:
                    LocalizationManager.CurrentLanguageCode = "bg";
                    break;
                case 13:
                    LocalizationManager.CurrentLanguageCode = "pt";
                    break;
                case 14:
                    LocalizationManager.CurrentLanguageCode = "hu";
                    break;
                case 15:
                    LocalizationManager.CurrentLanguageCode = "vi";
                    break;
                case 16:
                    LocalizationManager.CurrentLanguageCode = "el";
                    break;
                case 17:
                    LocalizationManager.CurrentLanguageCode = "zh-TW";
                    break;
                case 18:
                    LocalizationManager.CurrentLanguageCode = "ko";
                    break;
                case 19:
                    LocalizationManager.CurrentLanguageCode = "nl-NL";
                    break;
                case 20:
                    LocalizationManager.CurrentLanguageCode = "nb";
                    break;
                case 21:
                    LocalizationManager.CurrentLanguageCode = "pt-BR";
                    break;
                case 22:
                    LocalizationManager.CurrentLanguageCode = "ro";
                    break;
                case 23:
                    LocalizationManager.CurrentLanguageCode = "th";
                    break;
                case 24:
                    LocalizationManager.CurrentLanguageCode = "tr";
                    break;
                case 25:
                    LocalizationManager.CurrentLanguageCode = "fi";
                    break;
                case 26:
                    LocalizationManager.CurrentLanguageCode = "cs";
                    break;
                case 27:
                    LocalizationManager.CurrentLanguageCode = "ar-DZ";
                    break;
                case 28:
                    LocalizationManager.CurrentLanguageCode = "zh-CN";
                    break;
                case 29:
                    LocalizationManager.CurrentLanguageCode = "es-US";
                    break;
            }
            
            // Assigning the dropdown keeps it showing the applied index when this runs from
            // LoadSettings.
            languageDropdown.value = languageIndex;
            _valuesToSave.LanguageValue = languageIndex;
            SaveSetting("Language");
        }
        #endregion

        #region Gameplay
        private void SetSensitivity(float value)
        {
            mouseSensitivitySlider.value = value;
            _valuesToSave.MouseSensitivity = value;
            // Only the pause menu updates the live player controller; from the main menu the value
            // is just stored.
            if (MenuType == SettingsMenuType.InPauseMenu) GameManager.Instance.FP.mouseSensitivity = value;
            SaveSetting("MouseSensitivity");
        }
        #endregion

        #region Volume
        private void SetMasterVolume(float volume)
        {
            // Converts the linear slider value to decibels for the mixer: 1 gives 0 dB, and the
            // 0.25 default gives about −12 dB.
            audioMixer.SetFloat("MasterVolume" ,Mathf.Log10(volume) * 20);
            masterVolumeSlider.value = volume;
            _valuesToSave.MasterVolumeValue = volume;
            SaveSetting("MasterVolume");
        }

        private void SetSFXVolume(float volume)
        {
            // The same decibel conversion, applied to the mixer's SFXVolume parameter.
            audioMixer.SetFloat("SFXVolume" ,Mathf.Log10(volume) * 20);
            sfxVolumeSlider.value = volume;
            _valuesToSave.SFXVolumeValue = volume;
            SaveSetting("SFXVolume");
        }

        private void SetMusicVolume(float volume)
        {
            // The same conversion for MusicVolume; its 0.25 default also lands near −12 dB.
            audioMixer.SetFloat("MusicVolume" ,Mathf.Log10(volume) * 20);
            musicVolumeSlider.value = volume;
            _valuesToSave.MusicVolumeValue = volume;
            SaveSetting("MusicVolume");
        }
        #endregion

        #region Graphics
        private void SetFullscreen(bool isFullscreen)
        {
            fullscreenToggle.isOn = isFullscreen;
            // Switches fullscreen mode at the current resolution; SetResolution reads
            // Screen.fullScreen so it keeps this mode.
            Screen.fullScreen = isFullscreen;
            _valuesToSave.IsFullscreen = isFullscreen;
            SaveSetting("IsFullscreen");
        }

        private void SetVSync(bool setVSync)
        {
            vsyncToggle.isOn = setVSync;
            // A value of 1 syncs each frame to every vertical blank, and 0 turns syncing off.
            QualitySettings.vSyncCount = setVSync ? 1 : 0;
            _valuesToSave.IsVSyncOn = setVSync;
            SaveSetting("IsVSyncOn");
        }

        private void SetResolution(int resolutionIndex)
        {
            // The index maps to a fixed width and height in the dropdown's order; for example, 5
            // is 1920×1080, the default. An index outside 0–6 leaves the screen unchanged but is
            // still shown and saved.
            switch (resolutionIndex)
            {
                case 0:
                    Screen.SetResolution(1280, 720, Screen.fullScreen);
                    break;
                case 1:
                    Screen.SetResolution(1536, 864, Screen.fullScreen);
                    break;
                case 2:
                    Screen.SetResolution(1440, 900, Screen.fullScreen);
                    break;
                case 3:
                    Screen.SetResolution(1366, 768, Screen.fullScreen);   
                    break;
                case 4:
                    Screen.SetResolution(1600, 900, Screen.fullScreen);
                    break;
                case 5:
                    Screen.SetResolution(1920, 1080, Screen.fullScreen);
                    break;
                case 6:
                    Screen.SetResolution(2560, 1440, Screen.fullScreen);
                    break;
            }
            resolutionDropdown.value = resolutionIndex;
            _valuesToSave.ScreenResolution = resolutionIndex;
            // Saving the index, not the size, lets LoadSettings replay the same switch.
            SaveSetting("ScreenResolution");
        }
        
        private void SetQuality(int qualityIndex)
        {
            // The index selects from the project's quality levels in their configured order;
            // LoadSettings defaults to 2.
            QualitySettings.SetQualityLevel(qualityIndex);
            
            _valuesToSave.QualityLevel = qualityIndex;
            qualityDropdown.value = qualityIndex;
            SaveSetting("QualityLevel");
        }
        #endregion
        #endregion

        #region Load and Save
        /// <summary>
        /// One field per saved setting, each written under its own key in Settings.json.
        /// </summary>
        [System.Serializable]
        private struct ValuesToSave
        {
            public int LanguageValue;
            public float MouseSensitivity;
            public float MasterVolumeValue;
            public float SFXVolumeValue;
            public float MusicVolumeValue;
            public bool IsFullscreen;
            public bool IsVSyncOn;
            public int ScreenResolution;
            public int QualityLevel;
        }

        /// <summary>
        /// Writes only the named setting from _valuesToSave to Settings.json through ES3. A name
        /// with no matching case saves nothing, so each setter passes the exact key that
        /// LoadSettings also reads.
        /// </summary>
        private void SaveSetting(string saveName)
        {
            switch (saveName)
            {
                case "Language":
                    ES3.Save("Language", _valuesToSave.LanguageValue, "Settings.json");
                    break;
                case "MouseSensitivity":
                    ES3.Save("MouseSensitivity", _valuesToSave.MouseSensitivity, "Settings.json");
                    break;
                case "MasterVolume":
                    ES3.Save("MasterVolume", _valuesToSave.MasterVolumeValue, "Settings.json");
                    break;
                case "SFXVolume":
                    ES3.Save("SFXVolume", _valuesToSave.SFXVolumeValue, "Settings.json");
                    break;
                case "MusicVolume":
                    ES3.Save("MusicVolume", _valuesToSave.MusicVolumeValue, "Settings.json");
                    break;
                case "IsFullscreen":
                    ES3.Save("IsFullscreen", _valuesToSave.IsFullscreen, "Settings.json");
                    break;
                case "IsVSyncOn":
                    ES3.Save("IsVSyncOn", _valuesToSave.IsVSyncOn, "Settings.json");
                    break;
                case "ScreenResolution":
                    ES3.Save("ScreenResolution", _valuesToSave.ScreenResolution, "Settings.json");
                    break;
                case "QualityLevel":
                    ES3.Save("QualityLevel", _valuesToSave.QualityLevel, "Settings.json");
                    break;
            }
        }

        /// <summary>
        /// For each setting, an existing key is read and a missing one gets a default: language 0,
        /// sensitivity 7, master volume 1, SFX and music 0.25, fullscreen and vsync on, resolution
        /// 5, quality 2. Every value goes through its setter, so applying, updating widgets and
        /// saving all happen here, and missing keys are written with their defaults.
        /// </summary>
        private void LoadSettings()
        {
            // Key presence is checked with ES3.KeyExists on the file path, while values are read
            // from this ES3File object, which is opened once here.
            var file = new ES3File("Settings.json");
            
            //Language
            if (ES3.KeyExists("Language", "Settings.json")) SetLanguage(file.Load<int>("Language"));
            else SetLanguage(0); 
            
            //Game
            if (ES3.KeyExists("MouseSensitivity", "Settings.json")) SetSensitivity(file.Load<float>("MouseSensitivity"));
            else SetSensitivity(7);
            
            //Volume
            if (ES3.KeyExists("MasterVolume", "Settings.json")) SetMasterVolume(file.Load<float>("MasterVolume"));
            else SetMasterVolume(1);
            if (ES3.KeyExists("SFXVolume", "Settings.json")) SetSFXVolume(file.Load<float>("SFXVolume"));
            else SetSFXVolume(0.25f);
            if (ES3.KeyExists("MusicVolume", "Settings.json")) SetMusicVolume(file.Load<float>("MusicVolume"));
            else SetMusicVolume(0.25f);
            
            //Graphics
            if (ES3.KeyExists("IsFullscreen", "Settings.json")) SetFullscreen(file.Load<bool>("IsFullscreen"));
            else SetFullscreen(true);
            if (ES3.KeyExists("IsVSyncOn", "Settings.json")) SetVSync(file.Load<bool>("IsVSyncOn"));
            else SetVSync(true);
            if (ES3.KeyExists("ScreenResolution", "Settings.json")) SetResolution(file.Load<int>("ScreenResolution"));
            else SetResolution(5);
            if (ES3.KeyExists("QualityLevel", "Settings.json")) SetQuality(file.Load<int>("QualityLevel"));
            else SetQuality(2);
        }
        #endregion
    }
}
