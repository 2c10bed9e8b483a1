/*
 * Puts the player and main camera at the checkpoint whose index was saved as SavedLevelPos, which
 * is 0 when nothing is saved. The camera also takes the checkpoint's z.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public Transform[] checkPoints;
    GameObject playerCamera;
    // Start is called before the first frame update
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("SinglePlayer");
        playerCamera = GameObject.FindGameObjectWithTag("MainCamera");
        player.transform.position = checkPoints[PlayerPrefs.GetInt("SavedLevelPos")].position;
        playerCamera.transform.position = checkPoints[PlayerPrefs.GetInt("SavedLevelPos")].position;

    }
}
