/*
 * Opens and closes one app window on the computer screen from two buttons. Each click plays the
 * computer's click sound, then 0.15 seconds later, through LeanTween, shows or hides the window
 * and raises the matching UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game
{
    public class CompAppOpener : MonoBehaviour
    {
        [SerializeField]
        private GameObject appWindow;
        [SerializeField]
        private Button openButton;
        [SerializeField]
        private Button closeButton;

        [Space(20)]
        public UnityEvent OnAppOpened;
        public UnityEvent OnAppClosed;

        private void Start()
        {
            // The listeners are added in Start, so the buttons do nothing before this component's
            // first frame.
            openButton.onClick.AddListener(OpenApp);
            closeButton.onClick.AddListener(CloseApp);
        }

        private void OpenApp()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");

            LeanTween.delayedCall(.15f, () =>
            {
                appWindow.SetActive(true);
                OnAppOpened?.Invoke();
            });
        }

        private void CloseApp()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");

            LeanTween.delayedCall(.15f, () =>
            {
                appWindow.SetActive(false);
                OnAppClosed?.Invoke();
            });
        }
    }
}
