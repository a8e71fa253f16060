/*
 * Fills in one tooltip's texts at Start: the key bound in GameManager's InputData for the chosen
 * action and the localized action label from I2 Localization. Each tooltip object carries its own
 * copy set to one InteractionButtons value. The texts are written only once, so later changes to
 * bindings or language are not picked up by this component.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Game
{
    public class InteractionButtonInitializer : MonoBehaviour
    {
        #region SERIALIZED_FIELDS

        [SerializeField] private InteractionButtons interactionButton;
        [Space]
        [SerializeField] private TextMeshProUGUI interactionButtonText;

        /// <summary>
        /// Main key label; Rotate also uses buttonTextAdditional for the second key.
        /// </summary>
        [SerializeField] private TextMeshProUGUI buttonText;
        [SerializeField] private TextMeshProUGUI buttonTextAdditional;

        #endregion

        /// <summary>
        /// Read through GameManager.Instance each time, so GameManager must exist before Start
        /// runs.
        /// </summary>
        private Data.InputData inputData => GameManager.Instance.InputData;

        private void Start() => UpdateKeyCode();

        /// <summary>
        /// Private and called only from Start in this class.
        /// </summary>
        private void UpdateKeyCode()
        {
            switch (interactionButton)
            {
                case InteractionButtons.Use:
                    buttonText.text = inputData.Use.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Use");
                    break;
                // Place sets only the label and leaves buttonText as authored in the scene.
                case InteractionButtons.Place:
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Place");
                    break;
                case InteractionButtons.Take:
                    // Take shows the general interaction key, the same one checked by the pickup
                    // hooks' Interact.
                    buttonText.text = inputData.Interaction.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Take");
                    break;
                case InteractionButtons.Cancel:
                    buttonText.text = inputData.ItemCancelPlacement.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Cancel");
                    break;
                // Rotate needs two keys: left goes into buttonText and right into
                // buttonTextAdditional, so that field must be assigned on Rotate tooltips.
                case InteractionButtons.Rotate:
                    buttonText.text = inputData.ItemRotationLeft.ToString();
                    buttonTextAdditional.text = inputData.ItemRotationRight.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Rotate");
                    break;
                case InteractionButtons.Throw:
                    buttonText.text = inputData.Throw.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Throw");
                    break;
                case InteractionButtons.Clean:
                    buttonText.text = inputData.Clean.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Clean");
                    break;
                case InteractionButtons.Clear:
                    buttonText.text = inputData.Clear.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Clear");
                    break;
                case InteractionButtons.Repair:
                    buttonText.text = inputData.Repair.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Repair");
                    break;
                case InteractionButtons.Eat:
                    buttonText.text = inputData.Eat.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Eat");
                    break;
                case InteractionButtons.Replenish:
                    buttonText.text = inputData.Replenish.ToString();
                    interactionButtonText.text = LocalizationManager.GetTranslation("Interaction Buttons/Replenish");
                    break;
                // Purchase and UseTake change no text, so those tooltips keep their scene-authored
                // texts.
                case InteractionButtons.Purchase:
                case InteractionButtons.UseTake:
                default:
                    break;
            }
        }
    }
}
