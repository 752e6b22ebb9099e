/*
 * Eases this object toward the object named BladesContainer, using the same exponential smoothing
 * as FollowMouse.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public float speed = 8.0f;
    public float distanceFromCamera = 5.0f;

    void Update()
    {
        // Found by name every frame; GameObject.Find sees only active objects.
        var targetWithOffset = GameObject.Find("BladesContainer").transform.position;
        targetWithOffset.z = distanceFromCamera;
        // The container's world position, at z = distanceFromCamera, is the target.
        Vector3 target = targetWithOffset;
        Vector3 pos = Vector3.Lerp(transform.position, target, 1f - Mathf.Exp(-speed * Time.deltaTime));
        transform.position = pos;
    }
}
