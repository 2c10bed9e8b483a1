/*
 * Carries the player on this platform only when they land from above, i.e. their y exceeds the
 * platform's y plus offset. Update then drops the link once the vertical gap shrinks below 0.41.
 * For example, with the platform at y 0 and offset 0.3, a player at 0.5 is parented and released
 * at 0.4.
 */
using UnityEngine;


public class PlayerOnMovePlatform : MonoBehaviour
{
    bool isStartCheckStuck = false;
    GameObject player;
    public float offset;
    public PlayerControlSingle PlayerControlSingle;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("SinglePlayer");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // This local shadows the field; here it is only whatever hit the platform.
        GameObject player = collision.gameObject;
        if (player.tag == "SinglePlayer" && player.transform.position.y > transform.position.y+offset)
        {
            collision.collider.transform.SetParent(transform);
            isStartCheckStuck = true;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "SinglePlayer")
        {
            collision.collider.transform.SetParent(null);
            isStartCheckStuck = false;
        }
    }
    
    private void Update()
    {
        if (isStartCheckStuck &&Mathf.Abs(player.transform.position.y- transform.position.y)< 0.41f)
        {
            player.transform.SetParent(null);
            isStartCheckStuck = false;
        }
    }
}
