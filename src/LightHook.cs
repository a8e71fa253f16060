/*
 * Turns one light on or off by toggling the _EMISSION keyword on its materials and activating or
 * deactivating its first child. Single mode uses one material chosen by MaterialID, cached in
 * Start; multiple mode goes through RendererComponents. A linked LightSwitchController keeps it in
 * LightList, and it removes itself from that list when destroyed.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Collider))]
    public class LightHook : MonoBehaviour
    {
        public Renderer RendererComponent;
        public bool IsMultiplyComponents;
        public int MaterialID;
        public Renderer[] RendererComponents;

        private Material _material;

        private LightSwitchController _lightSwitchController;

        public LightSwitchController lightSwitchController
        {
            get => _lightSwitchController;
            set => _lightSwitchController = value;
        }
        
        /// <summary>
        /// Caching happens only in single mode, so ChangeState in single mode needs Start to have
        /// run first.
        /// </summary>
        private void Start()
        {
            if (!IsMultiplyComponents)
                _material = RendererComponent.materials[MaterialID];
        }

        /// <summary>
        /// Both modes need at least one child, which is the light object switched with the
        /// emission.
        /// </summary>
        public void ChangeState(bool isON)
        {
            if (isON)
            {
                if (IsMultiplyComponents)
                {
                    // Uses each renderer's material property, so multiple mode affects only its
                    // main material, not MaterialID.
                    foreach (var lightRenderers in RendererComponents)
                        lightRenderers.material.EnableKeyword("_EMISSION");
                    transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    _material.EnableKeyword("_EMISSION");
                    transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            else
            {
                if (IsMultiplyComponents)
                {
                    foreach (var lightRenderers in RendererComponents)
                        lightRenderers.material.DisableKeyword("_EMISSION");
                    transform.GetChild(0).gameObject.SetActive(false);
                } 
                else
                {
                    _material.DisableKeyword("_EMISSION");
                    transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// The null-conditional skips removal when no controller was ever linked.
        /// </summary>
        private void OnDestroy() => _lightSwitchController?.LightList.Remove(this);
    }
}
