/*
 * Shows one localized notification card and removes it later. Start reads the key, sprite and
 * duration set right after instantiation, queues the in and idle animations, plays a sound and
 * starts the hide coroutine. After TimeToShow seconds the coroutine plays the out animation and
 * destroys the card three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Game
{
    public class NotificationCard : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI notificationText;
        public           UnityEngine.UI.Image    NotificationImage;
        
        public float     TimeToShow;
        
        public string NotificationTextLocKey { get; set; }

        private Animation _animation;
        private UnityEngine.UI.LayoutElement _layoutElement;

        private const string AnimIn      = "Notification_In";
        private const string AnimDefault = "Notification_Default";
        private const string AnimOut     = "Notification_Out";

        private void Awake()
        {
            _animation = GetComponent<Animation>();
            _layoutElement = GetComponent<UnityEngine.UI.LayoutElement>();
        }

        private void Start()
        {
            // The key is looked up under the Notifications category.
            notificationText.text = LocalizationManager.GetTranslation("Notifications/" + NotificationTextLocKey);
            
            _animation.PlayQueued(AnimIn);
            _animation.PlayQueued(AnimDefault);
            
            AudioController.Instance.PlayAudioOneShot(GetComponent<AudioSource>(), "SFX.Notification");
            StartCoroutine(HideNotification());
        }

        private void IgnoreLayoutFalse()
        {
            // Makes the card take part in its parent's layout again.
            _layoutElement.ignoreLayout = false;
        }

        private IEnumerator HideNotification()
        {
            yield return new WaitForSeconds(TimeToShow);
            
            // PlayNow interrupts the queued idle animation instead of waiting behind it.
            _animation.PlayQueued(AnimOut, QueueMode.PlayNow);
            
            yield return new WaitForSeconds(3f);
            
            Destroy(gameObject);
        }
    }
}
