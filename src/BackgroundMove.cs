/*
 * While Return is held and the background's x stays above moveRestrictx, slides the background
 * left by moveSpeed each physics step.
 */
using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    public float moveSpeed;
    public float moveRestrictx;
    void Start()
    {
        
    }
    private void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.Return)&& transform.position.x > moveRestrictx)
        {
            transform.Translate(Vector3.left * moveSpeed);
        }        
    }
}
