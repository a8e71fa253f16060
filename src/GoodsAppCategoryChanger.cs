/*
 * Category button for the shop app. A click plays a sound, shrinks the button, then after 0.15 s
 * opens the cart, the orders list or a goods category, and scales the button back. OnPointerEnter
 * and OnPointerExit are public so they can be called from outside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    [RequireComponent(typeof(Button))]
    public class GoodsAppCategoryChanger : MonoBehaviour
    {
        public GoodsCategory CurCategory;
        [Space]
        public Button Button;

        private void Start()
        {
            Button.onClick.AddListener(OpenCategory);
        }

        private void OpenCategory()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");

            OnPointerDown();
            
            // The delay matches the shrink tween, so the screen switches once the press animation
            // has finished.
            LeanTween.delayedCall(0.15f, () =>
            {
                if (CurCategory == GoodsCategory.Cart)
                    GoodsApp.Instance.OpenCart();
                else if (CurCategory == GoodsCategory.Orders)
                    GoodsApp.Instance.OpenOrders();
                else
                    GoodsApp.Instance.ChangeCategory(CurCategory);
                
                OnPointerExit();
            });
            
            
        }

        private void OnPointerDown()
        {
            LeanTween.scale(this.gameObject, Vector3.one * 0.95f, 0.15f);
        }

        public void OnPointerEnter()
        {
            LeanTween.scale(this.gameObject, Vector3.one * 1.05f, 0.15f).setOnComplete(() =>
            {
                LeanTween.delayedCall(0.15f, OnPointerExit);
            });
        }

        public void OnPointerExit()
        {
            LeanTween.scale(this.gameObject, Vector3.one * 1f, 0.15f);
        }
    }
}
