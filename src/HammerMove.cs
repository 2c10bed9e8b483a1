/*
 * When allowFly is set at Start, gives the body a random spin and a push whose x lies between
 * direction1 and direction2 and whose y lies within 0.25 of zero, both scaled by flySpeed.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class HammerMove : MonoBehaviour
{
    public bool allowFly;
    public float flySpeed;
    public float direction1;
    public float direction2;
    // Start is called before the first frame update
    void Start()
    {
        if (allowFly == true)
        {
            GetComponent<Rigidbody2D>().AddTorque(Random.Range(1, 10));
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(direction1, direction2), Random.Range(-0.25f, 0.25f)) * flySpeed);
        }
    }
}
