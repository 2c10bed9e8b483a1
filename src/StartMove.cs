/*
 * When the SinglePlayer enters, enables each listed HammerMove, so its Start runs and launches the
 * hammer if allowFly is set.
 */
using UnityEngine;

public class StartMove : MonoBehaviour
{
    public GameObject[] MoveHammer;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            foreach(var item in MoveHammer)
            {
                item.GetComponent<HammerMove>().enabled = true;
            }
        }
    }
}
