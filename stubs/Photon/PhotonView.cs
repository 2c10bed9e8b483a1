// Stand-in for PUN's PhotonView, MonoBehaviourPun(Callbacks), the transform and body views, and
// Photon.Realtime's Player, Room, ClientState, DisconnectCause and IInRoomCallbacks.
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public class PhotonView : MonoBehaviour
    {
        // 0: a scene or room object, which the master client owns.
        public int OwnerActorNr;

        public bool IsMine => OwnerActorNr == 0
            ? !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient
            : PhotonNetwork.InRoom && OwnerActorNr == PhotonNetwork.LocalPlayer.ActorNumber;

        // With one client here, RpcTarget.All and AllViaServer run the [PunRPC] method on this
        // object at once.
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                var m = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && m.GetCustomAttribute<PunRPC>() != null)
                    Engine.Call(() => m.Invoke(script, parameters));
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        /// <summary>
        /// Looked up with GetComponent on each access, where PUN's MonoBehaviourPun caches the
        /// PhotonView after its first lookup.
        /// </summary>
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun, IInRoomCallbacks
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
    }

    // Nothing to sync with one client.
    public class PhotonTransformViewClassic : MonoBehaviour { }
    public class PhotonRigidbody2DView : MonoBehaviour { }
}

namespace Photon.Realtime
{
    /// <summary>
    /// PUN's ClientState has many more states, such as Joining and ConnectingToNameServer; this
    /// stub keeps only these four.
    /// </summary>
    public enum ClientState { PeerCreated, ConnectedToMasterServer, Joined, Disconnected }
    public enum DisconnectCause { DisconnectByClientLogic }

    public interface IInRoomCallbacks
    {
        void OnPlayerLeftRoom(Player otherPlayer);
    }

    public class Player
    {
        public int ActorNumber { get; internal set; }
        internal Room room;
    }

    public class Room
    {
        internal readonly System.Collections.Generic.List<Player> Players = new System.Collections.Generic.List<Player>();
        public int PlayerCount => Players.Count;
        internal int level = -1;
    }
}
