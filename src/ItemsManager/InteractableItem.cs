/*
 * Lets the player pick up a world object into the inventory. Interact starts the crosshair's
 * progress loader when the interaction key is pressed. Interaction runs once the loader completes:
 * it adds ItemData to the inventory, then destroys or hides the object or its parent. Start turns
 * physics on for kinematic bodies that have no LightHook and sets a goods item's sell price from
 * the current markup. OnDestroy unregisters the object from its ShelfController.
 */
using DG.Tweening;
using I2.Loc;
using QFSW.QC;
using UnityEngine;

namespace Game.ItemsManager
{
    public class InteractableItem : MonoBehaviour, IInteractable
    {
        public InteractionButtons interactionButtons;
        
        [Space]
        public Item ItemData;
        
        public bool IsNeedToBeDeleted = true;
        
        public bool IsChild;
        [HideInInspector]
        public ShelfController ShelfController;

        private bool _isNeedToBeDeleted;
        
        private string ObjectID => gameObject.GetInstanceID().ToString();
        
        #region Interface
        public string ItemName
        {
            get => ItemData.Name;
            set => ItemData.Name = value;
        }
        public InteractionButtons InteractionButtons
        {
            get => interactionButtons;
            set => interactionButtons = value;
        }
        
        public void Interact()
        {
            // This is called repeatedly, so GetKeyDown limits it to the frame the key goes down,
            // and a loader that is already running blocks a second subscription.
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Interaction)) return;
            if (CrosshairController.Instance.StartProgressLoader) return;
            
            CrosshairController.Instance.OnProgressCompleted += Interaction;
            CrosshairController.Instance.StartProgressLoader = true;
        }

        private void Interaction()
        {
            // Unsubscribing first makes the handler run once per completed loader, even when the
            // inventory turns out to be full.
            CrosshairController.Instance.OnProgressCompleted -= Interaction;
            
            if (!InventoryController.Instance.CanAddMoreItems()) return;
            
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ObjectPickup");

            InventoryController.Instance.TryAddItem(ItemData);
            if (gameObject.GetComponent<DeletableHook>()) gameObject.GetComponent<DeletableHook>().ChangeStatement(true);
            
            // IsChild makes the parent the object that is removed, and IsNeedToBeDeleted chooses
            // destroying over deactivating.
            if (IsChild)
            {
                if (IsNeedToBeDeleted) Destroy(transform.parent.gameObject);
                else transform.parent.gameObject.SetActive(false);
            }
            else
            {
                if (IsNeedToBeDeleted) Destroy(gameObject);
                else gameObject.SetActive(false);
            }
        }
        #endregion

        private void Start()
        {
            if (GetComponent<Rigidbody>() && gameObject.GetComponent<Rigidbody>().isKinematic && !gameObject.GetComponent<LightHook>())
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
            
            if (ItemData.Type == ItemType.Goods)
            {
                // The cast throws unless every item with Type Goods is a GoodsItem. The write
                // changes the shared Item object, so everything holding the same ItemData sees it,
                // and the int cast drops any fraction.
                var goods = (GoodsItem)ItemData;
                goods.SellPrice = (int)(goods.BuyPrice * GameManager.Instance.CurMarkupLevel);
            }
        }
        
        private void OnDestroy()
        {
            if (ShelfController != null) ShelfController.RemoveItem(gameObject);
        }

        #region Menu
        [ContextMenu("Add Components")]
        private void AddComponents()
        {
            gameObject.layer = LayerMask.NameToLayer("Interact");
            gameObject.name += " [Item]";
            gameObject.AddComponent<BoxCollider>();
            gameObject.AddComponent<Rigidbody>();
        }
        #endregion
    }
}
