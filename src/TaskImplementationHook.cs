/*
 * Reports progress on one task: CompleteTask passes TaskData and TaskProgressValue to
 * TasksController.UpdateTask.
 */
using Game.Data.Task;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TaskImplementationHook : MonoBehaviour
    {
        public TaskData TaskData;
        public int TaskProgressValue;

        private bool _isSliderNeeded;
        
        /// <summary>
        /// Runs in the editor when values change, copying the task's slider flag.
        /// </summary>
        private void OnValidate()
        {
            if (TaskData != null)
            {
                _isSliderNeeded = TaskData.IsSliderNeeded;
            }
        }


        public void CompleteTask()
        {
            TasksController.Instance.UpdateTask(TaskData, TaskProgressValue);
        }
    }
}
