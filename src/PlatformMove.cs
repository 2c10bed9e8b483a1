/*
 * Loops a linear tween forever between targetPos1 and the position the object has at Start. It
 * spends duration on each leg and holds for waitTime at each end, both 2 seconds by default.
 */
using UnityEngine;
using DG.Tweening;

public class PlatformMove : MonoBehaviour
{
    public Transform targetPos1;
    public float waitTime=2;
    public float duration =2;
    public Transform targetPos2;
    // Start is called before the first frame update
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOMove(targetPos1.position, duration).SetEase(Ease.Linear));
        mySequence.Append(transform.DOMove(targetPos1.position, waitTime).SetEase(Ease.Linear));
        mySequence.Append(transform.DOMove(transform.position, duration).SetEase(Ease.Linear));
        mySequence.Append(transform.DOMove(transform.position, waitTime).SetEase(Ease.Linear));
        mySequence.SetLoops(-1);
    }
}
