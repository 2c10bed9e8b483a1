/*
 * Lets the player drag a sprung body with the mouse within maxDis of rightPos and, on release,
 * frees it from its spring so it flies off.
 */
using UnityEngine;

public class PlayerDrag : MonoBehaviour
{
    bool isClick = false;
    public Transform rightPos;
    Transform originalPos;
    public float maxDis = 3;
    SpringJoint2D sp;
    Rigidbody2D rg;
    private void Awake()
    {
        sp = GetComponent<SpringJoint2D>();
        rg = GetComponent<Rigidbody2D>();
    }
    private void OnMouseDown()
    {
        isClick = true;
        // Kinematic while held so the body follows the cursor instead of physics.
        rg.isKinematic = true;
        originalPos = rightPos;

    }
    private void OnMouseUp()
    {
        isClick = false;
        rg.isKinematic = false;

        // The spring acts for 0.1 seconds after release before Fly turns it off, giving the body
        // its launch.
        Invoke("Fly", 0.1f);
    }
    private void Update()
    {
        if (isClick)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ScreenToWorldPoint with the mouse's zero depth yields the camera's z; this shifts it
            // back to z = 0.
            transform.position += new Vector3(0, 0, -Camera.main.transform.position.z);
            // Past maxDis the body is pulled back along the same direction: with maxDis 3, a
            // cursor 5 units away places it 3 units out.
            if (Vector3.Distance(transform.position, originalPos.position) > maxDis)
            {
                var tempPos = (transform.position - originalPos.position).normalized;

                tempPos *= maxDis;
                transform.position = tempPos + originalPos.position;
                Debug.Log(">");
            }
        }
    }
    void Fly()
    {
        sp.enabled = false;
    }
}
