/*
 * Controls a thief that BuyersController routes to a shelf. It takes a random item from that
 * shelf's ShelfController, and the player can knock it out. Knocking it out spawns a ragdoll and,
 * when something was stolen, the item's box prefab holding that item, then destroys the thief.
 * Start and OnDestroy raise the shop counters kept in GameManager.
 */
using DG.Tweening;
using Game.ItemsManager;
using UnityEngine;

namespace Game
{
    public class ThiefController : MonoBehaviour, IInteractable
    {
        [SerializeField] private string itemName = "Thief";
        public InteractionButtons interactionButtons;
        
        public bool IsShopOpened => GameManager.Instance.isShopOpened;
        /// <summary>
        /// Checks only the shelf point's direct parent, while StealItemFromShelf searches the point
        /// itself and all its ancestors.
        /// </summary>
        public bool IsShelfEmpty => ShelfPoint.transform.parent.GetComponent<ShelfController>().IsItemsNullOrEmpty();
     
        [Space]
        public GameObject ShelfPoint;
        public GameObject ExitPoint;

        [Space]
        public GameObject BoxObject;
        public GameObject Ragdoll;

        public Item StolenItem;

        private ShelfController _shelfController;

        public string ItemName { get => itemName; set => itemName = value; }
        public InteractionButtons InteractionButtons { get => this.interactionButtons; set => this.interactionButtons = value; }

        public void Interact()
        {
            // Acts only on the frame the Use key goes down, not while it is held.
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Use))
            {
                return;
            }
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.Punch", installAudioMixer: true);
            Dead();
        }

        private void Dead()
        {
            Instantiate(Ragdoll, transform.position, Quaternion.identity);
            if(StolenItem != null)
            {
                var box = Instantiate(StolenItem.BoxPrefab, transform.position, Quaternion.identity);
                // The box records the stolen item only when its prefab carries a BoxHook.
                if (box.GetComponent<BoxHook>()) box.GetComponent<BoxHook>().ItemInBox = StolenItem;
            }
            
            Destroy(gameObject);
        }

        private void Start()
        {
            GameManager.Instance.ShopVisitorsDay++;

            BoxObject.SetActive(false);

            // Destroy is deferred to the end of the frame, so a thief without a shelf still runs
            // the rest of Start, and OnDestroy still counts it.
            if (ShelfPoint == null)
            {
                Destroy(gameObject);
            }
        }
        
        private void OnDestroy()
        {
            GameManager.Instance.ShopVisitorsAll++;
        }

        public void StealItemFromShelf()
        {
            _shelfController = ShelfPoint.GetComponentInParent<ShelfController>();
            // Only a shelf with items is robbed. Otherwise StolenItem stays null, and Dead drops
            // no box.
            if (_shelfController.ShelfItems.Count > 0)
            {
                _shelfController.TakeItem(Random.Range(0, _shelfController.ShelfItems.Count), out StolenItem);
            }
        }

        public void ShowBox()
        {
            BoxObject.SetActive(true);
        }
    }
}
