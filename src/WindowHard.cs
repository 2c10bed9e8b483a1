/*
 * Breaks a window in stages under fast hits from objects tagged Cap, counting them in impactCount,
 * which is never reset. Two such hits swap in damaged sprites. The third hit and every later one
 * clears the sprite, makes the window's box a trigger so the cap passes through, and scatters the
 * fragment bodies.
 */
using UnityEngine;

public class WindowHard : MonoBehaviour
{
    public Sprite[] sprites;
    //窗户碎片碰撞判定
    public PolygonCollider2D[] windowColliders;
    //窗口钢体（开启动力便可拥有重力）
    public Rigidbody2D[] windowRgs;

    //冲击计数
    private int impactCount;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Cap"))
        {
            if (collision.relativeVelocity.magnitude > 4f)
            {
                impactCount++;

                if (impactCount > 2)
                {
                    Debug.Log("大于2");
                    //把窗口贴身设为空
                    GetComponent<SpriteRenderer>().sprite = null;

                    //把窗口碰撞体触发器设为真，因为要实现穿过
                    GetComponent<BoxCollider2D>().isTrigger = true;

                    //遍历窗口碎片碰撞判定数组
                    foreach (PolygonCollider2D windowCollider in windowColliders)
                    {
                        windowCollider.isTrigger = false;

                        // The body loop sits inside the collider loop, so each fragment body gets
                        // one random push per entry in windowColliders.
                        foreach (Rigidbody2D windowRg in windowRgs)
                        {
                            windowRg.bodyType = RigidbodyType2D.Dynamic;
                            Debug.Log("动力学");
                            windowRg.AddForce(new Vector2(Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
                        }
                    }
                }
                else
                {
                    // impactCount is 1 or 2 here, so the first hit shows sprites[0] and the second
                    // shows sprites[1].
                    GetComponent<SpriteRenderer>().sprite = sprites[impactCount - 1];
                }
            }
        }
    }

}
