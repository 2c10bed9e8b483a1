/*
 * Mirrors or copies the player's local z rotation onto this object each frame. For example, a z of
 * 30 with Positive set to -1 gives -30, read back as 330.
 */
using UnityEngine;

public class SameBehaviour : MonoBehaviour
{
    public GameObject Player;
    public GameObject Power;
    public int Positive = 1;
    public Vector3 addedForce;
    private Vector3 pressPos;
    private Vector3 upPos;
    private float distance;
    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = new Vector3(0,0, Positive * Player.transform.localEulerAngles.z);
    }
}
