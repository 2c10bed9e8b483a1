using UnityEngine;

/// <summary>
/// Holds a body reference but has no behaviour of its own.
/// </summary>
public class SyncSinglePlayer : MonoBehaviour
{
    public Rigidbody2D rg;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
