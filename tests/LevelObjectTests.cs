/*
 * These tests check audio, camera, platform and window behaviour by building objects with the Host
 * helpers and advancing Engine.Run. The audio tests load scenes in turn to see which AudioManager
 * and BackgroundMusic survive, and drive sound triggers against one-second clips. The camera test
 * follows the bottle and then stops following it. The platform tests trace movers on a timeline
 * and check parenting on contact. The window tests give each window type one kinematic piece and
 * hit it at chosen speeds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AudioTests : Host
{
    static void Managers()
    {
        // Each clip is 44100 samples at 44100 Hz, so it lasts one second.
        Go("Audio").AddComponent<AudioManager>().sounds = new[] { "a", "b" }
            .Select(n => new Sound { name = n, clip = AudioClip.Create(n, 44100, 1, 44100, false) }).ToArray();
        Go("Music", "BGM", 0, 0, typeof(AudioSource)).AddComponent<BackgroundMusic>();
    }

    [Fact]
    public void EachSoundPlaysOnItsOwnSourceAndTheNewestManagersLiveOn()
    {
        // Both scenes build managers, so loading the second tests that only the newest pair
        // survives. The first pair is expected to be destroyed, which is checked through Unity's
        // overloaded ==.
        Scenes(("One", Managers), ("Two", Managers));
        var (audio, music) = (AudioManager.instance, BackgroundMusic._BGM);
        audio.Play("a");
        var (a, b) = (audio.sounds[0].source, audio.sounds[1].source);
        Assert.NotSame(a, b);
        Assert.True(a.isPlaying && !b.isPlaying);
        // The ranges are 0.75 and 1, each within 5 percent: 0.75 × 0.05 = 0.0375, giving 0.7125 to
        // 0.7875.
        Assert.InRange(a.volume, 0.7125f, 0.7875f);
        Assert.InRange(a.pitch, 0.95f, 1.05f);
        var errors = new StringWriter();
        // Standard error goes to a StringWriter so the message for an unknown sound can be read
        // back.
        Console.SetError(errors);
        audio.Play("c");
        Assert.Contains("Sound: c not found!", errors.ToString());

        SceneManager.LoadScene("Two");
        Engine.Run(0.04f);
        Assert.True(audio == null && music == null);
        Assert.True(AudioManager.instance != null && BackgroundMusic._BGM != null);
    }

    [Fact]
    public void SliderSpeakersAndAudioTriggers()
    {
        Managers();
        var bgm = GameObject.Find("Music").GetComponent<AudioSource>();
        var ui = Go("UI").AddComponent<UIController>();
        ui.Slider_BGMVolume = ui.gameObject.AddComponent<Slider>();
        var speakers = Go("Speakers").AddComponent<SpeakerManager>();
        speakers.speaker = Enumerable.Range(0, 3).Select(_ => Go("Speaker", "Untagged", 0, 0, typeof(AudioSource)).GetComponent<AudioSource>()).ToList();
        var hide = Add<ObjectDisable>();
        hide.disableObject = Go("Sign");
        hide.audioClipName = "a";
        var quiet = Add<ObjectDisable>();
        (quiet.disableObject, quiet.isAudio, quiet.audioClipName) = (bgm.gameObject, true, "");
        var show = Add<ObjectTrigger>();
        show.interactObject = Go("Door");
        show.interactObject.SetActive(false);
        show.audioClipName = "b";
        ui.Slider_BGMVolume.value = 0.3f;
        Engine.Run(0.02f);
        Assert.Equal(0.3f, bgm.volume);
        Assert.Equal(new[] { false, false, true }, speakers.speaker.Select(s => s.gameObject.activeSelf));

        var bottle = Bottle();
        foreach (var t in new Component[] { hide, quiet, show }) Enter(t, bottle.gameObject);
        Assert.False(hide.disableObject.activeSelf);
        Assert.Equal(0.25f, bgm.volume);
        Assert.True(show.interactObject.activeSelf);
        Assert.True(AudioManager.instance.sounds.All(s => s.source.isPlaying));
        // After 1.1 s the one-second clips are over, so if nothing is playing after the second
        // entries, those triggers did not play again.
        Engine.Run(1.1f);
        Enter(hide, bottle.gameObject);
        Enter(show, bottle.gameObject);
        Assert.DoesNotContain(AudioManager.instance.sounds, s => s.source.isPlaying);
        // A second set of managers is built in the same scene. After the step, the surviving music
        // should be at the slider's 0.3.
        Managers();
        Engine.Run(0.04f);
        Assert.Equal(0.3f, BackgroundMusic._BGM.GetComponent<AudioSource>().volume);
    }
}

public class CameraTests : Host
{
    [Fact]
    public void CameraFollowsAtItsHeightUntilRestrictedAndMovesRight()
    {
        var bottle = Bottle(2, 1);
        var camera = Go("Camera", "MainCamera", 0, 0, typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<dg_simpleCamFollow>().target = bottle.transform;
        camera.AddComponent<RestrictCamera>().xPos = -5;
        Go("Height").AddComponent<ChangeCameraHeight>().newYPos = 2;
        Engine.Run(0.02f);
        // The camera keeps the bottle's x of 2, takes y 2 from ChangeCameraHeight and keeps its
        // own z of -10.
        Assert.Equal(new Vector3(2, 2, -10), camera.transform.position);
        // x -6 is past the xPos limit of -5, so following should stop with the camera left at x 2.
        bottle.transform.position = new Vector3(-6, 0);
        Engine.Run(0.02f);
        Assert.False(camera.GetComponent<dg_simpleCamFollow>().enabled);
        Assert.Equal(2, camera.transform.position.x);

        var rig = Go("Rig");
        var mover = Add<CameraMoveRight>(x: 1);
        mover.transform.SetParent(rig.transform);
        // The mover's parent, the rig, is what moves: about 2 units in 0.76 s and 4 units in 1.52
        // s.
        Enter(mover, bottle.gameObject);
        Engine.Run(0.76f);
        Near(2, rig.transform.position.x, 0.05f);
        Engine.Run(0.76f);
        Near(4, rig.transform.position.x);
    }
}

public class PlatformTests : Host
{
    [Fact]
    public void PlatformsGoOutPauseComeBackAndLoop()
    {
        var target = Go("Target", "Untagged", 4, 0).transform;
        var a = Go("A").AddComponent<PlatformMove>();
        (a.targetPos1, a.duration, a.waitTime) = (target, 1, 0.5f);
        var b = Go("B").AddComponent<MoveAndStop>();
        (b.targetPos1, b.duration, b.waitTime) = (target, 1, 0.5f);
        var c = Go("C").AddComponent<WindowStairs>();
        (c.tarPos, c.time, c.isOnStartMove) = (target, 0.5f, true);
        var still = Go("D").AddComponent<WindowStairs>();
        (still.tarPos, still.time) = (target, 0.5f);
        var bob = Go("E").AddComponent<MoveBottle>();
        float X(Component t) => t.transform.position.x;
        // a and b reach 4 by about 1 s, wait until 1.5, return to 0 by about 2.5, wait again and
        // are about halfway out at 3.54. c goes out in 0.5 s and is back by 1.54. The bob rises to
        // about 0.2 and returns.
        Engine.Run(0.54f);
        Near(0.2f, bob.transform.position.y, 0.02f);
        Near(4, X(c), 0.2f);
        Engine.Run(0.5f);
        Near(0, bob.transform.position.y, 0.05f);
        Assert.All(new Component[] { a, b }, p => Near(4, X(p), 0.2f));
        Engine.Run(0.5f);
        Assert.All(new Component[] { a, b }, p => Near(4, X(p), 0.2f));
        Near(0, X(c), 0.2f);
        Engine.Run(1.0f);
        Assert.All(new Component[] { a, b }, p => Near(0, X(p), 0.2f));
        Engine.Run(1.0f);
        Assert.All(new Component[] { a, b }, p => Near(2, X(p), 0.3f));
        Assert.Equal(0, X(still));
    }

    [Fact]
    public void MovingPlatformsCarryTheBottle()
    {
        var bottle = Bottle(0, 1);
        var sync = Add<PlatformSync>();
        var glass = Bottle();
        glass.tag = "Glass";
        // The bottle and the glass should be carried as children. Leaving the platform unparents
        // the bottle.
        Hit(sync, bottle.gameObject);
        Hit(sync, glass.gameObject);
        Hit(sync, Solid("Untagged"));
        Assert.Equal(sync.transform, bottle.transform.parent);
        Assert.Equal(sync.transform, glass.transform.parent);
        sync.SendMessage("OnCollisionExit2D", new Collision2D(bottle.gameObject, Vector2.zero));
        Assert.Null(bottle.transform.parent);

        var ride = Add<PlayerOnMovePlatform>();
        // The bottle must be more than offset above the platform to ride. At y 0.3 it is not
        // carried and at y 1 it is. Dropping to 0.4 should release it on the next step.
        ride.offset = 0.5f;
        Engine.Run(0.02f);
        bottle.transform.position = new Vector3(0, 0.3f);
        Hit(ride, bottle.gameObject);
        Assert.Null(bottle.transform.parent);
        bottle.transform.position = new Vector3(0, 1);
        Hit(ride, bottle.gameObject);
        Assert.Equal(ride.transform, bottle.transform.parent);
        ride.SendMessage("OnCollisionExit2D", new Collision2D(bottle.gameObject, Vector2.zero));
        Assert.Null(bottle.transform.parent);
        Hit(ride, bottle.gameObject);
        bottle.transform.position = new Vector3(0, 0.4f);
        Engine.Run(0.02f);
        Assert.Null(bottle.transform.parent);
    }
}

public class WindowTests : Host
{
    /// <summary>
    /// Reflection fills every public Rigidbody2D[] or PolygonCollider2D[] field with the single
    /// kinematic piece, so one helper serves window types whose field names differ.
    /// </summary>
    static T Window<T>() where T : Component
    {
        var window = Add<T>();
        window.gameObject.AddComponent<SpriteRenderer>();
        var piece = Go("Piece", "Untagged", 0, 0, typeof(Rigidbody2D), typeof(PolygonCollider2D));
        piece.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(Rigidbody2D[])) f.SetValue(window, new[] { piece.GetComponent<Rigidbody2D>() });
            else if (f.FieldType == typeof(PolygonCollider2D[])) f.SetValue(window, new[] { piece.GetComponent<PolygonCollider2D>() });
        return window;
    }
    static GameObject Thing(string tag) => Go(tag, tag, 0, 0, typeof(BoxCollider2D), typeof(Rigidbody2D));

    [Fact]
    public void HardWindowCracksTwiceThenShatters()
    {
        var window = Window<WindowHard>();
        window.sprites = new[] { new Sprite(), new Sprite() };
        var sprite = window.GetComponent<SpriteRenderer>();
        // A cap at 4 leaves the sprite alone. At 5, each hit moves to the next crack sprite and
        // the third hit shatters the window: its collider turns trigger and the piece turns
        // dynamic but stays solid.
        Hit(window, Thing("Cap"), 4);
        Assert.Null(sprite.sprite);
        Hit(window, Thing("Cap"), 5);
        Assert.Same(window.sprites[0], sprite.sprite);
        Hit(window, Thing("Cap"), 5);
        Assert.Same(window.sprites[1], sprite.sprite);
        Hit(window, Thing("Cap"), 5);
        Assert.Null(sprite.sprite);
        Assert.True(window.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(RigidbodyType2D.Dynamic, window.windowRgs[0].bodyType);
        Assert.False(window.windowColliders[0].isTrigger);
    }

    [Theory]
    [InlineData("Cap", 5.1f, true)]
    [InlineData("Cap", 5f, false)]
    [InlineData("Stab", 0f, true)]
    [InlineData("Border", 0f, true)]
    public void LightWindowShatters(string tag, float speed, bool shatters)
    {
        var window = Window<WindowLight>();
        window.breakSound = Go("Sound");
        window.breakSound.SetActive(false);
        // A cap breaks this window above 5 but not at 5, while Stab and Border break it even at 0.
        // Unlike the hard window, its piece colliders turn into triggers.
        Hit(window, Thing(tag), speed);
        Assert.Equal(shatters, window.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(shatters ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic, window.windowRgs[0].bodyType);
        Assert.Equal(shatters, window.windowColliders[0].isTrigger);
    }

    [Fact]
    public void BlocksRemoveLightWindowsAndKeepTheCapSpeed()
    {
        var window = Window<WindowLight>();
        var keeper = Add<MaintainSpeed>();
        var cap = Thing("Cap").GetComponent<Rigidbody2D>();
        window.cap = keeper.cap = cap.gameObject;
        // Both components should cut the cap's (0, 10) to (0, 2.48) when a Block stops touching
        // them.
        foreach (var t in new Component[] { window, keeper })
        {
            cap.velocity = new Vector2(0, 10);
            t.SendMessage("OnCollisionExit2D", new Collision2D(Thing("Block"), Vector2.zero));
            Assert.Equal(new Vector2(0, 2.48f), cap.velocity);
        }
        Hit(window, Thing("Block"));
        Engine.Run(0.02f);
        Assert.True(window == null);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StairWindowBreaksOnlyAboveItsThreshold(bool moving)
    {
        var window = Window<WindowStairs>();
        window.gameObject.AddComponent<PolygonCollider2D>();
        var body = window.gameObject.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        (window.tarPos, window.time, window.isOnStartMove) = (Go("T", "Untagged", 4).transform, 1, moving);
        Engine.Run(0.5f);
        // The threshold lies between 99999 and 100000 whether the window moves or not. Above it,
        // both the window body and its piece turn dynamic.
        Hit(window, Thing("Cap"), 99999);
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Hit(window, Thing("Cap"), 100000);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.Equal(RigidbodyType2D.Dynamic, window.windowRgs[0].bodyType);
    }
}
