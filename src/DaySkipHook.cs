/*
 * Interactable that advances the game by one day. A Use press starts the crosshair progress loader
 * unless the shop is open, a cooldown is running or a loader is already active. When the loader
 * completes, Interaction plays a sound, grants an achievement, moves to the next day and starts an
 * 80 second cooldown, which Update counts down in the displayed name.
 */
using UnityEngine;

namespace Game
{
    public class DaySkipHook : MonoBehaviour, IInteractable
    {
        [SerializeField]
        private string itemName = "Skip the day";
        public string ItemName { get => itemName; set => itemName = value; }

        public InteractionButtons interactionButtons;
        public InteractionButtons InteractionButtons { get => interactionButtons; set => interactionButtons = value; }

        [Space]
        [SerializeField]
        private Material activeMat;
        [SerializeField]
        private Material inactiveMat;
        [SerializeField]
        private MeshRenderer meshRenderer;
        [SerializeField]
        private new Animation animation;

        private string _countdownName = "Wait: ";
        private string _normalName = "Skip the day";
        private float _timeToWait = 80f;
        private float _timeRemaining;
        private bool _isTimerRunning;

        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Use))
                return;

            if (GameManager.Instance.IsShopOpened)
            {
                NotificationController.Instance.ShowNotification("Notification13", 15);
                return;
            }

            if (_isTimerRunning)
            {
                NotificationController.Instance.ShowNotification("Notification12", 15);
                return;
            }

            if (CrosshairController.Instance.StartProgressLoader) return;

            // Subscribes before starting the loader. Interaction removes itself, so one completed
            // hold skips exactly one day.
            CrosshairController.Instance.OnProgressCompleted += Interaction;
            CrosshairController.Instance.StartProgressLoader = true;
        }

        private void Interaction()
        {
            CrosshairController.Instance.OnProgressCompleted -= Interaction;

            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.SwitchON");

            SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_Magic);

            // The prefix increment stores the new day before DayUpdate receives it; for example,
            // day 4 becomes 5 and 5 is passed.
            GameManager.Instance.DayUpdate(++GameManager.Instance.Day);
            _timeRemaining = _timeToWait;
            _isTimerRunning = true;

            animation.Stop();
            meshRenderer.material = inactiveMat;
        }

        private void Update()
        {
            if (_isTimerRunning)
            {
                if (_timeRemaining > 0)
                {
                    _timeRemaining -= Time.deltaTime;
                    // The prompt name shows whole seconds left; for example, 79.4 remaining reads
                    // "Wait: 79 sec".
                    itemName = _countdownName + Mathf.FloorToInt(_timeRemaining) + " sec";
                }
                else
                {
                    // When time runs out, the timer is re-armed to full, the name and active
                    // material are restored and the animation restarts.
                    _timeRemaining = _timeToWait;
                    itemName = _normalName;

                    _isTimerRunning = false;
                    meshRenderer.material = activeMat;

                    if (!animation.isPlaying)
                        animation.Play();
                }
            }
        }
    }
}
