/*
 * Stops the Rigidbody2D of whatever enters this trigger and shows TMP; the entering object needs a
 * Rigidbody2D.
 */
using UnityEngine;

public class ADLevel3_2 : MonoBehaviour
{
    Vector2 v;
    public GameObject TMP;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        TMP.SetActive(true);
    }
}
