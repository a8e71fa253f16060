/*
 * Gives static Show and Hide access to a single TooltipHook through the instance set in Awake, so
 * a later Awake replaces it, and calls made before any Awake have no instance.
 */
using UnityEngine;

namespace Game
{
    public class TooltipSystem : MonoBehaviour
    {
        #region Variables

        static TooltipSystem instance;

        public TooltipHook tooltipHook;

        #endregion

        #region Main Methods

        private void Awake()
        {
            instance = this;
        }

        public static void Show(bool useLocalization, string content, string header = "", string contentKey = "", string headerKey = "")
        {
            // With localization on, the passed content and header are replaced by translations of
            // the keys under the Tooltip/ prefix.
            if (useLocalization)
            {
                content = I2.Loc.LocalizationManager.GetTranslation($"Tooltip/{contentKey}");
                header = I2.Loc.LocalizationManager.GetTranslation($"Tooltip/{headerKey}");
            }

            instance.tooltipHook.SetText(content, header);
            instance.tooltipHook.gameObject.SetActive(true);
        }

        public static void Hide()
        {
            instance.tooltipHook.gameObject.SetActive(false);
        }

        #endregion
    }
}
