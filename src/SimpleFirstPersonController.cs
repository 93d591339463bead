using UnityEngine;

/// <summary>
/// Walks the player with the movement axes and looks with the mouse while control is enabled.
/// </summary>
public class SimpleFirstPersonController : MonoBehaviour
{
    public Transform cameraTransform;
    public float moveSpeed = 5f;
    public float mouseSensitivity = 2f;

    private CharacterController controller;
    private float pitch = 0f;
    private bool controlEnabled = true;

    private void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    private void Update()
    {
        if (!controlEnabled)
        {
            return;
        }

        Vector3 move = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");
        controller.Move(move * moveSpeed * Time.deltaTime);

        // Yaw turns the body and pitch only the camera, so walking stays level.
        transform.rotation = transform.rotation * Quaternion.Euler(0f, Input.GetAxis("Mouse X") * mouseSensitivity, 0f);
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * mouseSensitivity, -80f, 80f);
        cameraTransform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
    }

    public void DisableControl()
    {
        controlEnabled = false;
    }

    public void EnableControl()
    {
        controlEnabled = true;
    }
}
