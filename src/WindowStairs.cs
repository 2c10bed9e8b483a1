/*
 * Can move a window back and forth forever with a DOTween sequence, and breaks it apart when a Cap
 * object hits it hard enough. Breaking kills the tween so it stops driving the transform, then
 * lets the whole window fall under gravity and scatters its fragment bodies.
 */
using UnityEngine;
using DG.Tweening;

public class WindowStairs : MonoBehaviour
{
    //若下落时被碰到，也散开（散开后，有碰撞之后还是有重新碰撞各块判定的过程，），否则下落

    public PolygonCollider2D[] windowColliders;
    public Rigidbody2D[] windowRgs;
    public Transform tarPos;
    public float time;
    public bool isOnStartMove;

    //动画序
    private Sequence windowStairMove;

    private void Start()
    {
        if (isOnStartMove)
        {
            // The doubled steps act as pauses, because each repeat starts where the previous step
            // ended. The return target is transform.position read now, at the start point. One
            // cycle is move, wait, return, wait, taking 4 * time seconds, and SetLoops(-1) repeats
            // it without end.
            windowStairMove = DOTween.Sequence();
            windowStairMove.
                Append( transform.DOMove(tarPos.position, time)
                .SetEase(Ease.Linear))
                .Append( transform.DOMove(tarPos.position, time)
                .SetEase(Ease.Linear))
                .Append(transform.DOMove(transform.position, time)
                .SetEase(Ease.Linear))
                .Append(transform.DOMove(transform.position, time)
                .SetEase(Ease.Linear))
                .SetLoops(-1);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Cap"))
        {
            // The tween exists only when isOnStartMove is set; a still window has none to kill.
            if (collision.relativeVelocity.magnitude > 99999f)
            {
                windowStairMove?.Kill();
                // The window's own outline becomes a trigger, so only the fragment colliders set
                // solid below still collide.
                GetComponent<PolygonCollider2D>().isTrigger = true;
                //变成动力学
                GetComponent<Rigidbody2D>().gravityScale = 1;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

                foreach (PolygonCollider2D windowCollider in windowColliders)
                {
                    windowCollider.isTrigger = false;

                    // Because of the nested loops, each fragment body is pushed once per entry in
                    // windowColliders.
                    foreach (Rigidbody2D windowRg in windowRgs)
                    {
                        windowRg.bodyType = RigidbodyType2D.Dynamic;
                        windowRg.AddForce(new Vector2(Random.Range(-20f, 20f), Random.Range(-20f, 20f)));
                    }
                }
            }
        }
    }

}
