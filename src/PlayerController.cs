/*
 * Casts a ray from the player's view point each frame and drives the interaction UI from what it
 * hits. An interactable hit while not building updates buttons, item name and crosshair and calls
 * Interact every frame, so each Interact checks for its own key press. Any other hit, or any hit
 * while building, clears the UI, deactivates the crosshair and interrupts pending progress. A miss
 * does the same, but hides all buttons only outside building.
 */
using UnityEngine;

namespace Game
{
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private Transform rayPosition;
        [SerializeField] private float     rayDistance;
        [SerializeField] private LayerMask rayLayerMask;

        [SerializeField] private GameObject rayObject;
        
        private RaycastHit _rayHit;

        private void Update()
        {
            Raycasting();
        }

        private void Raycasting()
        {
            var startPoint  = rayPosition.position;
            // TransformDirection turns local forward into world space, so the ray follows the view
            // point's rotation.
            var forwardRay = rayPosition.TransformDirection(Vector3.forward);

            Debug.DrawRay(startPoint, forwardRay * rayDistance, Color.red);
            
            if (Physics.Raycast(startPoint, forwardRay, out _rayHit, rayDistance, rayLayerMask))
            {
                if (_rayHit.collider.GetComponent<IInteractable>() != null && !BuildManager.Instance.buildSystem.isBuilding)
                {
                    // Hides the buttons of the previously targeted object when the ray moves
                    // straight onto another.
                    if (rayObject != null && rayObject != _rayHit.collider.gameObject)
                        InteractionButtonController.Instance.ShowButton(rayObject.GetComponent<IInteractable>().InteractionButtons, false);
                    
                    rayObject = _rayHit.collider.gameObject;
                    
                    // A shelf that still holds items returns early, skipping crosshair, name and
                    // Interact for it.
                    if (_rayHit.collider.GetComponent<ShelfController>() &&
                        !_rayHit.collider.GetComponent<ShelfController>().IsItemsNullOrEmpty())
                        return;

                    // Vending machines also show their replenish button.
                    if (_rayHit.collider.GetComponent<VendingMachineHook>())
                        InteractionButtonController.Instance.ShowButton(_rayHit.collider.GetComponent<VendingMachineHook>().replenishButton, true);
                    
                    if (rayObject.GetComponent<InfoPopupTrigger>())
                        rayObject.GetComponent<InfoPopupTrigger>().Show();
                    
                    CrosshairController.Instance.CrosshairActive();
                    
                    var interaction = _rayHit.collider.GetComponent<IInteractable>();
                    
                    InteractionButtonController.Instance.ShowButton(interaction.InteractionButtons, true);
                    
                    UIController.Instance.ShowItemName(interaction);
                    
                    interaction.Interact();
                }
                else
                {
                    InfoPopupController.Instance.HideUI();
                    
                    // Guards against a previous object that was destroyed or never set.
                    if (rayObject != null && rayObject.GetComponent<IInteractable>() != null)
                        InteractionButtonController.Instance.ShowButton(rayObject.GetComponent<IInteractable>().InteractionButtons, false);
                    
                    rayObject = null;
                    
                    UIController.Instance.HideItemName();

                    CrosshairController.Instance.CrosshairDeactivate();
                    // Clears the crosshair's completion handlers, so looking away cancels a
                    // garbage pickup in progress.
                    CrosshairController.Instance.ProgressInterrupt();
                }
            }
            else
            {
                // Buttons stay while building; the rest of the UI is cleared either way.
                if (!BuildManager.Instance.buildSystem.isBuilding)
                    InteractionButtonController.Instance.HideAllButtons();
                InfoPopupController.Instance.HideUI();
                rayObject = null;

                UIController.Instance.HideItemName();
                    CrosshairController.Instance.CrosshairDeactivate();
                    CrosshairController.Instance.ProgressInterrupt();
            }
        }
    }
}
