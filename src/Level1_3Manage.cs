/*
 * From two seconds on, spawns a bottle at transformPos every two seconds, tilted by a random 0 to
 * 180 degrees.
 */
using UnityEngine;

public class Level1_3Manage : MonoBehaviour
{
    public GameObject bottle;
    public Transform transformPos;

    void Start()
    {
        InvokeRepeating("Spawn",2,2);
    }

    public void Spawn()
    {
        Instantiate(bottle, transformPos.position, Quaternion.Euler(0, 0, Random.Range(0f,180f)));
    }
}
