/*
 * Eases this object toward the mouse pointer, distanceFromCamera units in front of the camera.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    public float speed = 8.0f;
    public float distanceFromCamera = 5.0f;

    void Update()
    {
        Vector3 mouse = Input.mousePosition;
        mouse.z = distanceFromCamera;
        Vector3 target = Camera.main.ScreenToWorldPoint(mouse);
        // Closes 1 − e^(−speed·dt) of the gap each frame: about 12% at speed 8 and 60 fps.
        Vector3 pos = Vector3.Lerp(transform.position, target, 1f - Mathf.Exp(-speed * Time.deltaTime));
        transform.position = pos;
    }
}
