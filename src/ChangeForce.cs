/*
 * Any collider entering this trigger, not only the player, sets the shared basicForce to 350 and
 * starts the heart animation.
 */
using UnityEngine;

public class ChangeForce : MonoBehaviour
{
    public GameObject heartAnimation;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        FloatingJoystick.basicForce = 350;
        heartAnimation.GetComponent<Animator>().enabled = true;
    }
}
