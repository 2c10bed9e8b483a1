/*
 * Resets the cap's speed to 2.48 whenever it leaves a Block, keeping its direction. For example,
 * velocity (3,4) becomes (1.488,1.984), and a zero velocity stays zero.
 */
using UnityEngine;

public class MaintainSpeed : MonoBehaviour
{
    public GameObject cap;
    private float capRgVelocityMag = 2.48f;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Block")
        {
            Debug.Log("打砖块碰撞");
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Block")
        {
            cap.GetComponent<Rigidbody2D>().velocity = capRgVelocityMag * cap.GetComponent<Rigidbody2D>().velocity.normalized;
        }
    }
}
