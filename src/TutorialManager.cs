/*
 * While the SinglePlayer is inside, shows g1_active and hides g2_deactive; on exit both are
 * hidden, and this class never shows g2_deactive again.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject g1_active;
    public GameObject g2_deactive;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            g1_active.SetActive(true);
            g2_deactive.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            g1_active.SetActive(false);
            g2_deactive.SetActive(false);
        }
    }
}
