/*
 * Moves the cat right at catSpeed units per second while allowCatMove is set; touching the
 * SinglePlayer clears the flag, and nothing in this class sets it back.
 */
using UnityEngine;

public class CatMovement : MonoBehaviour
{
    public float catSpeed;
    public bool allowCatMove;

    void Start()
    {
        
    }

    void Update()
    {
        if (allowCatMove)
        {
            transform.Translate(Vector3.right * catSpeed * Time.deltaTime);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            allowCatMove = false;
        }
    }
}
