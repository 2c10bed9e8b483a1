/*
 * Quits the application; in the Unity editor this call has no effect.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public void QuitApplication()
    {
        Application.Quit();
    }
}
