/*
 * A MonoBehaviour whose only member is the shared static float basicForce.
 */
using UnityEngine;

public class FloatingJoystick : MonoBehaviour
{
    public static float basicForce;
}
