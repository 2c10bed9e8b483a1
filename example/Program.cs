// The host's part, as the engine would do it: builds a single-player level from the game's own
// scripts on the engine stand-in, then plays it and prints the state after each step.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Creates a GameObject with the given name, tag and world position, parents it if a parent is
    /// given, and returns component T on it. For T = Transform it returns the object's own
    /// Transform instead of adding one, which is how the empty marker objects Bottom, Top and the
    /// Point objects are made.
    /// </summary>
    static T Add<T>(string name, Vector3 at, string tag = "Untagged", Transform parent = null) where T : Component
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        if (parent != null) go.transform.SetParent(parent);
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    // Camera, Power and UIManager, AudioManager, LoadManager, the bottle with its cap, SaveManager.
    public static PlayerControlSingle Build(params Vector3[] checkPoints)
    {
        // The camera sits at z = -10. With the engine's fixed 1920x1080 screen and orthographic
        // size 5, this gives 108 pixels per world unit (1080 / (2 * 5)), and the mouse drag in
        // Main relies on that scale.
        var camera = Add<Camera>("Main Camera", new Vector3(0, 0, -10), "MainCamera");
        var follow = camera.gameObject.AddComponent<dg_simpleCamFollow>();
        Add<Image>("Power", Vector3.zero).fillAmount = 0;
        Add<UIManager>("UI", Vector3.zero);
        Add<Image>("Mask", Vector3.zero, "Mask").color = new Color(0, 0, 0, 0);
        // Each clip is 22050 samples at 44100 Hz, so 0.5 s long. A sound therefore reports playing
        // for half a second after its Play, which is what the Sounds lines in Main print.
        Add<AudioManager>("AudioManager", Vector3.zero).sounds = new[] { "firecap", "hit_wall", "bottle_break", "getcoin" }
            .Select(n => new Sound { name = n, clip = AudioClip.Create(n, 22050, 1, 44100, false) }).ToArray();

        // checkPoints[0] is where the bottle, cap, shards and markers are placed, so Build needs
        // at least one point; an empty array throws here.
        var bottle = Add<Rigidbody2D>("Bottle", checkPoints[0], "SinglePlayer");
        bottle.gameObject.layer = 13;
        bottle.gameObject.AddComponent<PolygonCollider2D>();
        var cap = Add<Rigidbody2D>("Cap", checkPoints[0] + new Vector3(0, 0.6f), "Cap", bottle.transform);
        cap.bodyType = RigidbodyType2D.Kinematic;
        cap.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // Two shards, 0.2 either side of the bottle's centre and parented to it, made kinematic
        // triggers below.
        var shards = new[] { -0.2f, 0.2f }.Select(x => Add<Rigidbody2D>("Shard", checkPoints[0] + new Vector3(x, 0), "Untagged", bottle.transform)).ToArray();
        foreach (var shard in shards)
        {
            shard.bodyType = RigidbodyType2D.Kinematic;
            shard.gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
        }
        var player = bottle.gameObject.AddComponent<PlayerControlSingle>();
        player.isInteractivity = true;
        player.minForce = 300;
        player.cap = cap.gameObject;
        player.mainCamera = camera.gameObject;
        player.bottom = Add<Transform>("Bottom", checkPoints[0] + new Vector3(0, -0.5f), "Untagged", bottle.transform);
        player.top = Add<Transform>("Top", checkPoints[0] + new Vector3(0, 0.5f), "Untagged", bottle.transform);
        player.rigidbody2Ds = shards;
        player.polygonColliders = shards.Select(s => s.GetComponent<PolygonCollider2D>()).ToArray();
        player.loadManager = Add<LoadManager>("LoadManager", Vector3.zero);
        follow.target = bottle.transform;
        // Point i is placed at checkPoints[i], so Point0 is the spawn point and the order of the
        // points follows the array passed to Build.
        Add<SaveManager>("SaveManager", Vector3.zero).checkPoints =
            checkPoints.Select((p, i) => Add<Transform>("Point" + i, p)).ToArray();
        return player;
    }

    // A trigger or solid level object with a collider.
    public static GameObject Thing(string name, Vector3 at, string tag = "Untagged") =>
        Add<BoxCollider2D>(name, at, tag).gameObject;
}

public static class Program
{
    /// <summary>
    /// The tag is tried first, then the object name, so the bottle is still found once no object
    /// carries the SinglePlayer tag. It is looked up afresh on each use because a respawn or scene
    /// load replaces the bottle.
    /// </summary>
    static GameObject Bottle => GameObject.FindGameObjectWithTag("SinglePlayer") ?? GameObject.Find("Bottle");

