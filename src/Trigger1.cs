/*
 * When the player enters this trigger, every object in triggeredItems is activated. Later entries
 * simply activate them again.
 */
using UnityEngine;

public class Trigger1 : MonoBehaviour
{
    public GameObject[] triggeredItems;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "SinglePlayer")
        {
            foreach (GameObject go in triggeredItems)
            {
                go.SetActive(true);
            }
        }
    }
}
