/*
 * Drives the on-screen task panel. GetNextTask takes the first incomplete task in list order as
 * current and animates the panel in, swaps it, or hides it when none remain. UpdateTask adds
 * progress, and CompleteTask marks a task done, advancing the panel only when that task is the
 * current one. SaveManager replaces the task list on load and then calls GetNextTask.
 */
using Game.Data.Task;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TasksController : MonoBehaviour
    {
        public static TasksController Instance;

        [SerializeField] private TaskData curTask;
        [SerializeField] private TasksData tasksData;
        [SerializeField] private GameObject taskUIContent;
        [SerializeField] private Slider slider;
        [SerializeField] private TextMeshProUGUI sliderText;
        [SerializeField] private TextMeshProUGUI taskText;
        [SerializeField] private TextMeshProUGUI taskHintText;

        private Animation _animation;
        /// <summary>
        /// True while the panel is hidden or hiding; it starts true, so the first task found plays
        /// the START animation.
        /// </summary>
        private bool _isHide = true;

        private const string animationIN = "TaskContentIN";
        private const string animationOUT = "TaskContentOUT";
        private const string animationSTART = "TaskContentSTART";
        private const string animationHIDE = "TaskContentHIDE";

        public TasksData TasksData
        {
            get => tasksData;
            set => tasksData = value;
        }

        private void Awake()
        {
            Instance = this;
            _animation = taskUIContent.GetComponent<Animation>();
        }

        private void Start()
        {
            GetNextTask();
        }

        public void GetNextTask()
        {
            if (GetTask() == null)
            {
                _animation.Play(animationHIDE);
                _isHide = true;
                // Deactivates the panel once the HIDE clip has played, unless a task arrived in
                // the meantime and cleared _isHide.
                LeanTween.delayedCall(_animation[animationHIDE].length, () =>
                {
                    if (_isHide)
                        taskUIContent.SetActive(false);
                });
                return;
            }

            curTask = GetTask();

            if (_isHide)
            {
                taskUIContent.SetActive(true);
                _animation.Play(animationSTART);
                UpdateTaskUI();
                _isHide = false;
            }
            else
            {
                // PlayQueued waits for the running clip, but the texts change immediately, before
                // OUT plays.
                _animation.PlayQueued(animationOUT);
                UpdateTaskUI();
                _animation.PlayQueued(animationIN);
            }
        }

        private TaskData GetTask()
        {
            foreach (var taskData in tasksData.TasksList)
            {
                if (!taskData.IsTaskCompleted)
                {
                    return taskData;
                }
            }

            return null;
        }

        private void UpdateTaskUI()
        {
            if (curTask.IsSliderNeeded)
            {
                slider.gameObject.SetActive(true);
                sliderText.gameObject.SetActive(true);
                slider.minValue = curTask.SliderMinValue;
                slider.maxValue = curTask.SliderMaxValue;

                // A stored value of 0 or less shows the minimum: with min 0 and max 10, current 4
                // gives 4/10 and current 0 gives 0/10.
                if (curTask.SliderCurValue > 0)
                {
                    sliderText.text = $"{curTask.SliderCurValue}/{curTask.SliderMaxValue}";
                    slider.value = curTask.SliderCurValue;
                }
                else
                {
                    sliderText.text = $"{curTask.SliderMinValue}/{curTask.SliderMaxValue}";
                    slider.value = curTask.SliderMinValue;
                }
            }
            else
            {
                // Without a slider, both controls are reset to the minimum and hidden.
                sliderText.gameObject.SetActive(false);
                sliderText.text = $"{curTask.SliderMinValue}/{curTask.SliderMaxValue}";
                slider.value = curTask.SliderMinValue;
                slider.gameObject.SetActive(false);
            }

            taskText.text = curTask.TaskText;
            taskHintText.text = curTask.TaskHintText;
        }

        public void CompleteTask(TaskData taskData)
        {
            taskData.IsTaskCompleted = true;

            // Only completing the current task plays the sound and advances; any other task is
            // just flagged.
            if (curTask == taskData)
            {
                AudioController.Instance.PlayAudioOneShot(taskUIContent.GetComponent<AudioSource>(), "SFX.TaskComplete", true);
                GetNextTask();
            }
        }

        public void UpdateTask(TaskData taskData, float value = 0)
        {
            if (taskData.IsTaskCompleted)
                return;

            // A task without a slider completes on any update, whatever the value passed.
            if (!taskData.IsSliderNeeded)
            {
                CompleteTask(taskData);
                return;
            }

            taskData.SliderCurValue += value;
            // The display shows curTask, so progress on a different task changes only that task's
            // data.
            slider.value = curTask.SliderCurValue;
            sliderText.text = $"{curTask.SliderCurValue}/{curTask.SliderMaxValue}";

            // E.g. max 10, current 8 and value 3 give 11, which is at least 10 and completes the
            // task.
            if (taskData.SliderCurValue >= taskData.SliderMaxValue)
            {
                CompleteTask(taskData);
                return;
            }
        }
    }
}
