/*
 * Switches the cashbox between its broken and repaired models and keeps
 * GameManager.IsCashboxRepaired in step; CashboxController checks that flag before allowing
 * pick-up. On Start the saved flag picks the model. When the player finishes a crosshair hold on
 * the broken cashbox, Repair swaps the models, completes any attached task hook and removes this
 * component, so a repaired cashbox has no repair interaction left.
 */
using UnityEngine;
using Game.ItemsManager;

namespace Game
{
    public class CashboxRepairHook : MonoBehaviour, IInteractable
    {
        public static CashboxRepairHook Instance;
        public InteractionButtons interactionButtons;

        [Space]
        public GameObject repairedVersionGO;
        public GameObject brokenVersionGO;
        
        #region VariablesForNewQuestSystem

        public string Name = "Repair";
        public string ItemName { get => this.Name; set => this.Name = value; }
        public InteractionButtons InteractionButtons { get => this.interactionButtons; set => this.interactionButtons = value; }

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            LoadFromSave();
        }

        public void LoadFromSave()
        {
            // A repaired save runs Repair, which removes this hook right at load.
            if (GameManager.Instance.IsCashboxRepaired)
            {
                Repair();
            }
            else
            {
                Broke();
            }
        }

        public void Interact()
        {
            if (Input.GetKeyDown(GameManager.Instance.InputData.Interaction))
            {
                // Ignores presses while a hold is already running, so Interaction is subscribed
                // only once per hold.
                if (CrosshairController.Instance.StartProgressLoader)
                {
                    return;
                }
                
                CrosshairController.Instance.OnProgressCompleted += Interaction;
                CrosshairController.Instance.StartProgressLoader = true;
            }
        }

        
        private void Interaction()
        {
            // Repair's Destroy is deferred to the end of the frame, so the task, button and
            // unsubscribe lines below still run.
            Repair();

            if (gameObject.GetComponent<TaskImplementationHook>())
            {
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();
            }
            InteractionButtonController.Instance.ShowButton(InteractionButtons, false);
            CrosshairController.Instance.OnProgressCompleted -= Interaction;
        }
        
        private void Broke()
        {
            brokenVersionGO.SetActive(true);
            repairedVersionGO.SetActive(false);
            GameManager.Instance.IsCashboxRepaired = false;
        }

        private void Repair()
        {
            if (!gameObject.GetComponent<CashboxRepairHook>())
            {
                return;
            }
            brokenVersionGO.SetActive(false);
            repairedVersionGO.SetActive(true);
            GameManager.Instance.IsCashboxRepaired = true;
            gameObject.layer = LayerMask.NameToLayer("Default");
            // Once this component is removed, the object no longer answers as a repair
            // interactable; the static Instance still holds the removed reference.
            Destroy(gameObject.GetComponent<CashboxRepairHook>());
        }
    }
}
