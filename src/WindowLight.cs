/*
 * Shatters a window when a Cap object hits it faster than 5, when a Stab object touches it, or
 * when it meets a Border, and a Block contact destroys it. Shattering makes the window's box a
 * trigger and turns the fragment bodies dynamic, then spins them with off-centre random forces.
 * Leaving a Block resets the assigned cap's speed to a fixed value while keeping its direction.
 */
using UnityEngine;

public class WindowLight : MonoBehaviour
{
    public PolygonCollider2D[] windowColliders;
    public Rigidbody2D[] windowRgs;
    public GameObject cap;
    public GameObject breakSound;

    //保持的cap速度大小
    float capRgVelocityMag = 2.48f;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // && binds tighter than ||, so a Cap must be faster than 5 while a Stab breaks the window
        // at any speed.
        if (collision.gameObject.CompareTag("Cap") && collision.relativeVelocity.magnitude > 5 ||
            collision.gameObject.CompareTag("Stab")
            )
        {
            GetComponent<BoxCollider2D>().isTrigger = true;

            //开碎裂声
            breakSound.SetActive(true);

            foreach (Rigidbody2D windowRg in windowRgs)
            {
                windowRg.bodyType = RigidbodyType2D.Dynamic;

                foreach (PolygonCollider2D windowCollider in windowColliders)
                {
                    // A push at a point up to 3 units from the body adds spin as well as motion,
                    // and the inner loop repeats it, so each body gets windowColliders.Length
                    // pushes.
                    windowRg.AddForceAtPosition(new Vector2(Random.Range(-30f, 30f), Random.Range(-30f, 30f)),
                                                new Vector3(windowRg.transform.position.x + Random.Range(-3f, 3f),
                                                            windowRg.transform.position.y + Random.Range(-3f, 3f),
                                                            0f));

                    // Fragment colliders become triggers, so the pieces fly through other
                    // colliders instead of striking them.
                    windowCollider.isTrigger = true;
                }
            }
        }

        if (collision.gameObject.CompareTag("Block"))
        {
            Debug.Log("打砖块碰撞");
            Destroy(gameObject);
        }

        if (collision.gameObject.CompareTag("Border"))
        {
            // This is the same scattering as above, but the break sound is not turned on.
            GetComponent<BoxCollider2D>().isTrigger = true;

            foreach (Rigidbody2D windowRg in windowRgs)
            {
                windowRg.bodyType = RigidbodyType2D.Dynamic;

                foreach (PolygonCollider2D windowCollider in windowColliders)
                {
                    windowRg.AddForceAtPosition(new Vector2(Random.Range(-30f, 30f), Random.Range(-30f, 30f)),
                                                new Vector3(windowRg.transform.position.x + Random.Range(-3f, 3f),
                                                            windowRg.transform.position.y + Random.Range(-3f, 3f),
                                                            0f));

                    windowCollider.isTrigger = true;
                }
            }
        }

    }

    /// <summary>
    /// 离开砖块碰撞后，把cap的速度大小恢复为保持的数值
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            // Only the speed changes: a velocity of (3,4) normalizes to (0.6,0.8) and becomes
            // about (1.49,1.98).
            cap.GetComponent<Rigidbody2D>().velocity = capRgVelocityMag * cap.GetComponent<Rigidbody2D>().velocity.normalized;
        }
    }
}
