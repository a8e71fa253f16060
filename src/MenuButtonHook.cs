/*
 * Highlights a menu button while the pointer is over it: the child background is shown and the
 * text turns dark and bold. The button returns to its plain look on exit or click. Each handler
 * first passes the event to the MouseTrigger base. MenuController disables this component on
 * buttons that cannot be used.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class MenuButtonHook : MouseTrigger, IPointerEnterHandler, IPointerExitHandler
    {
        private GameObject _whiteBackgroundGO;
        private TextMeshProUGUI _text;

        private Color32 _defaultColor = Color.white;
        private Color32 _activeColor  = new Color32(64, 64, 64, 255);
        
        
        private void Start()
        {
            // Expects the background as the first child and the TextMeshPro label as the second.
            _whiteBackgroundGO = transform.GetChild(0).gameObject;
            _text              = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            ActiveButton();
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            DefaultButton();
        }

        /// <summary>
        /// Resets the look after a click, since the pointer may never send an exit event if the
        /// click hides or replaces the menu.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            DefaultButton();
        }

        private void ActiveButton()
        {
            _whiteBackgroundGO.SetActive(true);
            _text.color = _activeColor;
            _text.fontStyle = TMPro.FontStyles.UpperCase | TMPro.FontStyles.Bold;
        }
        private void DefaultButton()
        {
            _whiteBackgroundGO.SetActive(false);
            _text.color = _defaultColor;
            _text.fontStyle = TMPro.FontStyles.UpperCase;
        }
    }
}
