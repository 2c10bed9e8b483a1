/*
 * On the player's first touch, plays the getcoin sound, floats the coin up 0.2 units while fading
 * it out over 0.8 seconds, then destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class GetCoin : MonoBehaviour
{
    bool isIn = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isIn && collision.gameObject.CompareTag("SinglePlayer"))
        {
            FindObjectOfType<AudioManager>().Play("getcoin");
            transform.DOMoveY(transform.position.y + 0.2f, 0.8f);
            GetComponent<SpriteRenderer>().DOFade(0, 0.8f).OnComplete(DestroyCoin);
            // Clearing the flag stops repeat pickups during the fade.
            isIn = false;
        }
    }

    /// <summary>
    /// Called once the fade ends.
    /// </summary>
    public void DestroyCoin()
    {
        Destroy(this.gameObject);
    }

    
}
