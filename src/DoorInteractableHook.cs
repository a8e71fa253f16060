/*
 * Interactable for a door: on the frame the Use key is pressed, it toggles the linked
 * DoorController open or closed, and otherwise it does nothing.
 */
using UnityEngine;

namespace Game
{
    public class DoorInteractableHook : MonoBehaviour, IInteractable
    {
        [SerializeField]
        private string itemName = "Door";
        public string ItemName { get => itemName; set => itemName = value; }

        [SerializeField]
        private InteractionButtons interactionButtons;
        public InteractionButtons InteractionButtons { get => interactionButtons; set => interactionButtons = value; }

        [Space]
        [SerializeField]
        private DoorController doorController;

        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Use))
                return;

            doorController.OpenCloseDoor();
        }
    }
}
