using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: Direction is the pointer's offset from the stick's centre over range, at most
/// 1 long, and zero once released.
/// </summary>
public class RightJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public static int isAddPositionXLargerThan;
    public float range = 100;
    public Vector2 Direction;

    public void OnDrag(PointerEventData eventData)
    {
        Direction = Vector2.ClampMagnitude((eventData.position - (Vector2)transform.position) / range, 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Direction = Vector2.zero;
    }
}
