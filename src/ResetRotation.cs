/*
 * Catches the SinglePlayer. On entry it snaps the player to Pos, parents it there, copies this
 * object's rotation and stops its motion. On exit it unparents the player and ignores new entries
 * for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResetRotation : MonoBehaviour
{
    public Transform Pos;

    private bool allowSync = true;
    private GameObject go;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer")&&allowSync == true)
        {
            go = collision.gameObject;
            go.transform.position = Pos.position;
            go.transform.SetParent(Pos);
            go.transform.rotation = transform.rotation;

            // Zeroing both velocities keeps the physics body from drifting away from the anchor.
            go.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            go.GetComponent<Rigidbody2D>().angularVelocity = 0;

        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            go.transform.SetParent(null);
            // Blocks the player from being caught again while it is leaving.
            allowSync = false;
            StartCoroutine(WaitAllowSyncTime());
        }
    }


    IEnumerator WaitAllowSyncTime()
    {
        yield return new WaitForSeconds(2f);
        allowSync = true;
    }
}
