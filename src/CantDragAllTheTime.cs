using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CantDragAllTheTime : MonoBehaviour
{
    private BoxCollider2D ncollider2D;

    void Start()
    {
        ncollider2D = GameObject.FindGameObjectWithTag("SinglePlayer").GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// After a drag ends, the player's collider is off for 0.5 seconds.
    /// </summary>
    private void OnMouseUp()
    {
        StartCoroutine(br());
        ncollider2D.enabled = false;
    }

    IEnumerator br()
    {
        yield return new WaitForSeconds(0.5f);
        ncollider2D.enabled = true;
    }
}
