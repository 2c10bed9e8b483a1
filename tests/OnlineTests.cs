/*
 * Drives the Photon room, game set-up, networked bottle and flag scripts through a simulated
 * Photon server and scene engine. Online registers the prefabs and the three scenes the room tests
 * need, so it must run before the first scene load; its order puts Menu at index 0, Game at 1 and
 * Lobby at 2. The tests then check the room's waiting text, the active scene, and the tags,
 * positions and PhotonView ownership of spawned objects. The bottle tests turn a single-player
 * level into a MultiplayerControll, and the flag test captures console output.
 */
using System.IO;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : Host
{
    static PhotonRoom room;

    static void Online()
    {
        Engine.Prefab("PhotonPrefabs/PhotonNetworkPlayer", go => go.AddComponent<PhotonView>().gameObject.AddComponent<PhotonPlayer>());
        // Each colour prefab is tagged with its own name, which is how the tests find the spawned
        // bottle or destination.
        foreach (var name in new[] { "Orange", "Purple", "Blue", "Yellow", "Destination" })
            Engine.Prefab("BottleSimulator/" + name, go => { go.tag = name; go.AddComponent<PhotonView>(); });
        Engine.AddScene("Menu", () =>
        {
            // multiplayerScene 1 points at Game, the second scene added here; text_Cancel starts
            // hidden so the leave test can see it shown.
            room = Go("Room", "Untagged", 0, 0, typeof(PhotonView)).AddComponent<PhotonRoom>();
            (room.multiplayerScene, room.screenTextOnWaitingPlayers, room.text_Cancel) = (1, Go("Text").AddComponent<Text>(), Go("Cancel"));
            room.Panel_WaitingInRoom = (RectTransform)Go("Panel", "Untagged", 0, 0, typeof(RectTransform)).transform;
            room.text_Cancel.SetActive(false);
        });
        Engine.AddScene("Game", () => Go("SetUp").AddComponent<GameSetUp>().spawnPoints =
            Enumerable.Range(1, 5).Select(i => Go("Spawn", "Untagged", i).transform).ToArray());
        Engine.AddScene("Lobby", () => { });
    }

    static string Text => room.screenTextOnWaitingPlayers.text;

    [Fact]
    public void FirstPlayerMakesARoomLoadsTheGameAndSpawnsOrange()
    {
        Online();
        SceneManager.LoadScene(0);
        // 0.02 s reaches the master server but not the room; by 0.1 s the room is joined, the
        // count reads 1/4 and Game is loaded.
        Engine.Run(0.02f);
        Assert.Equal("ConnectedToMasterServer", Text);
        Engine.Run(0.08f);
        Assert.Equal("等待更多玩家(1/4)", Text);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        var orange = GameObject.FindGameObjectWithTag("Orange");
        Assert.Equal(new Vector3(1, 0), orange.transform.position);
        Assert.True(orange.GetComponent<PhotonView>().IsMine);
        Assert.Equal(new Vector3(5, 0), GameObject.FindGameObjectWithTag("Destination").transform.position);

        room.UpdatePlayerCountInTheRoomAndLeave();
        Engine.Run(0.04f);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.Equal("Disconnected：连接超时", Text);
        Assert.True(room.text_Cancel.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LaterPlayersWaitOrFollowTheMasterAndSeeOthersLeave(bool masterInGame)
    {
        Online();
        var other = PhotonServer.AddPlayer();
        // With masterInGame the server is already on scene 1, so the joining client should follow
        // into Game instead of staying in Menu.
        if (masterInGame) PhotonServer.LoadLevel(1);
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
        Assert.Equal("等待更多玩家(2/4)", Text);
        Assert.Equal(masterInGame ? "Game" : "Menu", SceneManager.GetActiveScene().name);
        if (masterInGame)
        {
            var purple = GameObject.FindGameObjectWithTag("Purple");
            Assert.Equal(new Vector3(2, 0), purple.transform.position);
            Assert.True(purple.GetComponent<PhotonView>().IsMine);
            Assert.False(GameObject.FindGameObjectWithTag("Destination").GetComponent<PhotonView>().IsMine);
        }
        // Removing the other player drops the count back to 1/4 in either scene.
        PhotonServer.RemovePlayer(other);
        Engine.Run(0.04f);
        Assert.Equal("等待更多玩家(1/4)", Text);
    }

    [Fact]
    public void AFifthPlayerFindsTheRoomFullAndTheFirstGameSetUpWins()
    {
        Online();
        // Four players fill the room before this client joins, and a second GameSetUp arrives
        // after the first; the first must stay GS and no destination is spawned.
        for (int i = 0; i < 4; i++) PhotonServer.AddPlayer();
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.JoinRandomRoom();
        SceneManager.LoadScene("Game");
        var first = GameSetUp.GS;
        Go("Late").AddComponent<GameSetUp>();
        PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "PhotonNetworkPlayer"), Vector3.zero, Quaternion.identity);
        Engine.Run(0.04f);
        Assert.Same(first, GameSetUp.GS);
        Assert.Null(GameObject.FindGameObjectWithTag("Destination"));
    }

    [Fact]
    public void TileSceneSpawnsANetworkedBottle()
    {
        Engine.Prefab("_SPBottle", go => go.tag = "Glass");
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.CreateRoom(null);
        Go("Tiles").AddComponent<TileSceneManager>();
        Engine.Run(0.02f);
        var bottle = GameObject.FindGameObjectWithTag("Glass").transform.position;
        Assert.InRange(bottle.x, -15, -9);
        Assert.Equal(-25, bottle.y);
    }
}

