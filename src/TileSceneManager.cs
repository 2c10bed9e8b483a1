using UnityEngine;
using Photon.Pun;

public class TileSceneManager : MonoBehaviour
{
    private void Start()
    {
        // Every client running this scene spawns its own networked bottle, at x between -15 and
        // -9.
        PhotonNetwork.Instantiate("_SPBottle",new Vector3(Random.Range(-9f,-15f),-25,0),Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
