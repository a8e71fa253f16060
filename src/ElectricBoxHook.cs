/*
 * Drives an electric box whose repaired state lives in GameManager.IsElectricBoxRepaired. Interact
 * starts the crosshair progress loader, and its completion runs Interaction, which sets the flag,
 * completes an attached task and refreshes the visuals. UpdateElectricityBox is the single place
 * that turns emission and light objects on or off from that flag, called on Start, after repair
 * and from LoadFromSave. Instance holds the most recently awakened box.
 */
using Game.Data;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Game
{
    public class ElectricBoxHook : MonoBehaviour, IInteractable
    {
        #region EXPOSED_FIELDS

        [SerializeField] private string itemName = "Electric Box";

        public string ItemName
        {
            get => itemName;
            set => itemName = value;
        }
        
        public InteractionButtons interactionButtons;

        public InteractionButtons InteractionButtons
        {
            get => interactionButtons;
            set => interactionButtons = value;
        }

        #endregion

        #region SERIALIZED_FIELDS
        
        [SerializeField] private Renderer[] lightRendererComponents;
        [SerializeField] private GameObject[] lightComponents;

        #endregion

        public static ElectricBoxHook Instance;

        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Interaction)) return;
            // Unlike the pickup box there is no started flag, so the box can be repaired again
            // while this component exists.
            if (CrosshairController.Instance.StartProgressLoader) return;

            CrosshairController.Instance.OnProgressCompleted += Interaction;
            CrosshairController.Instance.StartProgressLoader = true;
        }

        private void Interaction()
        {
            // Removed first so the handler fires only for the loader cycle this box started.
            CrosshairController.Instance.OnProgressCompleted -= Interaction;
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.GarbagePickup");
            GameManager.Instance.IsElectricBoxRepaired = true;
            if (gameObject.GetComponent<TaskImplementationHook>())
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();
            UpdateElectricityBox();
        }

        /// <summary>
        /// Once repaired, the component is destroyed so the box no longer responds to Interact; the
        /// visuals stay as set by UpdateElectricityBox.
        /// </summary>
        public void LoadFromSave()
        {
            if (GameManager.Instance.IsElectricBoxRepaired)
            {
                UpdateElectricityBox();
                Destroy(gameObject.GetComponent<ElectricBoxHook>());
            }
        }

        private void Awake() => Instance = this;

        private void Start() => UpdateElectricityBox();
            

        /// <summary>
        /// Works on material index 0 of each renderer, toggling its _EMISSION keyword; each light
        /// object is activated to match the flag.
        /// </summary>
        private void UpdateElectricityBox()
        {
            if (!GameManager.Instance.IsElectricBoxRepaired)
            {
                foreach (var elBoxRenderer in lightRendererComponents)
                    elBoxRenderer.materials[0].DisableKeyword("_EMISSION");
                foreach (var light in lightComponents)
                    light.SetActive(false);
            }
            else
            {
                foreach (var elBoxRenderer in lightRendererComponents)
                    elBoxRenderer.materials[0].EnableKeyword("_EMISSION");
                foreach (var light in lightComponents)
                    light.SetActive(true);
                
                // Only the repaired branch changes the layer, moving the object to "Default".
                gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }
    }
}
