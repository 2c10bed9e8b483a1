/*
 * When the SinglePlayer enters, reverses its gravity with gravityScale -1 and sets its minForce to
 * 200.
 */
using UnityEngine;

public class ChangeGravity : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = -1;
            collision.gameObject.GetComponent<PlayerControlSingle>().minForce = 200;
        }
    }
}
