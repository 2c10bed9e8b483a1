using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for each test: a new engine, no save, scenes built from the game's scripts.
public abstract class Host
{
    protected Host()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    protected static GameObject Go(string name, string tag = "Untagged", float x = 0, float y = 0, params Type[] components)
    {
        var go = new GameObject(name, components) { tag = tag };
        go.transform.position = new Vector3(x, y);
        return go;
    }

    protected static GameObject Solid(string tag, string name = "Thing") => Go(name, tag, 0, 0, typeof(BoxCollider2D));

    protected static T Add<T>(string name = "Thing", string tag = "Untagged", float x = 0, float y = 0) where T : Component =>
        Go(name, tag, x, y, typeof(T), typeof(BoxCollider2D)).GetComponent<T>();

    // A plain bottle without gravity.
    protected static Rigidbody2D Bottle(float x = 0, float y = 0)
    {
        var body = Add<Rigidbody2D>("Bottle", "SinglePlayer", x, y);
        body.gravityScale = 0;
        return body;
    }

    // Builds the scenes in this order, loads the first and lets it start.
    protected static void Scenes(params (string name, Action build)[] scenes)
    {
        foreach (var (name, build) in scenes) Engine.AddScene(name, build);
        SceneManager.LoadScene(0);
        Engine.Run(0.02f);
    }

    // The single-player level of the example, bottle at the origin and a checkpoint at x 6.
    protected static PlayerControlSingle StartLevel(string name = "Level1-1", Action more = null)
    {
        Scenes((name, (Action)(() => { global::Level.Build(Vector3.zero, new Vector3(6, 0)); more?.Invoke(); })));
        return UnityEngine.Object.FindObjectOfType<PlayerControlSingle>();
    }

    protected static void Hit(Component a, GameObject b, float speed = 1) =>
        a.SendMessage("OnCollisionEnter2D", new Collision2D(b, new Vector2(speed, 0)));
    protected static void Enter(Component a, GameObject b, string message = "OnTriggerEnter2D") =>
        a.SendMessage(message, b.GetComponent<Collider2D>());

    // Mouse at world (x, y) of a camera at the origin: 108 px a unit around the screen's centre.
    protected static void Mouse(Component on, string message, float x, float y)
    {
        Input.mousePosition = new Vector3(960 + x * 108, 540 + y * 108);
        on.SendMessage(message);
    }

    protected static bool Playing(string sound) =>
        AudioManager.instance.sounds.First(s => s.name == sound).source.isPlaying;

    protected static void Near(float expected, float actual, float within = 0.01f) =>
        Assert.InRange(actual, expected - within, expected + within);
}
