using UnityEngine;

public class RestrictCamera : MonoBehaviour
{
    GameObject player;
    dg_simpleCamFollow dg_SimpleCamFollow;
    public float xPos;
    // Start is called before the first frame update
    void Start()
    {
        dg_SimpleCamFollow = transform.GetComponent<dg_simpleCamFollow>();
        player = GameObject.FindGameObjectWithTag("SinglePlayer");
    }

    // Update is called once per frame
    void Update()
    {
        // The camera stops following while the player is left of xPos.
        if(player.transform.position.x < xPos)
            dg_SimpleCamFollow.enabled = false;
        else
            dg_SimpleCamFollow.enabled = true;
    }
}
