/*
 * The first instance enabled becomes GS; later instances do not replace it.
 */
using UnityEngine;

public class GameSetUp : MonoBehaviour
{
    public static GameSetUp GS;
    public Transform[] spawnPoints;


    void OnEnable()
    {
        if(GS == null)
        {
            GS = this;
        }
    }
}
