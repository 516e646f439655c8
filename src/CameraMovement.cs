/*
 * Turns this object about the vertical axis while xMovement is nonzero, keeping the summed angle
 * yRotation within -190 to 190 degrees.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float mouseSensitivity = 100f;
    public float yRotation;
    public int xMovement;
    public Transform cameraTransform;
    public FixedJoystick joystick;
    public bool lockMouse;

    void Update()
    {
        float mouseX = xMovement * mouseSensitivity * Time.deltaTime;
        yRotation -= mouseX;

        yRotation = Mathf.Clamp(yRotation, -190f, 190f);
        transform.rotation = Quaternion.Euler(0f, -yRotation, 0f);

        // The clamp runs after use, so an out-of-range value from Right or Left acts for one frame
        // before becoming 1 or -1.
        if (xMovement > 1)
        {
            xMovement = 1;
        }
        if (xMovement < -1)
        {
            xMovement = -1;
        }
    }

    public void Right(int x)
    {
        xMovement = x;
    }

    public void Left(int x)
    {
        xMovement = x;
    }
}
