/*
 * On pointer enter it schedules TooltipSystem.Show after 0.1 seconds through LeanTween; on exit it
 * cancels that call and hides the tooltip. With localization on, OnValidate copies translated text
 * into Content and Header in the editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class TooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        #region Variables

        [TextArea]
        public string Content;
        public string Header;

        public bool UseLocalization;
        public string ContentKey;
        public string HeaderKey;
        /// <summary>
        /// Static, so all triggers share one pending call, and only the latest scheduled show can
        /// be cancelled through it.
        /// </summary>
        static LTDescr _delay;

        #endregion

        #region Main Methods

        public void OnValidate()
        {
            if (!UseLocalization) return;

            Content = I2.Loc.LocalizationManager.GetTranslation($"Tooltip/{ContentKey}");
            Header = I2.Loc.LocalizationManager.GetTranslation($"Tooltip/{HeaderKey}");
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _delay = LeanTween.delayedCall(
                0.1f,
                () => { TooltipSystem.Show(UseLocalization, Content, Header, ContentKey, HeaderKey); });
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            LeanTween.cancel(_delay.uniqueId);
            TooltipSystem.Hide();
        }

        #endregion
    }
}
