/*
 * Handles the placement preview object. Every frame it shows GoodMat or BadMat depending on
 * ChangeColor, which other code sets. LayerToPlace names the layer it is meant to be placed on.
 * Place spawns the real Prefab at the preview's position and rotation, removes the preview, and
 * clears BuildManager's preview so no new build starts.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game
{
    public class Preview : MonoBehaviour
    {
        public GameObject Prefab;

        private MeshRenderer myRend;
        public Material GoodMat;
        public Material BadMat;

        [HideInInspector] public bool ChangeColor;

        [Space]
        public string LayerToPlace = "Floor";

        private BuildSystem buildSystem;

        // Start is called before the first frame update
        void Start()
        {
            buildSystem = Object.FindObjectOfType<BuildSystem>();

            myRend = GetComponent<MeshRenderer>();
            // Also runs once in Start, so the first rendered frame already has a matching
            // material.
            ChangeColorMethod();
        }

        void Update()
        {
            ChangeColorMethod();
        }

        public void Place()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ObjectPlacing", installAudioMixer: true);
            Instantiate(Prefab, transform.position, transform.rotation);
            
            Destroy(gameObject);
            
            // Clearing this keeps BuildManager.Update from calling NewBuild again with the
            // destroyed preview.
            Object.FindObjectOfType<BuildManager>().previewGameObject = null;
        }

        private void ChangeColorMethod()
        {
            myRend.material = ChangeColor ? GoodMat : BadMat;
        }
    
        /// <summary>
        /// These helpers switch LayerToPlace between the named placement layers.
        /// </summary>
        private void SetLayerShelf()
        {
            LayerToPlace = "Shelf";
        }
        
        private void SetLayerFridgeShelf()
        {
            LayerToPlace = "FridgeShelf";
        }

        private void SetLayerWall()
        {
            LayerToPlace = "Wall";
        }

        private void SetLayerFloor()
        {
            LayerToPlace = "Floor";
        }

        private void SetLayerCeiling()
        {
            LayerToPlace = "Ceiling";
        }
    }
}
