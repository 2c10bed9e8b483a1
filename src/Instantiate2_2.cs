/*
 * After a two-second delay, spawns a bottle every two seconds near spawnTrans with up to 0.5 units
 * of vertical jitter, throws it left with spin, and destroys it thirty seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Instantiate2_2 : MonoBehaviour
{
    public Transform spawnTrans;
    public GameObject bottlePrefab;

    void Start()
    {
        // The string names this class's own Instantiate method, not Object.Instantiate.
        InvokeRepeating("Instantiate", 2, 2);
    }

    public void Instantiate()
    {
        var go = Instantiate(bottlePrefab);
        go.transform.position = spawnTrans.position + new Vector3(0, Random.Range(-0.5f,0.5f),0);
        go.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1500, 0, 0));
        go.GetComponent<Rigidbody2D>().AddTorque(100);
        StartCoroutine(WaitToDestroy(go));
    }

    IEnumerator WaitToDestroy(GameObject gameObject)
    {
        yield return new WaitForSeconds(30);
        Destroy(gameObject);
    }
}