public class OnlineBottleTests : Host
{
    /// <summary>
    /// Moves a single-player bottle's cap, top, bottom, pieces and colliders onto a
    /// MultiplayerControll owned by this client (actor 0) or by another added player, then removes
    /// the single-player script. Gravity is zeroed after the first step, so later velocities come
    /// only from input.
    /// </summary>
    static MultiplayerControll Bottle(bool mine)
    {
        var player = StartLevel();
        player.gameObject.AddComponent<PhotonView>().OwnerActorNr = mine ? 0 : PhotonServer.AddPlayer().ActorNumber;
        var b = player.gameObject.AddComponent<MultiplayerControll>();
        (b.cap, b.top, b.bottom, b.minForce, b.isInteractivity, b.maxBearForce) = (player.cap, player.top, player.bottom, 300, true, 50);
        (b.polygonColliders, b.rigidbody2Ds) = (player.polygonColliders, player.rigidbody2Ds);
        Object.Destroy(player);
        Engine.Run(0.02f);
        b.GetComponent<Rigidbody2D>().gravityScale = 0;
        return b;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyTheOwnersInputCountsAndAStabBreaksTheBottle(bool mine)
    {
        var b = Bottle(mine);
        var cap = b.cap.GetComponent<Rigidbody2D>();
        Engine.Press(KeyCode.Space);
        Engine.Run(0.04f);
        Assert.Equal(mine, cap.velocity.y > 3);
        Mouse(b, "OnMouseDown", 0, 0);
        Mouse(b, "OnMouseDrag", -1, 0);
        Mouse(b, "OnMouseUp", -1, 0);
        Engine.Run(0.02f);
        // A 1-unit drag to the left gives minForce 300 × 0.02 s = 6 to the right for the owner,
        // and nothing for anyone else.
        Assert.Equal(mine ? 6 : 0, b.GetComponent<Rigidbody2D>().velocity.x, 3);

        Hit(b, Solid("Stab"));
        // Only the owner's bottle breaks on the stab: follow camera off and tag cleared, while the
        // other keeps SinglePlayer.
        Assert.Equal(mine, !Camera.main.GetComponent<dg_simpleCamFollow>().enabled);
        Assert.Equal(mine ? "Untagged" : "SinglePlayer", b.tag);
        if (!mine) return;
        Assert.False(b.polygonColliders[0].isTrigger);
        Engine.Run(0.32f);
        // Pieces stay solid for 0.32 s and then turn into triggers; the bottle is still there 3.22
        // s after the stab and gone by 3.32 s.
        Assert.True(b.polygonColliders[0].isTrigger);
        Assert.All(b.rigidbody2Ds, r => Near(0.1f, r.velocity.x));
        Engine.Run(2.9f);
        Assert.True(b != null);
        Engine.Run(0.1f);
        Assert.True(b == null);
    }

    [Fact]
    public void FirstColourToTouchTheNewestFlagWins()
    {
        Flag Flag() => Go("Flag", "Untagged", 0, 0, typeof(PhotonView), typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<Flag>();
        // Creating a second Flag removes the older one within 0.04 s, so only the newest flag
        // counts.
        var old = Flag();
        var flag = Flag();
        flag.sprites = Enumerable.Range(0, 5).Select(_ => new Sprite()).ToArray();
        Engine.Run(0.04f);
        Assert.True(old == null);
        var log = new StringWriter();
        System.Console.SetOut(log);
        // A SinglePlayer bottle ends nothing; Blue touches first and wins, so the Orange RPC sent
        // afterwards leaves the log reading Blue, with sprite 3 shown and the collider off.
        Enter(flag, Solid("SinglePlayer"));
        Assert.True(flag.GetComponent<BoxCollider2D>().enabled);
        Enter(flag, Solid("Blue"));
        flag.photonView.RPC("RPC_DeclareWinnerOrange", RpcTarget.AllViaServer);
        Assert.Same(flag.sprites[3], flag.GetComponent<SpriteRenderer>().sprite);
        Assert.False(flag.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains("Winner is Blue", log.ToString());
    }
}
