/*
 * Deactivates its own GameObject whenever DisableMask is called.
 */
using UnityEngine;

public class StartUpMask : MonoBehaviour
{
    public void DisableMask()
    {
        gameObject.SetActive(false);
    }
}
