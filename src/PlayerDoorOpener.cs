/*
 * Lets the player toggle a door by clicking: each Fire1 press casts a ray from the centre of the
 * screen and flips the state of the door it hits.
 */
using UnityEngine;

public class PlayerDoorOpener : MonoBehaviour
{
    private Camera playerCamera;
    private void Awake()
    {
        playerCamera = GetComponentInChildren<Camera>();
    }
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            TryAndOpenDoor();
        }
    }
    
    private void TryAndOpenDoor()
    {
        var ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        
        // Moving the origin 0.25 units forward means colliders closer than that to the camera are
        // never hit; the cast then reaches 4 units.
        ray.origin += playerCamera.transform.forward * 0.25f;
        Debug.DrawRay(ray.origin, ray.direction, Color.red, 1);
        if (Physics.Raycast(ray, out var hit, 4))
        {
            // Only colliders carrying DoorMeshInfo count, and the DoorOpener is then looked up on
            // that collider or one of its parents.
            if (hit.collider.GetComponent<DoorMeshInfo>() == null)
                return;
            
            var doorOpener = hit.collider.GetComponentInParent<DoorOpener>();
            doorOpener.ChangeState();
        }
    }
}
