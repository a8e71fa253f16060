// Stands in for the door package's DoorOpener and DoorMeshInfo components. DoorMeshInfo marks a
// door's clickable mesh; DoorOpener.ChangeState() flips the door between shut and open, turning the
// door's transform OpenAngle degrees about its local Y axis from the shut pose.
using UnityEngine;

public class DoorMeshInfo : MonoBehaviour
{
}

public class DoorOpener : MonoBehaviour
{
    public float OpenAngle = 90f;
    public bool IsOpen;

    Quaternion shutRotation;
    bool shutKnown;

    public void ChangeState()
    {
        if (!shutKnown) { shutRotation = IsOpen ? transform.localRotation * Quaternion.Euler(0f, -OpenAngle, 0f) : transform.localRotation; shutKnown = true; }
        IsOpen = !IsOpen;
        transform.localRotation = IsOpen ? shutRotation * Quaternion.Euler(0f, OpenAngle, 0f) : shutRotation;
    }
}
