using UnityEngine;

/// <summary>
/// Keeps the camera on its target's x at height yPos; z stays as it is.
/// </summary>
public class dg_simpleCamFollow : MonoBehaviour
{
    public Transform target;
    public float yPos;

    void LateUpdate()
    {
        transform.position = new Vector3(target.position.x, yPos, transform.position.z);
    }
}
