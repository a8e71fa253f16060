/*
 * Singleton that shows a day-change banner with the previous and current day numbers, then hides
 * it after five seconds.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    public class UIDayChangerController : MonoBehaviour
    {
        #region Props

        public static UIDayChangerController Instance;
        
        [SerializeField] private GameObject             contentGO;
        [SerializeField] private Animation              animation;

        [SerializeField] private TextMeshProUGUI prevDayText;
        [SerializeField] private TextMeshProUGUI nextDayText;

        #endregion

        #region Functions

        private void Awake()
        {
            Instance = this;
        }

        public void Show()
        {
            contentGO.SetActive(true);
            animation.Play();
            // GameManager.Day must already hold the new day: with Day 7 the banner reads 6 then 7.
            prevDayText.text = (GameManager.Instance.Day - 1).ToString();
            nextDayText.text = GameManager.Instance.Day.ToString();
            // Each call schedules its own hide, so two calls within 5 s hide the banner 5 s after
            // the first one.
            LeanTween.delayedCall(5f, () => contentGO.SetActive(false));
        }

        #endregion
    }
}
