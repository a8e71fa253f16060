/*
 * Interaction hook for the computer: on the frame the Use key is pressed, it starts the computer
 * through ComputerManager, but only once the electric box is repaired; otherwise it shows a
 * notification and stops.
 */
using UnityEngine;

namespace Game
{
    public class ComputerInteraction : MonoBehaviour, IInteractable
    {
        [SerializeField]
        private string itemName;
        public string ItemName { get => itemName; set => itemName = value; }

        [SerializeField]
        private InteractionButtons interactionButtons;
        public InteractionButtons InteractionButtons { get => interactionButtons; set => interactionButtons = value; }

        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Use))
                return;

            if (!GameManager.Instance.IsElectricBoxRepaired)
            {
                NotificationController.Instance.ShowNotification("Notification10", 15);
                return;
            }

            ComputerManager.Instance.LoadComputer();
        }
    }
}
