/*
 * Runs matchmaking and carries it across scenes. Start connects. On reaching the master server the
 * client joins a random room, or creates one if none is free. In the room, the master client loads
 * multiplayerScene, and AutomaticallySyncScene makes the other clients follow. When that scene
 * loads, OnSceneFinishedLoading spawns this client's network player prefab. The same text field
 * shows the connection state first and the player count after joining.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using DG.Tweening;

public class PhotonRoom : MonoBehaviourPunCallbacks, IInRoomCallbacks
{
    #region
    public static PhotonRoom room;
    private PhotonView PV;
    public int currentScene;
    public int multiplayerScene;
    #endregion

    #region UI

    public Text screenTextOnWaitingPlayers;
    public GameObject text_Cancel;

    bool startConnecting = true;

    #endregion
    public RectTransform Panel_WaitingInRoom;

    /// <summary>
    /// The newest instance wins and the earlier one is destroyed, so only one room object survives
    /// scene loads.
    /// </summary>
    void Awake()
    {
        if (PhotonRoom.room == null)
        {
            PhotonRoom.room = this;
        }
        else
        {
            if (PhotonRoom.room != this)
            {
                Destroy(PhotonRoom.room.gameObject);
                PhotonRoom.room = this;
            }
        }
        PV = GetComponent<PhotonView>();
        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        // Must be set before LoadLevel is called, so that every client in the room loads the
        // master's scene.
        PhotonNetwork.AutomaticallySyncScene = true;
        if (!PhotonNetwork.IsConnected)
        {
            PhotonNetwork.ConnectUsingSettings();
        }
        Panel_WaitingInRoom.DOLocalMoveX(0, 0.5f);
    }
    private void Update()
    {
        // Turned off in OnJoinedRoom, so the player-count message is no longer overwritten by the
        // state name.
        if (startConnecting)
        {
            screenTextOnWaitingPlayers.text = PhotonNetwork.NetworkClientState.ToString();
        }
        if (PhotonNetwork.NetworkClientState.ToString() == "Disconnected")
        {
            screenTextOnWaitingPlayers.text = "Disconnected：连接超时";
            text_Cancel.SetActive(true);
        }
    }

    #region Photon Callback

    public override void OnEnable()
    {
        base.OnEnable();
        PhotonNetwork.AddCallbackTarget(this);
        SceneManager.sceneLoaded += OnSceneFinishedLoading; // 开启监听场景载入，每次监听到获取buildIndex
    }
    public override void OnDisable()
    {
        base.OnDisable();
        PhotonNetwork.RemoveCallbackTarget(this);
        SceneManager.sceneLoaded -= OnSceneFinishedLoading;
    }
    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }
    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        text_Cancel.SetActive(true);
        startConnecting = false;
        Debug.Log("已经加入房间");
        // Sent to all clients so everyone's waiting text shows the new count.
        PV.RPC("RPC_UpdatePlayerCountWhenSomeoneJoinOrLeave", RpcTarget.All);
        StartGame();
    }
    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        // Passing null for the name lets the server assign one; OnJoinedRoom then follows as for a
        // joined room.
        PhotonNetwork.CreateRoom(null);
    }
    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        PV.RPC("RPC_UpdatePlayerCountWhenSomeoneJoinOrLeave", RpcTarget.All);
    }
    [PunRPC]
    private void RPC_UpdatePlayerCountWhenSomeoneJoinOrLeave()
    {
        screenTextOnWaitingPlayers.text = string.Format("等待更多玩家({0}/4)", PhotonNetwork.CurrentRoom.PlayerCount);
    }

    #endregion

    #region UI Callback

    public void UpdatePlayerCountInTheRoomAndLeave()
    {
        text_Cancel.SetActive(false);
        StartCoroutine(DisConnectAndLoad());
    }

    /// <summary>
    /// Waits frame by frame until the client is disconnected, and only then loads scene 2.
    /// </summary>
    internal static IEnumerator DisConnectAndLoad()
    {
        PhotonNetwork.Disconnect();
        while (PhotonNetwork.IsConnected)
        {
            yield return null;
        }
        SceneManager.LoadScene(2);
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        Debug.Log(string.Format("已失去连接：{0}", cause));
    }
    void StartGame()
    {
        // Only the master client loads the level; the other clients follow through
        // AutomaticallySyncScene.
        if (!PhotonNetwork.IsMasterClient)
        {
            return;
        }
        PhotonNetwork.LoadLevel(multiplayerScene);
    }
    void OnSceneFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        currentScene = scene.buildIndex;
        // Any other scene load only records the build index, so each client spawns a player once
        // per load of the multiplayer scene.
        if (currentScene == multiplayerScene)
        {
            CreatePlayer();
        }
    }
    void CreatePlayer()
    {
        PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PhotonNetworkPlayer"), transform.position, Quaternion.identity);
    }
    #endregion

    public void OnBattleClick_MovePanel()
    {

    }
}
