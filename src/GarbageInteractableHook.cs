/*
 * Lets the player pick up garbage by holding the crosshair on it: the interaction key subscribes
 * to the crosshair's progress completion and starts the loader. When the fill finishes, the item
 * is counted into the trash meter, shrunk to nothing over 0.6 seconds and destroyed.
 */
using UnityEngine;

namespace Game
{
    public class GarbageInteractableHook : MonoBehaviour, IInteractable
    {
        [SerializeField] private string itemName = "Garbage";
        public InteractionButtons interactionButtons;
        
        private bool _isNeedToBeDeleted;
        
        public string ItemName
        {
            get => itemName;
            set => itemName = value;
        }

        public InteractionButtons InteractionButtons
        {
            get => interactionButtons;
            set => interactionButtons = value;
        }

        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Interaction))
                return;

            // Ignores the key while any loader runs, so two items never share one progress.
            if(CrosshairController.Instance.StartProgressLoader)
                return;
            
            CrosshairController.Instance.OnProgressCompleted += Interaction;
            CrosshairController.Instance.StartProgressLoader = true;
        }

        
        private void Interaction()
        {
            // One-shot handler; unsubscribing stops a later loader from picking this item up
            // again.
            CrosshairController.Instance.OnProgressCompleted -= Interaction;
            
            if(gameObject.GetComponent<DeletableHook>())
                 gameObject.GetComponent<DeletableHook>().ChangeStatement(true);

            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.GarbagePickup");
            MessUIController.Instance.UpdateTrashImage();
            
            // Destruction waits for the shrink tween, while the task below completes immediately.
            LeanTween.scale(gameObject, Vector3.zero, 0.6f)
                .setEase(LeanTweenType.easeOutExpo)
                .setOnComplete(() => { Destroy(gameObject); });
            
            if (gameObject.GetComponent<TaskImplementationHook>())
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();
        }
    }
}
