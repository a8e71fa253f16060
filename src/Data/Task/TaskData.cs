/*
 * Asset type for one task: its completion flag, an optional progress slider with minimum, maximum
 * and current values, and its text and hint.
 */
using UnityEngine;

namespace Game.Data.Task
{
    [CreateAssetMenu(fileName = "Task Data", menuName = "Game Data/Tasks/Task")]
    public class TaskData : ScriptableObject
    {
        public bool IsTaskCompleted;

        [Space]
        public bool IsSliderNeeded;
        public float SliderMinValue;
        public float SliderMaxValue;
        public float SliderCurValue;

        [Space]
        [TextArea] public string TaskText;
        [TextArea] public string TaskHintText;
    }
}
