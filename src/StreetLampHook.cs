/*
 * Turns a street lamp on and off by toggling its first child's Light object and the emission
 * keyword on one material slot. It works either on its own renderer or, when IsMultiComponents is
 * set, on every renderer in RendererComponents.
 */
using UnityEngine;

namespace Game
{
    public class StreetLampHook : MonoBehaviour
    {
        private static readonly int EmissiveColor = Shader.PropertyToID("_EmissionColor");
        
        public int         MaterialID = 1;
        public bool        IsMultiComponents;
        public Renderer[]  RendererComponents;
        public Renderer    Renderer;
        
        private Material   _material;
        private Light      _light;

        private float      emissiveIntensity = 4.2f;
        private Color      _emissiveColor    = Color.white;

        private void Awake()
        {
            // Falls back to the renderer on this object when none is assigned.
            if (Renderer == null)
                Renderer = gameObject.GetComponent<Renderer>();

            _light = transform.GetChild(0).GetComponent<Light>();
            // Reading Renderer.materials yields this renderer's own material instances, so changes
            // affect only this lamp.
            _material = Renderer.materials[MaterialID];
        }

        public void EnableLight()
        {
            _light.gameObject.SetActive(true);
            
            if (IsMultiComponents)
            {
                foreach (var t in RendererComponents)
                {
                    t.materials[MaterialID].EnableKeyword("_EMISSION");
                    // White times 2 to the 4.2 gives about 18.4 per channel, an HDR emission
                    // colour.
                    t.materials[MaterialID].SetColor(EmissiveColor, _emissiveColor * Mathf.Pow(2, emissiveIntensity));
                }
            }
            else
            {
                _material.EnableKeyword("_EMISSION");
                _material.SetColor(EmissiveColor, _emissiveColor * Mathf.Pow(2, emissiveIntensity));
            }
        }

        public void DisableLight()
        {
            _light.gameObject.SetActive(false);
            
            if (IsMultiComponents)
            {
                foreach (var t in RendererComponents)
                {
                    // Only the keyword is removed; the emission colour stays set for the next
                    // enable.
                    t.materials[MaterialID].DisableKeyword("_EMISSION");
                }
            }
            else
            {
                _material.DisableKeyword("_EMISSION");
            }
        }
    }
}
