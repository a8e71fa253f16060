/*
 * Switches every listed street lamp and window light on or off together and logs the change. Start
 * turns them all off.
 */
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Game
{
    public class StreetLightController : MonoBehaviour
    {
        public static StreetLightController Instance;
        
        public StreetLampHook[] StreetLampHooks;
        public WindowLightHook[] WindowLightHooks;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Lamps and windows begin dark regardless of their material state.
            DisableLights();
        }

        /// <summary>
        /// Window lights decide randomly on each call whether to light, so repeated calls give
        /// different patterns.
        /// </summary>
        public void EnableLights()
        {
            foreach (StreetLampHook streetLampHook in StreetLampHooks)
            {
                streetLampHook.EnableLight();
            }
            
            foreach (var windowLightHook in WindowLightHooks)
            {
                windowLightHook.EnableLight();
            }
            
            // Debug is aliased to System.Diagnostics.Debug in this file, so the Unity logger is
            // named in full.
            UnityEngine.Debug.Log(DebugColorizer.LogHeader("STREET LIGHT", true) + " Lights Enabled");
        }
        
        public void DisableLights()
        {
            foreach (StreetLampHook streetLampHook in StreetLampHooks)
            {
                streetLampHook.DisableLight();
            }
            
            foreach (var windowLightHook in WindowLightHooks)
            {
                windowLightHook.DisableLight();
            }
            
            UnityEngine.Debug.Log(DebugColorizer.LogHeader("STREET LIGHT", true) + " Lights Disabled");
        }
    }
}
