// Stands in for the FirstPersonAIO character controller package: the fields the game's scripts
// read and write (walkSpeed, sprintSpeed, canJump, canSprint, drawStaminaMeter, mouseSensitivity,
// controllerPauseState), IsSprinting (the sprint key held while the controller may sprint and is
// not paused) and ControllerPause(), which toggles the pause. While not paused it moves the
// player's transform along the "Horizontal"/"Vertical" axes and turns it by "Mouse X"/"Mouse Y".
using UnityEngine;

public class FirstPersonAIO : MonoBehaviour
{
    public bool playerCanMove = true;
    public float walkSpeed = 4f;
    public float sprintSpeed = 8f;
    public KeyCode sprintKey = KeyCode.LeftShift;
    public bool canSprint = true;
    public bool canJump = true;
    public float jumpPower = 5f;
    public bool drawStaminaMeter = true;
    public bool enableCameraMovement = true;
    public float mouseSensitivity = 10f;
    public float verticalRotationRange = 170f;
    public Camera playerCamera;
    public bool controllerPauseState;

    float pitch;

    public bool IsSprinting => enabled && canSprint && !controllerPauseState && Input.GetKey(sprintKey);

    public void ControllerPause()
    {
        controllerPauseState = !controllerPauseState;
    }

    private void Update()
    {
        if (controllerPauseState) return;
        if (playerCanMove)
        {
            float speed = IsSprinting ? sprintSpeed : walkSpeed;
            var move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            if (move.x != 0f || move.z != 0f)
                transform.position += transform.TransformDirection(move) * (speed * Time.deltaTime);
        }
        if (enableCameraMovement)
        {
            float yaw = Input.GetAxis("Mouse X") * mouseSensitivity;
            float dp = -Input.GetAxis("Mouse Y") * mouseSensitivity;
            if (yaw != 0f) transform.rotation = transform.rotation * Quaternion.Euler(0f, yaw, 0f);
            if (dp != 0f && playerCamera != null)
            {
                pitch = System.Math.Clamp(pitch + dp, -verticalRotationRange / 2f, verticalRotationRange / 2f);
                playerCamera.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
            }
        }
    }
}
