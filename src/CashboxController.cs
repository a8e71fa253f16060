/*
 * A cashbox that hosts a teller at TellerPoint and that the player can pick up into the inventory.
 * Pick-up needs a repaired cashbox, a closed shop and a finished crosshair hold. Interact
 * subscribes Interaction to OnProgressCompleted and starts the loader, and Interaction
 * unsubscribes when it runs. Start registers the cashbox in GameManager, seats the saved teller
 * and asks GameManager to try spawning buyers. OnDestroy clears the registration.
 */
using Game.Data;
using Game.ItemsManager;
using UnityEngine;

namespace Game
{
    public class CashboxController : MonoBehaviour, IInteractable
    {
        public bool IsCashboxAvailable;
        public Item ItemData;
        public Transform TellerPoint;
        public InteractionButtons interactionButtons;

        public bool IsNeedToBeDeleted = true;
        
        private string ObjectID => gameObject.GetInstanceID().ToString();
        public string ItemName { get => ItemData.Name; set => ItemData.Name = value; }
        public InteractionButtons InteractionButtons { get => this.interactionButtons; set => this.interactionButtons = value; }

        private CashboxRepairHook _cashboxRepairHook;
        
        public void Interact()
        {
            // Every input is ignored until CashboxRepairHook marks the cashbox repaired.
            if (!GameManager.Instance.IsCashboxRepaired)
            {
                return;
            }

            if (Input.GetKeyDown(GameManager.Instance.InputData.Interaction))
            {
                // Returning while a hold is already in progress keeps Interaction from being
                // subscribed a second time.
                if (CrosshairController.Instance.StartProgressLoader)
                {
                    return;
                }

                // In an open shop, pick-up is refused and the Notification13 message is shown
                // instead.
                if (GameManager.Instance.IsShopOpened)
                {
                    NotificationController.Instance.ShowNotification("Notification13", 15f);
                    return;
                }
                
                CrosshairController.Instance.OnProgressCompleted += Interaction;
                CrosshairController.Instance.StartProgressLoader = true;
            }
        }

        private void Interaction()
        {
            CrosshairController.Instance.OnProgressCompleted -= Interaction;

            // With a full inventory nothing happens, and the cashbox stays where it is.
            if (!InventoryController.Instance.CanAddMoreItems())
            {
                return;
            }

            if (gameObject.GetComponent<DeletableHook>())
            {
                gameObject.GetComponent<DeletableHook>().ChangeStatement(true);
            }
            
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ObjectPickup", installAudioMixer: true);
            
            InventoryController.Instance.TryAddItem(ItemData);
            // False keeps the object and its state and only deactivates it.
            if (IsNeedToBeDeleted)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void Start()
        {
            GameManager.Instance.CashboxController = this;
            InstantiateTeller(GameManager.Instance.CashboxTeller);
            GameManager.Instance.TryToSpawnBuyers();
        }

        private void OnDestroy()
        {
            GameManager.Instance.CashboxController = null;
        }
        
        public void InstantiateTeller(TellerData tellerData)
        {
            // With no saved teller, IsCashboxAvailable keeps its value and no buyers are
            // requested.
            if (tellerData == null)
            {
                return;
            }
            
            var teller = Instantiate(tellerData.TellerPrefab, TellerPoint.position, TellerPoint.transform.rotation);
            // Parenting the teller under TellerPoint makes it child 0 there, which RemoveTeller
            // destroys.
            teller.transform.parent = TellerPoint;
            
            //work around
            if (gameObject.GetComponent<TaskImplementationHook>())
            {
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();
            }

            IsCashboxAvailable = true;
            GameManager.Instance.TryToSpawnBuyers();
        }
        
        public void RemoveTeller()
        {
            IsCashboxAvailable = false;
            // Expects a teller to exist; GetChild(0) throws when TellerPoint has no children.
            Destroy(TellerPoint.transform.GetChild(0).gameObject);
        }
    }
}
