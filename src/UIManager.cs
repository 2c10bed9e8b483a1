using UnityEngine;

/// <summary>
/// Holds the drag-power indicator for the bottle controllers.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static GameObject Power;

    private void Awake()
    {
        Power = GameObject.Find("Power");
    }
}
