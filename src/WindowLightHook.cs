/*
 * Lights a window's emission on one material slot with a random chance, and turns it off on
 * request.
 */
using UnityEngine;

namespace Game
{
    public class WindowLightHook : MonoBehaviour
    {
        public int Probability;
        public int MaterialID = 2;

        private float emissiveIntensity = 0.2f;
        private static readonly int EmissiveColor = Shader.PropertyToID("_EmissionColor");
        private Color _emissiveColor = Color.white;

        private Renderer _renderer;

        private void Awake()
        {
            if(_renderer == null)
                _renderer = gameObject.GetComponent<Renderer>();
        }

        public void EnableLight()
        {
            Probability = Random.Range(0, 100);
            
            // The 41 values from 0 to 40 skip out of 100, so about 59 percent of calls light the
            // window.
            if(Probability <= 40)
                return;
            
            _renderer.materials[MaterialID].EnableKeyword("_EMISSION");
            // White times 2 to the 0.2, about 1.15, gives a dim glow.
            _renderer.materials[MaterialID].SetColor(EmissiveColor, _emissiveColor * Mathf.Pow(2, emissiveIntensity));
        }

        public void DisableLight()
        {
            _renderer.materials[MaterialID].DisableKeyword("_EMISSION");
        }
    }
}
