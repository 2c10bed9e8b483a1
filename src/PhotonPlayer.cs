/*
 * Spawns the owning client's bottle and the destination marker when the player object starts. The
 * colour and the spawn point both come from the room's player count at that moment. For example,
 * with 2 players the prefab is "Purple" at spawnPoints[1]. At 5 or more players nothing spawns.
 * The destination uses spawnPoints[4], so GameSetUp.GS must hold at least five points.
 */
using Photon.Pun;
using System.IO;
using UnityEngine;

public class PhotonPlayer : MonoBehaviour
{
    private PhotonView PV;
    public GameObject myAvatar;
    string[] spawnedPlayer = {"Orange", "Purple", "Blue", "Yellow"};
    public GameObject Destination;
    void Start()
    {
        PV = GetComponent<PhotonView>();
        if (PV.IsMine)
        {
            if (PhotonNetwork.CurrentRoom.PlayerCount >= 5)
            {
                Debug.Log("房间已满");
            }
            else
            {
                myAvatar = PhotonNetwork.Instantiate(
                    Path.Combine("BottleSimulator", spawnedPlayer[PhotonNetwork.CurrentRoom.PlayerCount - 1]),
                    GameSetUp.GS.spawnPoints[PhotonNetwork.CurrentRoom.PlayerCount - 1].position,
                    GameSetUp.GS.spawnPoints[PhotonNetwork.CurrentRoom.PlayerCount - 1].rotation);

                Destination = PhotonNetwork.InstantiateRoomObject(
                    Path.Combine("BottleSimulator", "Destination"),
                    GameSetUp.GS.spawnPoints[4].position,
                    GameSetUp.GS.spawnPoints[4].rotation);
            }
        }
    }

}
