/*
 * Turns a box into a pickup that, once the crosshair progress loader completes, puts its stored
 * item into the inventory, then shrinks and destroys itself. Interact only arms the loader and
 * subscribes Interaction to its completion event. Interaction unsubscribes at once, checks
 * inventory space and notifies optional DeletableHook and TaskImplementationHook components before
 * handing ItemInBox to InventoryController. On Start the box renames itself from its item and may
 * replace ItemInBox with a value saved by ES3.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Rigidbody), typeof(BoxCollider))]
    public class BoxHook : MonoBehaviour, IInteractable
    {
        #region EXPOSED_FIELDS

        public InteractionButtons interactionButtons;
        
        /// <summary>
        /// Reads and writes through ItemInBox, so ItemInBox must be assigned before either accessor
        /// is used.
        /// </summary>
        public string ItemName
        {
            get => ItemInBox.Name;
            set => ItemInBox.Name = value;
        }
        
        public InteractionButtons InteractionButtons
        {
            get => interactionButtons;
            set => interactionButtons = value;
        }

        [Space] public ItemsManager.Item ItemInBox;

        public bool DoNotSave;

        #endregion
        
        private string ObjectID => gameObject.GetInstanceID().ToString();
        private bool _isInteractionStarted;
        
        /// <summary>
        /// Acts only on the frame the interaction key goes down, and not while a loader is already
        /// running or after this box was picked up.
        /// </summary>
        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Interaction)) return;
            if (CrosshairController.Instance.StartProgressLoader || _isInteractionStarted) return;
            
            CrosshairController.Instance.OnProgressCompleted += Interaction;
            CrosshairController.Instance.StartProgressLoader = true;
        }

        private void Interaction()
        {
            // Unsubscribing first means the handler runs once per loader cycle, even when the
            // inventory is full and the method returns early.
            CrosshairController.Instance.OnProgressCompleted -= Interaction;
            
            if (!InventoryController.Instance.CanAddMoreItems()) return;

            if (gameObject.GetComponent<DeletableHook>())
                gameObject.GetComponent<DeletableHook>().ChangeStatement(true);
            
            if (gameObject.GetComponent<TaskImplementationHook>())
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();

            // Set before the 0.75 second shrink so that Interact ignores the box until Destroy
            // runs.
            _isInteractionStarted = true;
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ObjectPickup");
            
            InventoryController.Instance.TryAddItem(ItemInBox);
            LeanTween.scale(gameObject, Vector2.zero, 0.75f)
                .setEase(LeanTweenType.easeOutExpo)
                .setOnComplete(() => Destroy(gameObject));
        }

        private void Start()
        {
            // Random.Range with integers excludes the upper bound, so the suffix is 1000 to 99999,
            // for example "Box_Lamp_52814".
            if (ItemInBox != null && !DoNotSave)
                name = $"Box_{ItemInBox.Name}_{Random.Range(1000, 100000)}";

            if (DoNotSave) return;
                
            // The ES3 key is the renamed object name joined with the ES3Prefab prefabId, looked up
            // in "Boxes.json".
            if (ES3.KeyExists(gameObject.name + gameObject.GetComponent<ES3Internal.ES3Prefab>().prefabId, "Boxes.json"))
                ItemInBox = ES3.Load<ItemsManager.Item>(gameObject.name + gameObject.GetComponent<ES3Internal.ES3Prefab>().prefabId, "Boxes.json");
        }
    }
}
