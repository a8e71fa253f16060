/*
 * Tweens the object's scale over 0.15 seconds: to 1.05 on hover, back to 1 on exit and to 0.95 on
 * click, where it stays until the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class UIButtonTriggers : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            LeanTween.scale(gameObject, Vector3.one * 1.05f, 0.15f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            LeanTween.scale(gameObject, Vector3.one, 0.15f);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            LeanTween.scale(gameObject, Vector3.one * 0.95f, 0.15f);
        }
    }
}
