/*
 * Slides addPosition around a closed loop of bottlePoints, one waypoint at a time, steered by the
 * horizontal direction of the right joystick. LateUpdate calls AdjustDirectionThird each frame,
 * which picks MoveClockwise or MoveAntiClockwise. Each of these advances `index` only once the
 * current target point is reached. The two movers share `index`, so changing direction in mid-path
 * changes which waypoint is the target.
 */
using UnityEngine;

public class AddForcePoint : MonoBehaviour
{
    public Transform[] bottlePoints; 
    public GameObject addPosition;
    public float speed;
    /// <summary>
    /// Start places addPosition on bottlePoints[2], so the array needs at least three points.
    /// </summary>
    int index = 2;
    RightJoystick rightJoystick;

    void Start()
    {
        addPosition.transform.position = bottlePoints[index].position;
        rightJoystick = GameObject.FindGameObjectWithTag("RightJoystick").GetComponent<RightJoystick>();
    }
    void LateUpdate()
    {
        AdjustDirectionThird();
    }
    /// <summary>
    /// Moves a speed-scaled step per frame toward bottlePoints[index]; once within 0.01 it advances
    /// index, wrapping from the last point to 0 (with 4 points, 3 becomes 0).
    /// </summary>
    public void MoveClockwise()
    {
        // After MoveAntiClockwise, index can equal Length; this maps it back to 0 before indexing.
        index = index >= bottlePoints.Length ? 0 : index;
        if(Vector3.Distance(addPosition.transform.position, bottlePoints[index].position) > 0.01f)
        {
            Debug.DrawLine(bottlePoints[index].position, addPosition.transform.position);
            addPosition.transform.Translate((bottlePoints[index].position - addPosition.transform.position).normalized * Time.deltaTime * speed, Space.World);
            return;
        }
        index = index == bottlePoints.Length - 1 ? 0 : index + 1;
    }
    /// <summary>
    /// Mirror of MoveClockwise that targets bottlePoints[index - 1], so index runs from 1 to
    /// Length; with 4 points, reaching point 0 (index 1) resets index to 4, targeting point 3.
    /// </summary>
    public void MoveAntiClockwise()
    {
        index = index <= 0 ? bottlePoints.Length : index;
        if (Vector3.Distance(addPosition.transform.position, bottlePoints[index - 1].position) > 0.01f)
        {
            Debug.DrawLine(bottlePoints[index - 1].position, addPosition.transform.position);
            addPosition.transform.Translate((bottlePoints[index - 1].position - addPosition.transform.position).normalized * Time.deltaTime * speed, Space.World);
            return;
        }
        index = index > 1 ? -- index : bottlePoints.Length;
    }
    /// <summary>
    /// Chooses a direction from the sign of the joystick x and the sign of the parent's rotation
    /// quaternion z; isAddPositionXLargerThan of 1 inverts the mapping used for 0, and other values
    /// or a zero x move nothing.
    /// </summary>
    public void AdjustDirection()
    {
        GameObject goParent = transform.parent.gameObject;
        if (RightJoystick.isAddPositionXLargerThan == 0)
        {
            if (rightJoystick.Direction.x > 0 && goParent.transform.rotation.z < 0)
            {
                MoveAntiClockwise();
                Debug.Log("1");
            }
            else if (rightJoystick.Direction.x > 0 && goParent.transform.rotation.z > 0)
            {
                MoveClockwise();
                Debug.Log("2");
            }
            else if (rightJoystick.Direction.x < 0 && goParent.transform.rotation.z < 0)
            {
                MoveClockwise();
                Debug.Log("3");
            }
            else if (rightJoystick.Direction.x < 0 && goParent.transform.rotation.z > 0)
            {
                MoveAntiClockwise();
                Debug.Log("4");
            }
        }
        else if (RightJoystick.isAddPositionXLargerThan == 1)
        {
            if (rightJoystick.Direction.x > 0 && goParent.transform.rotation.z < 0)
            {
                MoveClockwise();
                Debug.Log("5");
            }
            else if (rightJoystick.Direction.x > 0 && goParent.transform.rotation.z > 0)
            {
                MoveAntiClockwise();
                Debug.Log("6");
            }
            else if (rightJoystick.Direction.x < 0 && goParent.transform.rotation.z < 0)
            {
                MoveAntiClockwise();
                Debug.Log("7");
            }
            else if (rightJoystick.Direction.x < 0 && goParent.transform.rotation.z > 0)
            {
                MoveClockwise();
                Debug.Log("8");
            }
        }

    }
    /// <summary>
    /// Like AdjustDirection without the flag: a positive parent quaternion z maps right to
    /// clockwise, a negative one reverses it, and a zero z moves nothing.
    /// </summary>
    public void AdjustDirectionSecond()
    {
        GameObject goParent = transform.parent.gameObject;
        if (goParent.transform.rotation.z > 0)
        {
            if (rightJoystick.Direction.x > 0)
            {
                MoveClockwise();
            }
            else if (rightJoystick.Direction.x < 0)
            {
                MoveAntiClockwise();
            }
        }
        else if (goParent.transform.rotation.z < 0)
        {
            if (rightJoystick.Direction.x > 0)
            {
                MoveAntiClockwise();
            }
            else if (rightJoystick.Direction.x < 0)
            {
                MoveClockwise();
            }
        }
    }
    /// <summary>
    /// A positive joystick x moves anticlockwise and a negative x moves clockwise; a zero x leaves
    /// addPosition where it is.
    /// </summary>
    public void AdjustDirectionThird()
    {
        if (rightJoystick.Direction.x > 0)
        {
            MoveAntiClockwise();
        }
        else if (rightJoystick.Direction.x < 0)
        {
            MoveClockwise();
        }
    }
}
