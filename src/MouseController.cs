/*
 * Swaps the engine cursor between the default and the clickable texture; MouseTrigger calls it
 * when the pointer enters, leaves or clicks a UI element.
 */
using UnityEngine;

namespace Game
{
    public class MouseController : MonoBehaviour
    {
        public static MouseController Instance;

        public Texture2D DefaultCursorTexture;
        public Texture2D ClickableCursorTexture;

        private void Awake()
        {
            Instance = this;
        }

        public void ClickableCursor()
        {
            Cursor.SetCursor(ClickableCursorTexture, Vector2.zero, CursorMode.Auto);
        }

        public void DefaultCursor()
        {
            Cursor.SetCursor(DefaultCursorTexture, Vector2.zero, CursorMode.Auto);
        }
    }
}
