using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public float speed = 8.0f;
    public float distanceFromCamera = 5.0f;

    void Update()
    {
        // Find runs every frame and needs an object named "BladesContainer" in the scene.
        var targetWithOffset = GameObject.Find("BladesContainer").transform.position;
        targetWithOffset.z = distanceFromCamera;
        // Moves towards a viewport-space point, 0 to 1 across the screen, not a world position.
        Vector3 target = Camera.main.ScreenToViewportPoint(targetWithOffset);
        Vector3 pos = Vector3.Lerp(transform.position, target, 1f - Mathf.Exp(-speed * Time.deltaTime));
        transform.position = pos;
    }
}
