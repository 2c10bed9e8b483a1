// Stand-in for Photon PUN 2 and its servers, in one process: one client (this program) and an
// in-process game server holding rooms. Client states and callbacks follow PUN: the state changes
// at once, and callbacks reach their targets on the next frame through a hidden handler object.
// PhotonServer is the host side: it puts other players into a room and takes them out, and puts
// the room's master into a level.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, AllViaServer }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute { }

    public static class PhotonNetwork
    {
        // The client and server state lives on a hidden DontDestroyOnLoad object, so that
        // Engine.Reset clears it with everything else.
        static PhotonHandler handler;
        internal static PhotonHandler Handler => handler == null ? handler = Engine.Hidden<PhotonHandler>("[Photon]") : handler;

        public static int SerializationRate { get; set; } = 10;
        public static bool AutomaticallySyncScene { get => Handler.syncScene; set => Handler.syncScene = value; }
        public static ClientState NetworkClientState => Handler.state;
        public static bool IsConnected => NetworkClientState != ClientState.PeerCreated && NetworkClientState != ClientState.Disconnected;
        internal static bool InRoom => NetworkClientState == ClientState.Joined;
        public static Room CurrentRoom => InRoom ? LocalPlayer.room : null;
        internal static Player LocalPlayer => Handler.local;
        public static bool IsMasterClient => InRoom && CurrentRoom.Players[0] == LocalPlayer;

        public static bool ConnectUsingSettings()
        {
            Handler.state = ClientState.ConnectedToMasterServer;
            Handler.Queue(c => c.OnConnectedToMaster());
            return true;
        }

        // Joins an open room, else fails with OnJoinRandomFailed.
        public static bool JoinRandomRoom()
        {
            var room = Handler.rooms.FirstOrDefault();
            if (room == null)
                Handler.Queue(c => c.OnJoinRandomFailed(32760, "No match found"));
            else
                Handler.Join(room);
            return true;
        }

        public static bool CreateRoom(string roomName)
        {
            var room = new Room();
            Handler.rooms.Add(room);
            Handler.Join(room);
            return true;
        }

        public static void Disconnect()
        {
            if (InRoom) Handler.Leave(LocalPlayer);
            Handler.state = ClientState.Disconnected;
            Handler.Queue(c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        // With AutomaticallySyncScene the room keeps the level its master loads, for later joiners.
        public static void LoadLevel(int levelNumber)
        {
            if (AutomaticallySyncScene && IsMasterClient) CurrentRoom.level = levelNumber;
            UnityEngine.SceneManagement.SceneManager.LoadScene(levelNumber);
        }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation) =>
            Instantiate(prefabName, position, rotation, LocalPlayer.ActorNumber);

        // A room object: owner 0, the master's.
        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation) =>
            Instantiate(prefabName, position, rotation, 0);

        static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int owner)
        {
            if (!InRoom || !Engine.prefabs.TryGetValue(prefabName, out var prefab))
            {
                Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Client should be in a room and the prefab should exist.");
                return null;
            }
            var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            var view = go.GetComponent<PhotonView>();
            if (view != null) view.OwnerActorNr = owner;
            return go;
        }

        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

        public static void AddCallbackTarget(object target)
        {
            if (!Handler.targets.Contains(target)) Handler.targets.Add(target);
        }
        public static void RemoveCallbackTarget(object target) => Handler.targets.Remove(target);
    }

    internal sealed class PhotonHandler : MonoBehaviour
    {
        internal ClientState state = ClientState.PeerCreated;
        internal bool syncScene;
        internal readonly List<Room> rooms = new List<Room>();
        internal readonly List<object> targets = new List<object>();
        internal Player local = new Player();
        int nextActor = 1;
        readonly List<(int frame, Action<MonoBehaviourPunCallbacks> callback)> queue = new List<(int, Action<MonoBehaviourPunCallbacks>)>();

        internal void Queue(Action<MonoBehaviourPunCallbacks> callback) => queue.Add((Time.frameCount, callback));

        internal Player Add(Room room, Player player)
        {
            player.ActorNumber = nextActor++;
            player.room = room;
            room.Players.Add(player);
            return player;
        }

        internal void Join(Room room)
        {
            Add(room, local);
            state = ClientState.Joined;
            if (syncScene && room.level >= 0) UnityEngine.SceneManagement.SceneManager.LoadScene(room.level);
            Queue(c => c.OnJoinedRoom());
        }

        internal void Leave(Player player)
        {
            player.room.Players.Remove(player);
            if (player.room.Players.Count == 0) rooms.Remove(player.room);
            if (player != local && player.room == local.room)
                Queue(c => c.OnPlayerLeftRoom(player));
            player.room = null;
        }

        // PUN's dispatch: what happened before this frame reaches the callback targets now.
        void Update()
        {
            var due = queue.Where(q => q.frame < Time.frameCount).ToList();
            queue.RemoveAll(due.Contains);
            foreach (var (_, callback) in due)
                foreach (var target in targets.OfType<MonoBehaviourPunCallbacks>().Where(t => t != null).ToList())
                    Engine.Call(() => callback(target));
        }
    }

    // Host side: the other players on the server.
    public static class PhotonServer
    {
        // Puts another player into the open room, making one if there is none.
        public static Player AddPlayer()
        {
            var h = PhotonNetwork.Handler;
            var room = h.rooms.FirstOrDefault();
            if (room == null) h.rooms.Add(room = new Room());
            return h.Add(room, new Player());
        }

        public static void RemovePlayer(Player player) => PhotonNetwork.Handler.Leave(player);

        // The open room's master, a player put in here, loads a level.
        public static void LoadLevel(int level) => PhotonNetwork.Handler.rooms.First().level = level;
    }
}
