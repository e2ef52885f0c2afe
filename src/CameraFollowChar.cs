using UnityEngine;

/// <summary>
/// Keeps the camera behind and above the walking character, looking at it.
/// </summary>
public class CameraFollowChar : MonoBehaviour
{
    public Transform target;
    public float distance = 5f;
    public float height = 3f;

    void LateUpdate()
    {
        if (!target)
            return;
        transform.position = target.position - target.forward * distance + Vector3.up * height;
        transform.LookAt(target);
    }
}
