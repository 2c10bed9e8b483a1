/*
 * Makes the tagged player heavier while something tagged WaterIndicator stays in this trigger, and
 * lighter again once it is out. While in water, mass grows by 0.005 per physics step up to just
 * under 4, e.g. 600 steps take it from 1 to 4. Out of water, Update takes 0.005 off each frame
 * while mass is at least 1, so it can settle slightly below 1.
 */
using UnityEngine;

public class BottleSink : MonoBehaviour
{
    GameObject player;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("SinglePlayer");
    }

    
    private void OnTriggerExit2D(Collider2D collision)
    {
        // The flag is cleared by the player leaving, but it is set by a WaterIndicator object
        // staying inside.
        if (collision.gameObject.tag == "SinglePlayer")
        {
            Debug.Log("跳出水面");
            player.GetComponent<PlayerControlSingle>().isInWater = false;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "WaterIndicator")
        {
            player.GetComponent<PlayerControlSingle>().isInWater = true;
            Debug.Log("进水了");
            if (player.GetComponent<Rigidbody2D>().mass < 4f && player.GetComponent<PlayerControlSingle>().isInWater)
            {
                Debug.Log("增加重量");
                player.GetComponent<Rigidbody2D>().mass += 0.005f;
            }
        }
    }
    private void Update()
    {
        if (player.GetComponent<Rigidbody2D>().mass >= 1f && !player.GetComponent<PlayerControlSingle>().isInWater)
        {
            player.GetComponent<Rigidbody2D>().mass -= 0.005f;
        }
    }
}
