/*
 * Spawns a prefab first after spawnTime and then every repeatTime, pushes it with a random force,
 * and destroys it after destroyTime. Each force axis is drawn on its own from its min-max range.
 * The destroy coroutine runs on this spawner, so it stops if this object is disabled first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnVolleyball : MonoBehaviour
{
    public GameObject volleyballPrefab;
    public Transform spawnPos;
    public float spawnTime;
    public float repeatTime;
    public float destroyTime;
    public float forceValueXmin;
    public float forceValueXmax;
    public float forceValueYmin;
    public float forceValueYmax;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("Spawn", spawnTime, repeatTime);
    }
    void Spawn()
    {
        GameObject volleyball = Instantiate(volleyballPrefab, spawnPos.position, Quaternion.identity);
        volleyball.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(forceValueXmin, forceValueXmax), Random.Range(forceValueYmin, forceValueYmax)));
        StartCoroutine(WaitToDestroy(volleyball));
    }
    IEnumerator WaitToDestroy(GameObject go)
    {
        yield return new WaitForSeconds(destroyTime);
        Destroy(go);
    }
}