    // The floor at y = 0 is the host's physics: it stops the fall and slows the slide.
    static void Play(float seconds)
    {
        // Runs one frame per iteration, Round(seconds / 0.02) times: Play(0.1f) is 5 frames and
        // Play(0.76f) is 38, so the floor check below follows every single frame.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Engine.Run(Time.deltaTime);
            var body = Bottle.GetComponent<Rigidbody2D>();
            if (body.transform.position.y < 0)
            {
                // Snaps the bottle to the floor and damps it: a velocity of (5, -2) becomes (4.5,
                // 0), so a bottle sliding on the floor loses a tenth of its x speed per frame.
                body.transform.position = new Vector3(body.transform.position.x, 0, body.transform.position.z);
                body.velocity = new Vector2(body.velocity.x * 0.9f, 0);
            }
        }
    }

    static void Show(string step, string state) => Console.WriteLine($"== {step}: {state}");
    /// <summary>
    /// The space-separated names of the sounds whose AudioSource reports playing at this moment.
    /// </summary>
    static string Sounds => string.Join(" ", AudioManager.instance.sounds.Where(s => s.source.isPlaying).Select(s => s.name));

    static void Main()
    {
        // PlayerPrefs persist in a file between runs, so clearing them keeps a save from an
        // earlier run out of the checkpoint and level values this run prints.
        PlayerPrefs.DeleteAll();
        Engine.AddScene("Level1-1", () =>
        {
            Level.Build(Vector3.zero, new Vector3(6, 0));
            Level.Thing("1-1_1", new Vector3(6, 0), "CheckPoint").GetComponent<BoxCollider2D>().isTrigger = true;
            Level.Thing("Coin", new Vector3(8, 0)).AddComponent<GetCoin>().gameObject.AddComponent<SpriteRenderer>();
            Level.Thing("Spike", new Vector3(10, 0), "Stab");
            Level.Thing("Terminal", new Vector3(14, 0)).AddComponent<Terminal>().LevelName = "Level1-2";
        });
        Engine.AddScene("Level1-2", () => Level.Build(new Vector3(100, 0)));
        // LoadScene is called outside a frame, so the scene is built at once. Play then runs
        // frames so that Start and the first updates have happened before the bottle is read.
        SceneManager.LoadScene("Level1-1");
        Play(0.1f);
        var player = Bottle.GetComponent<PlayerControlSingle>();
        var body = Bottle.GetComponent<Rigidbody2D>();
        Show("start", $"scene {SceneManager.GetActiveScene().name}, bottle at {Bottle.transform.position}");

        // Press on the bottle (the screen's centre), drag 1 unit (108 px) left and down, release.
        Input.mousePosition = new Vector3(960, 540);
        Bottle.SendMessage("OnMouseDown");
        Play(0.2f);
        // The mouse moves 76 px left and 76 px down from the centre. That is 76 * sqrt 2, about
        // 107.5 px, just under one world unit of 108 px, giving a world offset of about (-0.70,
        // -0.70).
        Input.mousePosition = new Vector3(960 - 76, 540 - 76);
        Bottle.SendMessage("OnMouseDrag");
        var power = UIManager.Power;
        Show("drag", $"Power shown {power.activeSelf} at {power.transform.position}, angle {power.transform.eulerAngles.z:F0}, fill {power.GetComponent<Image>().fillAmount:F2}");
        Bottle.SendMessage("OnMouseUp");
        // A single frame, so the velocity printed is the one right after the release.
        Play(0.02f);
        Show("flick", $"Power shown {power.activeSelf}, bottle velocity {body.velocity}, layer {Bottle.layer}");
        Play(1f);
        Show("after 1 s", $"bottle at {Bottle.transform.position}, layer {Bottle.layer}");

        player.PlayerFire();
        var cap = player.cap;
        Play(0.3f);
        Show("fire", $"cap parent {(cap.transform.parent == null ? "none" : cap.transform.parent.name)}, cap at {cap.transform.position}, velocity {cap.GetComponent<Rigidbody2D>().velocity}, playing {Sounds}");
        Bottle.SendMessage("OnCollisionEnter2D", new Collision2D(cap, new Vector2(0, -3)));
        Show("catch", $"cap parent {cap.transform.parent.name}, local {cap.transform.localPosition}, body {cap.GetComponent<Rigidbody2D>().bodyType}");

        Bottle.SendMessage("OnTriggerEnter2D", GameObject.Find("1-1_1").GetComponent<Collider2D>());
        Show("checkpoint", $"SavedLevel {PlayerPrefs.GetString("SavedLevel")}, SavedLevelPos {PlayerPrefs.GetInt("SavedLevelPos")}");

        var coin = GameObject.Find("Coin");
        coin.SendMessage("OnTriggerEnter2D", Bottle.GetComponent<Collider2D>());
        // The coin is printed after 38 frames (0.76 s) and again after 41 frames (0.82 s) in
        // total.
        Play(0.76f);
        Show("coin", $"coin at {coin.transform.position}, alpha {coin.GetComponent<SpriteRenderer>().color.a:F2}, playing {Sounds}");
        Play(0.06f);
        Show("fade ended", $"coin gone {coin == null}");

        // Keeps the bottle from before the spike. Bottle may resolve to a new object after the
        // respawn, and the respawn line tests this old reference against null.
        var bottle = Bottle;
        bottle.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Spike"), new Vector2(-2, 0)));
        Show("spike", $"bottle tag {bottle.tag}, camera follows {Camera.main.GetComponent<dg_simpleCamFollow>().enabled}, shards {player.rigidbody2Ds[0].bodyType}, playing {Sounds}");
        // 155 frames (3.1 s) pass before the bottle is looked up again.
        Play(3.1f);
        Show("respawn", $"scene {SceneManager.GetActiveScene().name}, old bottle gone {bottle == null}, bottle at {Bottle.transform.position}");

        GameObject.Find("Terminal").SendMessage("OnTriggerEnter2D", Bottle.GetComponent<Collider2D>());
        Play(1.1f);
        Show("terminal", $"scene {SceneManager.GetActiveScene().name}, SavedLevelPos {PlayerPrefs.GetInt("SavedLevelPos")}, bottle at {Bottle.transform.position}");
    }
}
