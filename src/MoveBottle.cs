using UnityEngine;
using DG.Tweening;
public class MoveBottle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Bobs 0.2 up and back every 0.5 s, forever.
        transform.DOMoveY(transform.position.y + 0.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }
}
