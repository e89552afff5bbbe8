using UnityEngine;

/// <summary>
/// Turns the kill-target player's view with the mouse: yaw on body, pitch on this object (the view),
/// clamped to maxPitch either way. Both build on the current angles, so a view turned by other code
/// stays turned.
/// </summary>
public class MouseLook : MonoBehaviour
{
    public Transform body;
    public float sensitivityX = 10f;
    public float sensitivityY = 10f;
    public float maxPitch = 60f;

    private void Update()
    {
        body.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);

        float pitch = transform.localEulerAngles.x;
        // Euler angles come as 0..360; looking up is 270..360, that is -90..0.
        if (pitch > 180) pitch -= 360;
        pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * sensitivityY, -maxPitch, maxPitch);
        transform.localEulerAngles = new Vector3(pitch, transform.localEulerAngles.y, transform.localEulerAngles.z);
    }
}
