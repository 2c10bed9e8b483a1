/*
 * Plays a timed sequence once at Start. The boxes and the player appear in turn, an arrow flashes
 * before the player is pushed at addPos1, the stab appears, and a second arrow comes before a
 * rightward push of 325. Pressing Space reloads the current scene to replay it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RhthymControll : MonoBehaviour
{
    public GameObject Box1;
    public GameObject Box2;
    public GameObject Player;
    public GameObject Arrow;
    public GameObject Stab;
    public GameObject Arrow2;
    public float time1;
    public float time2;
    public float time3;
    public float time4;
    public Transform addPos1;
    public Vector3 addForce1;

    void Start()
    {
        StartCoroutine(AdvertiseAnim());

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Reloading by build index restarts the scene, and with it this sequence.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

    }

    IEnumerator AdvertiseAnim()
    {
        //等待时间 设置每个物体的出现时间
        yield return new WaitForSeconds(3);
        Box1.SetActive(true);
        yield return new WaitForSeconds(time1);
        Box2.SetActive(true);
        yield return new WaitForSeconds(time2);
        Player.SetActive(true);

        //箭头出现时间
        yield return new WaitForSeconds(time3);
        Arrow.SetActive(true);
        // The arrow stays visible for time3 seconds before the push.
        yield return new WaitForSeconds(time3);
        Arrow.SetActive(false);

        // A force applied off-center at addPos1 both moves and spins the player.
        Player.GetComponent<Rigidbody2D>().AddForceAtPosition(addForce1, addPos1.position);

        //缩回时间
        yield return new WaitForSeconds(time3);
        Stab.SetActive(true);

       

        //新的箭头
        yield return new WaitForSeconds(time3);
        Arrow2.SetActive(true);
        yield return new WaitForSeconds(time4);

        Player.GetComponent<Rigidbody2D>().AddForce(new Vector3(325, 0, 0));
        Arrow2.SetActive(false);
    }

}
