/*
 * Base component that swaps the cursor through MouseController when the pointer enters, leaves or
 * clicks the object; subclasses can override each handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class MouseTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public virtual void OnPointerEnter(PointerEventData eventData) 
        {
            MouseController.Instance.ClickableCursor();
        }
 
        public virtual void OnPointerExit(PointerEventData eventData) 
        {
            MouseController.Instance.DefaultCursor();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            MouseController.Instance.DefaultCursor();
        }
    }
}
