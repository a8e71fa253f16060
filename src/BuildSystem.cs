/*
 * Runs one placement session at a time. NewBuild spawns the preview; each frame the preview sits
 * where the view ray from the centre of the screen meets a surface, is marked placeable only when
 * that surface is on the preview's LayerToPlace layer, and turns with the rotate keys. A click on a
 * placeable spot places it and takes the item out of the selected inventory slot; the cancel key
 * (or InventoryController, when the slot is emptied) ends the session without placing.
 */
using UnityEngine;

namespace Game
{
    public class BuildSystem : MonoBehaviour
    {
        [HideInInspector] public bool isBuilding;

        [SerializeField] private float rayDistance = 10f;
        [SerializeField] private float rotationStep = 45f;

        private Preview _preview;
        private float _angle;

        public void NewBuild(GameObject preview)
        {
            _preview = Instantiate(preview, transform.position, Quaternion.identity).GetComponent<Preview>();

            // The preview must not catch the view ray itself.
            foreach (var previewCollider in _preview.GetComponentsInChildren<Collider>())
                previewCollider.enabled = false;

            _angle = 0f;
            isBuilding = true;
            FollowView();
        }

        public void CancelBuild()
        {
            Destroy(_preview.gameObject);
            BuildManager.Instance.previewGameObject = null;
            EndBuild();
        }

        private void Update()
        {
            if (!isBuilding) return;

            if (Input.GetKeyDown(GameManager.Instance.InputData.ItemCancelPlacement))
            {
                CancelBuild();
                return;
            }

            if (Input.GetKeyDown(GameManager.Instance.InputData.ItemRotationLeft)) _angle -= rotationStep;
            if (Input.GetKeyDown(GameManager.Instance.InputData.ItemRotationRight)) _angle += rotationStep;

            FollowView();

            if (Input.GetKeyDown(KeyCode.Mouse0) && _preview.ChangeColor)
            {
                _preview.Place();
                InventoryController.Instance.RemoveItem();
                EndBuild();
            }
        }

        private void FollowView()
        {
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

            if (Physics.Raycast(ray, out var hit, rayDistance))
            {
                _preview.transform.position = hit.point;
                _preview.ChangeColor = hit.collider.gameObject.layer == LayerMask.NameToLayer(_preview.LayerToPlace);
            }
            else
            {
                _preview.ChangeColor = false;
            }

            _preview.transform.rotation = Quaternion.Euler(0f, _angle, 0f);
        }

        private void EndBuild()
        {
            isBuilding = false;
            _preview = null;

            InteractionButtonController.Instance.ShowButton(InteractionButtons.Rotate, false);
            InteractionButtonController.Instance.ShowButton(InteractionButtons.Cancel, false);
        }
    }
}
