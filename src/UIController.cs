/*
 * Singleton HUD that other scripts call through Instance to show the hovered item's name, a
 * shop-closed banner, a money-gain popup and a blocked-zone countdown. DOTween animates the item
 * name and the banner, LeanTween animates the countdown and the overlay fades, and the money popup
 * uses legacy Animation clips. Each show method has a matching hide path. The countdown's running
 * coroutine and its callback are kept in fields, so HideBlockedUIContent can cancel the countdown
 * before the callback fires.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using Game.ItemsManager;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class UIController : MonoBehaviour
    {
        #region Props

        public static UIController Instance;
        
        [SerializeField] private TextMeshProUGUI gameVersionText;
        
        public TextMeshProUGUI MoneyText
        {
            get{ return moneyText; }
            set{ moneyText = value;}
        }

        public TextMeshProUGUI DayText
        {
            get{ return dayText; }
            set{ dayText = value;}
        }
        
        public TextMeshProUGUI DayTimeText
        {
            get{ return dayTimeText; }
            set{ dayTimeText = value;}
        }
        
        public Slider HungerSlider
        {
            get{ return hungerSlider; }
            set{ hungerSlider = value;}
        }
        
        public Slider WaterSlider
        {
            get{ return waterSlider; }
            set{ waterSlider = value;}
        }

        public TextMeshProUGUI ThrowValue
        {
            get{ return throwValueText; }
            set{ throwValueText = value;}
        }
        
        [SerializeField] private TextMeshProUGUI itemNameText;
        [SerializeField] private TextMeshProUGUI dayTimeText;
        [SerializeField] private TextMeshProUGUI dayText;
        [SerializeField] private TextMeshProUGUI moneyText;
        [SerializeField] private TextMeshProUGUI throwValueText;
        [SerializeField] private Slider hungerSlider;
        [SerializeField] private Slider waterSlider;
        [SerializeField] private RectTransform shopClosedGO;
        
        [Space]
        [SerializeField] private CanvasGroup blockedZoneUIContent;
        [SerializeField] private TextMeshProUGUI blockedTimeCounterText;

        [Space]
        [SerializeField] private TextMeshProUGUI moneyNotificationText;
        [SerializeField] private Animation moneyNotificationAnim;

        #endregion
        
        #region Functions
        
        private void Awake()
        {
            Instance = this;
        }
        
        private void Start()
        {
            gameVersionText.text    = Application.version;
            // The label starts at zero scale, so the first ShowItemName grows it into view.
            itemNameText.transform.localScale = Vector3.zero;
        }
        
        public void ShowItemName(IInteractable interactable)
        {
            if (interactable == null)
                return;
            
            itemNameText.text = interactable.ItemName;
            
            // Products also show their buy price: an item named Milk with BuyPrice 3 reads "Milk -
            // 3$".
            if (interactable is ProductItemInteractable productInteractable)
            {
                itemNameText.text = productInteractable.ItemName + " - " + productInteractable.ItemData.BuyPrice + "$";
            }

            itemNameText.gameObject.SetActive(true);
            // A scale tween only starts when none is running on the label, so calls that overlap a
            // tween still in progress neither restart nor reverse it.
            if (!DOTween.IsTweening(itemNameText.transform))
            {
                itemNameText.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetAutoKill(true);
            }
        }

        public void HideItemName()
        {
            if (!DOTween.IsTweening(itemNameText.transform))
            {
                // The label is deactivated only after the shrink finishes, so it stays visible
                // while it scales down.
                itemNameText.transform.DOScale(Vector3.zero, 0.5f).OnComplete((() =>
                {
                    itemNameText.gameObject.SetActive(false);
                })).SetAutoKill(true);
            }
        }
        
        /// <summary>
        /// false slides the banner into view at y = -25. true slides it back up to y = 110 and
        /// deactivates it when the slide ends. Both directions play the same popup sound.
        /// </summary>
        public void ShopOpenClose(bool value)
        {
            if (!value)
            {
                AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ShopClosedPopup");
                shopClosedGO.gameObject.SetActive(true);
                shopClosedGO.DOAnchorPos(new Vector2(0, -25f), 0.85f);
            }
            else
            {
                AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ShopClosedPopup");
                shopClosedGO.DOAnchorPos(new Vector2(0, 110f), 0.85f).OnComplete((() =>
                {
                    shopClosedGO.gameObject.SetActive(false);
                }));
            }
        }

        #region Money Notification

            public void ShowMoneyNotification(int value)
            {
                // For example, a value of 25 shows "+ 25$".
                moneyNotificationText.text = string.Format("+ {0}$", value);
                // Stopping by name before restarting means a second gain within the 3 seconds
                // replays the in-animation and restarts the timer. Without it, the earlier run
                // would play the out-animation early.
                StopCoroutine("MoneyNotification");
                StartCoroutine("MoneyNotification");
            }
            
            private const string moneyNotificationAnimIn = "MoneyNotificationIN";
            private const string moneyNotificationAnimOut = "MoneyNotificationOUT";
            
            IEnumerator MoneyNotification()
            {
                moneyNotificationAnim.Play(moneyNotificationAnimIn);
                yield return new WaitForSeconds(3);
                moneyNotificationAnim.Play(moneyNotificationAnimOut);
            }
        
        #endregion

        #region Blocked Content UI

            /// <summary>
            /// Leaves the overlay inactive and fully transparent, so the first
            /// ShowBlockedUIContent fades in from zero.
            /// </summary>
            public void InitBlockedUIContent()
            {
                blockedZoneUIContent.alpha = 0;
                blockedZoneUIContent.gameObject.SetActive(false);
            }

            /// <summary>
            /// Activates the overlay, fades it to 0.8 alpha over 0.5 s and starts the countdown,
            /// which invokes action when it finishes.
            /// </summary>
            public void ShowBlockedUIContent(System.Action action)
            {
                _blockAction = action;
                blockedZoneUIContent.gameObject.SetActive(true);
                _blockCoroutine = StartCoroutine(BlockedZoneTimeCounter(action));
                LeanTween.alphaCanvas(blockedZoneUIContent, 0.8f, 0.5f);
            }

            /// <summary>
            /// Cancels the countdown so its action never runs, then fades the overlay out and
            /// deactivates it, unless a new countdown has been shown meanwhile. It expects
            /// ShowBlockedUIContent to have run first, because that is where _blockCoroutine is set.
            /// </summary>
            public void HideBlockedUIContent()
            {
                StopCoroutine(_blockCoroutine);
                _blockAction = null;
                
                LeanTween.alphaCanvas(blockedZoneUIContent, 0f, 0.5f).setOnComplete(() => blockedZoneUIContent.gameObject.SetActive(_blockAction != null));
            }
            
            private bool _isBlockedTimeEnded;
            
            private Coroutine _blockCoroutine;

            private System.Action _blockAction;
            
            /// <summary>
            /// The value starts at 4 and shows 3, 2 and then 1, one second apart, with a scale
            /// pulse on each step. The loop exits once value reaches 1, so action runs about 3
            /// seconds after the start.
            /// </summary>
            IEnumerator BlockedZoneTimeCounter(System.Action action)
            {
                int value = 4;
                while (value > 1)
                {
                    value--;
                    
                    LeanTween.scale(blockedTimeCounterText.rectTransform, Vector3.one * 1.1f, 0.5f).setLoopPingPong(5); 
                    
                    blockedTimeCounterText.text = value.ToString();
                    yield return new WaitForSeconds(1f);
                }   
                
                action?.Invoke();
            }
        
        #endregion
        #endregion
    }
}
