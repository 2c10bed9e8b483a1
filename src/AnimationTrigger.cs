/*
 * Turns this object's Animator on while a collider tagged SinglePlayer is inside its trigger, and
 * off again when that collider leaves.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            GetComponent<Animator>().enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            GetComponent<Animator>().enabled = false;
        }
    }
}
