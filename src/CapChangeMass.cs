/*
 * Adds 0.02 to this body's mass on every physics step it overlaps a Water trigger, with no upper
 * limit.
 */
using UnityEngine;

public class CapChangeMass : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Water")
        {
            GetComponent<Rigidbody2D>().mass += 0.02f;
        }
    }
}
