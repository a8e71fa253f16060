/*
 * Fires OnEnableEvent, waits one fixed-update step, then fires OnDisableEvent and logs the seconds
 * since startup, so listeners get a physics step between the two events.
 */
using System.Collections;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// The negative order runs this Awake, and so the first event, before scripts with the default
    /// order.
    /// </summary>
    [DefaultExecutionOrder(-100)]
    public class ComponentsLoadingManager : MonoBehaviour
    {
        public UnityEvent OnEnableEvent;
        public UnityEvent OnDisableEvent;

        private void Awake()
        {
            StartCoroutine(LoadingComponents());
        }

        IEnumerator LoadingComponents()
        {
            OnEnableEvent?.Invoke();
            yield return new WaitForFixedUpdate();
            OnDisableEvent?.Invoke();

            Debug.Log($"{DebugColorizer.LogHeader("SYSTEM", true, "#2980b9")} Components Loaded Successfully! - ({Time.realtimeSinceStartup:F}s)");
        }
    }
}
