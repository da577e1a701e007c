using UnityEngine;

/// <summary>
/// Camera script: follows the target's x after every frame's movement, and holds still while the
/// player is inside MinBoundCamera.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public static bool isBounded = false;

    void LateUpdate()
    {
        if (!isBounded && target != null)
        {
            transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
        }
    }
}
