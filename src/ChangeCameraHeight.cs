/*
 * At Start, sets the follow height of the camera tagged MainCamera to newYPos.
 */
using UnityEngine;

public class ChangeCameraHeight : MonoBehaviour
{
    GameObject mainCamera;
    public float newYPos;


    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainCamera.GetComponent<dg_simpleCamFollow>().yPos = newYPos;
    }
}
