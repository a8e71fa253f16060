/*
 * Lets a UI window be dragged inside its parent canvas and pressed to the front of its siblings.
 * Each drag step moves the window and then clamps it back within the canvas rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class CompDragWindow : MonoBehaviour, IDragHandler, IPointerDownHandler
    {
        private RectTransform _canvasRectTransform;
        private RectTransform _dragRectTransform;
        private Vector2 _pointerOffset;
        private Canvas _canvas;

        private bool _clampedToLeft;
        private bool _clampedToRight;
        private bool _clampedToTop;
        private bool _clampedToBottom;

        private void OnEnable()
        {
            // The direct parent must hold the Canvas, because its scale factor and rect drive both
            // the drag and the clamp.
            _canvas = transform.parent.GetComponent<Canvas>();
            _canvasRectTransform = _canvas.gameObject.GetComponent<RectTransform>();
            _dragRectTransform = gameObject.GetComponent<RectTransform>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Pointer delta is in screen pixels, so it is divided by the scale factor: a 10 pixel
            // move at scale factor 2 shifts the window 5 canvas units.
            _dragRectTransform.anchoredPosition += eventData.delta / _canvas.scaleFactor;

            ClampToWindow();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _dragRectTransform.SetAsLastSibling();
        }

        public void SetAsLastSibling()
        {
            _dragRectTransform.SetAsLastSibling();
        }

        private void ClampToWindow()
        {
            Vector3 pos = _dragRectTransform.position;

            // Each limit is a canvas rect edge offset by the window's own rect. For example,
            // canvas min (-960,-540) and window min (-200,-150) give a lowest position of
            // (-760,-390).
            Vector3 minPosition = _canvasRectTransform.rect.min - _dragRectTransform.rect.min;
            Vector3 maxPosition = _canvasRectTransform.rect.max - _dragRectTransform.rect.max;

            pos.x = Mathf.Clamp(_dragRectTransform.localPosition.x, minPosition.x, maxPosition.x);
            pos.y = Mathf.Clamp(_dragRectTransform.localPosition.y, minPosition.y, maxPosition.y);

            _dragRectTransform.localPosition = pos;
        }
    }
}
