/*
 * When the SinglePlayer enters, freezes its rotation; the assignment replaces all of its other
 * constraints.
 */
using UnityEngine;

public class RestrictRotation : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            collision.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }
}
