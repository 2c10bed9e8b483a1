/*
 * Fires bottle caps on a timer. Each launch makes the current cap dynamic and solid, pushes it
 * from bottom toward top, removes it ten seconds later, and spawns the next cap at spawnPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BottleAutoFire : MonoBehaviour
{

    public float maxFocre;
    public float minForce;

    public Transform bottom;
    public Transform top;
    public Transform spawnPos;       
    public GameObject capOrignal;
    public GameObject capPrefab;    
    public float intervalTime;      
    public Rigidbody2D capRg;       
    public BoxCollider2D capCd;

    public bool isLevel3;


    void Start()
    {
        InvokeRepeating("LaunchCap", 2f, intervalTime);
    }

    public void LaunchCap()
    {
        // The vector is not normalized, so the force grows with the distance from bottom to top.
        Vector2 vector = top.position - bottom.position;

        //BODY下落模式
        capRg.bodyType = RigidbodyType2D.Dynamic;

        //碰撞体开启
        capCd.isTrigger = false;

        //给物体加力
        capRg.AddForce(vector * UnityEngine.Random.Range(minForce , maxFocre));

        StartCoroutine(DestroyCap(capRg.gameObject));

        InstantiateNext();
    }

    void InstantiateNext()
    {
        //创建物体
        GameObject go = Instantiate(capPrefab , this.gameObject.transform);

        //将生成的物体位置、旋转设置为生成点的位置、旋转
        go.transform.localPosition = spawnPos.localPosition;
        go.transform.localRotation = spawnPos.localRotation;

        // The cap is spawned under this transform so its local values match spawnPos, then
        // detached so it moves freely.
        go.transform.SetParent(null);


        // The next LaunchCap call fires the cap these fields now refer to.
        capRg = go.GetComponent<Rigidbody2D>();
        capCd = go.GetComponent<BoxCollider2D>();
    }
    
    IEnumerator DestroyCap(GameObject go)
    {
        yield return new WaitForSeconds(10);
        Destroy(go);
    }
}
