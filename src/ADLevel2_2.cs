/*
 * Shows the four player objects in turn from one coroutine started in Start. Player1 appears three
 * seconds in, and each later one appears `time` seconds after the one before. For example, with
 * time = 2 they appear at 3, 5, 7 and 9 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADLevel2_2 : MonoBehaviour
{
    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;
    public GameObject Player4;
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Rhythm());
    }

    IEnumerator Rhythm()
    {
        yield return new WaitForSeconds(3);
        Player1.SetActive(true);
        yield return new WaitForSeconds(time);
        Player2.SetActive(true);
        yield return new WaitForSeconds(time);
        Player3.SetActive(true);
        yield return new WaitForSeconds(time);
        Player4.SetActive(true);
    }
}
