/*
 * Starting after 3 seconds and then every 3 seconds, spawns three copies of the bottle prefab, one
 * at each position. Each copy gets its own random z rotation from 0 to 180 degrees.
 */
using UnityEngine;

public class SingleManage1_1 : MonoBehaviour
{
    public GameObject bottle;
    public Transform bottlePosition1;
    public Transform bottlePosition2;
    public Transform bottlePosition3;

    private void Start()
    {
        InvokeRepeating("SpawnBottle", 3, 3);
    }
    public void SpawnBottle()
    {
        Instantiate(bottle, bottlePosition1.position, Quaternion.Euler(0, 0, Random.Range(0.0f, 180.0f)));
        Instantiate(bottle, bottlePosition2.position, Quaternion.Euler(0, 0, Random.Range(0.0f, 180.0f)));
        Instantiate(bottle, bottlePosition3.position, Quaternion.Euler(0, 0, Random.Range(0.0f, 180.0f)));
    }
    
}
