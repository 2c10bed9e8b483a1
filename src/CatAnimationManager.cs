/*
 * Switches the Animator triggers on contact events. The first TilePlatform contact starts walking,
 * and it fires only once because isGround is then cleared. Player contact goes to static, and a
 * Stab stops the CatMovement component, freezes the body as kinematic and plays Die. Eaten Fish
 * triggers are destroyed and counted.
 */
using UnityEngine;

public class CatAnimationManager : MonoBehaviour
{
    private bool isGround = true;
    private Animator catAnimator;
    public Sprite[] sprites;
    public int eatFishCount;
    // Start is called before the first frame update
    void Start()
    {
        catAnimator = GetComponent<Animator>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "TilePlatform" && isGround)
        {
            isGround = false;
            catAnimator.SetTrigger("Walk");
        }
        if (collision.gameObject.tag == "SinglePlayer")
        {
            catAnimator.ResetTrigger("Walk");
            catAnimator.SetTrigger("Static");
        }
        if (collision.gameObject.tag == "Stab")
        {
            GetComponent<CatMovement>().allowCatMove = false;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            catAnimator.ResetTrigger("Walk");
            catAnimator.SetTrigger("Die");
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Fish")
        {
            eatFishCount ++;
            Destroy(collision.gameObject);
            // From the fourth fish on, every fish eaten fires Overweight again.
            if (eatFishCount >= 4)
            {
                catAnimator.SetTrigger("Overweight");
            }
        }
    }
}
