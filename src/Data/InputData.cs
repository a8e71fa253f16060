/*
 * Asset type holding the key bindings, grouped into interaction, placement and UI keys;
 * BuildSystem reads ItemCancelPlacement and both rotation keys every frame while a placement
 * preview is active.
 */
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Input Data", menuName = "Game Data/Input Data")]
    public class InputData : ScriptableObject
    {
        #region Interaction

        public KeyCode Use;
        public KeyCode Interaction;
        public KeyCode Clear;
        public KeyCode Clean;
        public KeyCode Throw;
        public KeyCode Eat;
        public KeyCode Repair;
        public KeyCode Replenish;

        #endregion

        #region Placement

        [Space]
        public KeyCode ItemPlace;
        public KeyCode ItemCancelPlacement;
        /// <summary>
        /// Each press turns the preview by BuildSystem's rotationStep, 45 degrees by default: left
        /// subtracts it from the angle, right adds it, so two left presses give -90.
        /// </summary>
        public KeyCode ItemRotationLeft;
        public KeyCode ItemRotationRight;

        #endregion

        #region UI

        [Space]
        public KeyCode GamePause;
        public KeyCode InfoPopup;

        #endregion
    }
}
