/*
 * Registers lights with a switch: when an object tagged "Light" enters this trigger, its LightHook
 * is linked to LightSwitchController and added through UpdateLightList.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Collider))]
    public class LightDetector : MonoBehaviour
    {
        public LightSwitchController LightSwitchController;

        private void OnTriggerEnter(Collider other)
        {
            if(!other.gameObject.CompareTag("Light")) return;
            
            // Objects tagged "Light" must carry a LightHook.
            other.gameObject.GetComponent<LightHook>().lightSwitchController = LightSwitchController;
            LightSwitchController.UpdateLightList(other.gameObject.GetComponent<LightHook>());
        }
    }
}
