/*
 * Shows and hides the on-screen interaction tooltips, one GameObject per InteractionButtons value
 * except UseTake. Other components call ShowButton through the static Instance to show or hide
 * tooltips as the player's context changes, and HideAllButtons clears them all, which also happens
 * on Start. The tooltips keep whatever state was last set until changed.
 */
using UnityEngine;

namespace Game
{
    public class InteractionButtonController : MonoBehaviour
    {
        #region SERIALIZED_FIELDS

        [SerializeField] private GameObject tooltipUseGO;
        [SerializeField] private GameObject tooltipTakeGO;
        [SerializeField] private GameObject tooltipPlaceGO;
        [SerializeField] private GameObject tooltipRotateGO;
        [SerializeField] private GameObject tooltipPurchaseGO;
        [SerializeField] private GameObject tooltipCancelGO;
        [SerializeField] private GameObject tooltipThrowGO;
        [SerializeField] private GameObject tooltipCleanGO;
        [SerializeField] private GameObject tooltipClearGO;
        [SerializeField] private GameObject tooltipRepairGO;
        [SerializeField] private GameObject tooltipEatGO;
        [SerializeField] private GameObject tooltipReplenishGO;

        #endregion

        /// <summary>
        /// Assigned in Awake, so callers must not use it before this component has awakened; the
        /// last awakened component wins.
        /// </summary>
        public static InteractionButtonController Instance;
        private void Awake() => Instance = this;

        private void Start() => HideAllButtons();

        /// <summary>
        /// Passing false hides instead of showing, so one method handles both directions. Values
        /// without a case, if any exist, do nothing.
        /// </summary>
        public void ShowButton(InteractionButtons interactionButton, bool state = true)
        {
            switch (interactionButton)
            {
                case InteractionButtons.Use:
                    tooltipUseGO.SetActive(state);
                    break;
                case InteractionButtons.Take:
                    tooltipTakeGO.SetActive(state);
                    break;
                case InteractionButtons.Place:
                    tooltipPlaceGO.SetActive(state);
                    break;
                case InteractionButtons.Rotate:
                    tooltipRotateGO.SetActive(state);
                    break;
                // UseTake has no tooltip of its own; it toggles the Use and Take tooltips
                // together, so hiding UseTake also hides a Use tooltip shown separately.
                case InteractionButtons.UseTake:
                    tooltipUseGO.SetActive(state);
                    tooltipTakeGO.SetActive(state);
                    break;
                case InteractionButtons.Purchase:
                    tooltipPurchaseGO.SetActive(state);
                    break;
                case InteractionButtons.Cancel:
                    tooltipCancelGO.SetActive(state);
                    break;
                case InteractionButtons.Throw:
                    tooltipThrowGO.SetActive(state);
                    break;
                case InteractionButtons.Clean:
                    tooltipCleanGO.SetActive(state);
                    break;
                case InteractionButtons.Clear:
                    tooltipClearGO.SetActive(state);
                    break;
                case InteractionButtons.Repair:
                    tooltipRepairGO.SetActive(state);
                    break;
                case InteractionButtons.Eat:
                    tooltipEatGO.SetActive(state);
                    break;
                case InteractionButtons.Replenish:
                    tooltipReplenishGO.SetActive(state);
                    break;
            }
        }

        /// <summary>
        /// Sets every tooltip inactive regardless of which were shown, so it is the reset used on
        /// Start.
        /// </summary>
        public void HideAllButtons()
        {
            tooltipUseGO.SetActive(false);
            tooltipTakeGO.SetActive(false);
            tooltipPlaceGO.SetActive(false);
            tooltipRotateGO.SetActive(false);
            tooltipPurchaseGO.SetActive(false);
            tooltipCancelGO.SetActive(false);
            tooltipThrowGO.SetActive(false);
            tooltipCleanGO.SetActive(false);
            tooltipClearGO.SetActive(false);
            tooltipRepairGO.SetActive(false);
            tooltipEatGO.SetActive(false);
            tooltipReplenishGO.SetActive(false);
        }
    }
}
