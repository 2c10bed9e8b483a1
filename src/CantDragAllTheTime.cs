/*
 * Releasing the mouse on this object disables the SinglePlayer's BoxCollider2D, and a coroutine
 * re-enables it half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CantDragAllTheTime : MonoBehaviour
{
    private BoxCollider2D playerCollider;

    void Start()
    {
        playerCollider = GameObject.FindGameObjectWithTag("SinglePlayer").GetComponent<BoxCollider2D>();
    }

    private void OnMouseUp()
    {
        // The coroutine's half-second wait makes the re-enable happen after the disable below.
        StartCoroutine(EnableColliderAgain());
        playerCollider.enabled = false;
    }

    IEnumerator EnableColliderAgain()
    {
        yield return new WaitForSeconds(0.5f);
        playerCollider.enabled = true;
    }
}
