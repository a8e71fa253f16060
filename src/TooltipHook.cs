/*
 * Fills a tooltip panel's header and content, enables a layout element when the text passes the
 * wrap limit, and moves the panel to the mouse each frame, also in the editor.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Game
{
    [ExecuteInEditMode]
    public class TooltipHook : MonoBehaviour
    {
        #region Variables

        public TextMeshProUGUI HeaderFieldText;
        public TextMeshProUGUI ContentFieldText;
        public LayoutElement LayoutElement;
        public int CharacterWrapLimit;

        public RectTransform RectTransform;

        #endregion

        private void Awake()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        public void SetText(string content, string header = "")
        {
            // # Header Text Field
            if (!string.IsNullOrEmpty(header))
            {
                // Visibility matters below: the wrap check counts the header's length only while
                // it is active; with a limit of 80, 100 characters in either visible field enable
                // the layout element.
                HeaderFieldText.gameObject.SetActive(true);
                HeaderFieldText.text = header;

            }
            else HeaderFieldText.gameObject.SetActive(false);

            // # Content Text Field
            ContentFieldText.text = content;

            // # Enable Layout Element
            LayoutElement.enabled =
                HeaderFieldText.gameObject.activeSelf && HeaderFieldText.text.Length > CharacterWrapLimit ||
                ContentFieldText.text.Length > CharacterWrapLimit ? true : false;
        }

        private void Update()
        {
            // # Position Tracking
            Vector2 position = Input.mousePosition;

            // The pivot follows the cursor's screen fraction: x 1800 of 1920 gives about 0.94, so
            // the panel opens to the left of the cursor and stays on screen.
            float pivotX = position.x / Screen.width;
            float pivotY = position.y / Screen.height;
            RectTransform.pivot = new Vector2(pivotX, pivotY); // [NOTE] ------ Pivot -> https://docs.unity3d.com/ScriptReference/RectTransform-pivot.html 
            transform.position = position;
        }
    }
}
