/*
 * Show enables the popup's CanShow and fills its content with this trigger's theme.
 */
using UnityEngine;

namespace Game
{
    public class InfoPopupTrigger : MonoBehaviour
    {
        public InfoTheme InfoTheme;

        public void Show()
        {
            InfoPopupController.Instance.CanShow = true;
            InfoPopupController.Instance.ShowInfoPopup(InfoTheme);
        }
    }
}
