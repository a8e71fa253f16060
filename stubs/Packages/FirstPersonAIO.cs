// Stands in for the FirstPersonAIO character controller package: the fields the game's scripts
// read and write (walkSpeed, canJump, canSprint, drawStaminaMeter, mouseSensitivity,
// controllerPauseState), IsSprinting (the sprint key held while the controller may sprint and is
// not paused) and ControllerPause(), which toggles the pause. While not paused it moves the
// player's transform along the "Horizontal"/"Vertical" axes (the mouse does not move in the host,
// which turns the view directly).
using UnityEngine;

public class FirstPersonAIO : MonoBehaviour
{
    public float walkSpeed = 4f;
    public float sprintSpeed = 8f;
    public KeyCode sprintKey = KeyCode.LeftShift;
    public bool canSprint = true;
    public bool canJump = true;
    public bool drawStaminaMeter = true;
    public float mouseSensitivity = 10f;
    public bool controllerPauseState;

    public bool IsSprinting => enabled && canSprint && !controllerPauseState && Input.GetKey(sprintKey);

    public void ControllerPause()
    {
        controllerPauseState = !controllerPauseState;
    }

    private void Update()
    {
        if (controllerPauseState) return;
        float speed = IsSprinting ? sprintSpeed : walkSpeed;
        var move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        if (move.x != 0f || move.z != 0f)
            transform.position += transform.TransformDirection(move) * (speed * Time.deltaTime);
    }
}
