/*
 * Destroys whatever reaches it, except objects tagged Cap in solid collisions and objects tagged
 * Glass entering its trigger.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.CompareTag("Cap"))
        {
            Destroy(collision.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.gameObject.CompareTag("Glass"))
        {
            Destroy(collision.gameObject);
        }
    }
}
