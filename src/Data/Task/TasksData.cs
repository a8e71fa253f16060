/*
 * Asset type holding an ordered list of tasks, each a separate TaskData asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Data.Task
{
    [CreateAssetMenu(fileName = "Tasks Data", menuName = "Game Data/Tasks/Tasks List")]
    public class TasksData : ScriptableObject
    {
        public List<TaskData> TasksList = new List<TaskData>();
    }
}
