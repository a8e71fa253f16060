/*
 * Shows a localized info popup chosen by theme and toggles it with the keyboard. While the popup
 * is open, the first-person controller is paused and the cursor is freed. InfoPopupTrigger sets
 * CanShow and fills the content, and the InfoPopup key then toggles visibility only while CanShow
 * is true. On a first start the Welcome theme is shown open and the first-start flag is cleared.
 * SaveManager calls LoadFromSave again after it loads that flag.
 */
using Game.Data;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class InfoPopupController : MonoBehaviour
    {
        /// <summary>
        /// Singleton assigned in Awake; triggers and SaveManager reach the popup through it.
        /// </summary>
        public static InfoPopupController Instance;
        public Game.Data.InfoData InfoData;
        public bool IsPopupEnabled = default;
        /// <summary>
        /// Setting CanShow also activates or deactivates the tooltip object, so the two always
        /// change together.
        /// </summary>
        public bool CanShow
        {
            get => _canShow;
            set
            {
                tooltipGO.SetActive(value);
                _canShow = value;
            }
        }

        /// <summary>
        /// Every assignment reruns ShowHide, even when the value does not change, so the pause and
        /// cursor state is reapplied on each set.
        /// </summary>
        public bool isPopupEnabled
        {
            get => IsPopupEnabled;
            set
            {
                IsPopupEnabled = value;
                ShowHide();
            }
        }
        
        [SerializeField] private GameObject contentUIGO;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private Image image;
        [SerializeField] private TextMeshProUGUI headerText;
        [SerializeField] private TextMeshProUGUI descriptionText;
        [SerializeField] private GameObject tooltipGO;

        private bool _canShow = false;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            LoadFromSave();
        }

        public void LoadFromSave()
        {
            if (GameManager.Instance.IsFirstStart)
            {
                // The Welcome content is filled before the popup opens; CanShow is not touched
                // here, so the tooltip keeps whatever state it had.
                Instance.ShowInfoPopup(InfoTheme.Welcome);
                isPopupEnabled = true;
                GameManager.Instance.IsFirstStart = false;
            }
            else isPopupEnabled = false;
        }

        private void Update()
        {
            // The pause key closes the popup; the InfoPopup key toggles it when CanShow is true
            // and forces it closed when CanShow is false.
            if (Input.GetKeyDown(GameManager.Instance.InputData.GamePause))
                isPopupEnabled = false;

            if (Input.GetKeyDown(GameManager.Instance.InputData.InfoPopup) && CanShow)
                isPopupEnabled = !isPopupEnabled;

            if (Input.GetKeyDown(GameManager.Instance.InputData.InfoPopup) && !CanShow) isPopupEnabled = false;
        }

        private void ShowHide()
        {
            contentUIGO.SetActive(isPopupEnabled);

            if (isPopupEnabled)
            {
                GameManager.Instance.FP.ControllerPause();
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                GameManager.Instance.FP.controllerPauseState = false;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
        }

        public void ShowInfoPopup(InfoTheme theme)
        {
            Game.Data.InfoDataBlock data = GetData(theme);
            image.sprite = data.Sprite;
            // Keys are looked up under the InfoPopup/ category, so a HeaderKey of X is translated
            // as InfoPopup/X.
            headerText.text = LocalizationManager.GetTranslation("InfoPopup/" + data.HeaderKey);
            descriptionText.text = LocalizationManager.GetTranslation("InfoPopup/" + data.DescriptionKey);
        }

        public void HideUI()
        {
            CanShow = false;
        }

        /// <summary>
        /// Returns the first block whose theme matches, scanning in list order, or null when none
        /// matches.
        /// </summary>
        private Game.Data.InfoDataBlock GetData(InfoTheme theme)
        {
            foreach (var data in InfoData.InfoDataBlocks)
            {
                if (data.InfoTheme == theme) return data;
            }

            return null;
        }
    }
}
