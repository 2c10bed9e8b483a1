using UnityEngine;

public class MoveBackground : MonoBehaviour
{
    private GameObject player;
    public float ratio;
    private Vector2 velocity;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("SinglePlayer");
    }

    // Update is called once per frame
    void Update()
    {
        velocity = player.GetComponent<Rigidbody2D>().velocity;
        // The background moves by player velocity × ratio every frame without deltaTime, so its
        // speed depends on frame rate.
        transform.Translate(new Vector3(velocity.x * ratio ,0,0));
        
    }
}
