/*
 * Drives the in-game computer's screens. LoadWelcomeScreen shows the shop name and fills a loading
 * slider in a coroutine, then fades the welcome screen out and swaps to the main screen. While
 * enabled, it refreshes the clock, day and money text every frame and offers a click-sound helper
 * and hover scaling.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ComputerController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the most recent instance; other computer scripts call PlaySFX through
        /// it.
        /// </summary>
        public static ComputerController Instance;

        [SerializeField]
        private GameObject computerWelcomeScreen;
        [SerializeField]
        private TextMeshProUGUI shopNameText;
        [SerializeField]
        private Slider sliderWelcomeScreen;
        [SerializeField]
        private AudioSource sfxAudioSource;

        [SerializeField]
        private GameObject computerMainScreen;
        [SerializeField]
        private Button computerPowerOFFButton;

        [SerializeField]
        private TextMeshProUGUI timeText;
        [SerializeField]
        private TextMeshProUGUI dayText;
        [SerializeField]
        private TextMeshProUGUI moneyText;
        private string GetCurDay
        {
            // With Day = 3 this gives the translation of the DAY key followed by " 3".
            get { return $"{LocalizationManager.GetTranslation("DAY")}" + string.Format(" {0}", GameManager.Instance.Day); }
        }

        private void Awake()
        {
            Instance = this;
            // Starts disabled, so Start and Update run only once ComputerManager.LoadComputer
            // enables the component.
            enabled = false;
        }

        private void Start()
        {
            computerPowerOFFButton.onClick.AddListener(() =>
            {
                AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ButtonClick1");
                ComputerManager.Instance.CloseComputer();
            });
        }

        private void Update()
        {
            timeText.text = GameManager.Instance.GetTime;
            dayText.text = GetCurDay;
            moneyText.text = GameManager.Instance.GetMoney;
        }

        private IEnumerator LoadWelcomeSlider()
        {
            // The slider clamps its value to maxValue, so this condition stays true and the loop
            // ends only through the break below.
            while (sliderWelcomeScreen.value <= sliderWelcomeScreen.maxValue)
            {
                // Moving 3 per second across the 0..10 range set in LoadWelcomeScreen fills the
                // slider in about 3.3 seconds; the skip flag fills it at once.
                if (!ComputerManager.Instance.SkeepLoadingScreen)
                    sliderWelcomeScreen.value = Mathf.MoveTowards(sliderWelcomeScreen.value, sliderWelcomeScreen.maxValue, 3f * Time.deltaTime);
                else
                    sliderWelcomeScreen.value = sliderWelcomeScreen.maxValue;

                yield return new WaitForFixedUpdate();

                if (sliderWelcomeScreen.value >= sliderWelcomeScreen.maxValue)
                {
                    // Fades the welcome CanvasGroup to zero over 0.5 seconds before LoadMainScreen
                    // swaps the screens.
                    LeanTween.alphaCanvas(computerWelcomeScreen.GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(LoadMainScreen);
                    break;
                }
            }
        }

        private void LoadMainScreen()
        {
            computerWelcomeScreen.SetActive(false);
            computerMainScreen.SetActive(true);
            // Alpha is reset after hiding, so the next LoadWelcomeScreen starts fully visible.
            computerWelcomeScreen.GetComponent<CanvasGroup>().alpha = 1f;
        }

        public void LoadWelcomeScreen()
        {
            computerWelcomeScreen.SetActive(true);
            shopNameText.text = GameManager.Instance.ShopName;
            sliderWelcomeScreen.minValue = 0;
            sliderWelcomeScreen.maxValue = 10;
            sliderWelcomeScreen.value = sliderWelcomeScreen.minValue;
            StartCoroutine(LoadWelcomeSlider());
        }

        public void PlaySFX(string audioKey)
        {
            AudioController.Instance.PlayAudioOneShot(sfxAudioSource, audioKey);
        }

        public void OnPointerEnter(Transform target)
        {
            // Hover grows the target to 1.2 times its size over 0.5 seconds; OnPointerExit tweens
            // it back to unit scale.
            target.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f);
        }

        public void OnPointerExit(Transform target)
        {
            target.DOScale(Vector3.one, 0.5f);
        }
    }
}
