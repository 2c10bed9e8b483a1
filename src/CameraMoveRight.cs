/*
 * When the SinglePlayer enters, moves the parent to three units right of this trigger's x,
 * linearly over 1.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class CameraMoveRight : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            transform.parent.DOMoveX(transform.position.x + 3, 1.5f).SetEase(Ease.Linear);
        }
    }
}
