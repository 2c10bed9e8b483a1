/*
 * Loops a linear tween forever: move to targetPos1 over duration, hold there for waitTime, then
 * return and hold again.
 */
using UnityEngine;
using DG.Tweening;
public class MoveAndStop : MonoBehaviour
{
    public Transform targetPos1;
    public float duration;
    public float waitTime;

    // Start is called before the first frame update
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMove(targetPos1.position, duration).SetEase(Ease.Linear));
        mySequence.Append(transform.DOMove(targetPos1.position, waitTime).SetEase(Ease.Linear));
        // transform.position is read here in Start, so the return target is the starting position,
        // not wherever the object is later.
        mySequence.Append(transform.DOMove(transform.position, duration).SetEase(Ease.Linear));
        mySequence.Append(transform.DOMove(transform.position, waitTime).SetEase(Ease.Linear));
        mySequence.SetLoops(-1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
