/*
 * These tests drive scripted scenes through the Host helpers and check their timing. Go builds
 * tagged objects at a position, Enter and Hit deliver trigger or collision messages, and
 * Engine.Run advances time in seconds, so each assertion is the state expected at some elapsed
 * time. The tests cover an opening that hands control back plus phrase triggers, a text effect, a
 * timed advert that restarts on Space, a force point steered by a joystick, and a BreakBlocker
 * built from a started level.
 */
using System.Linq;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DialogueTests : Host
{
    [Fact]
    public void OpeningLinesHandOverControlAndTriggersShowTheirPhrase()
    {
        // The language is set to Chinese first, so the English check after the level starts shows
        // that the start changed it.
        LeanLocalization.CurrentLanguage = "Chinese";
        var player = StartLevel(more: () =>
        {
            foreach (var n in new[] { "1", "2", "3" }) Go(n).AddComponent<LeanPhrase>().AddEntry("English", "Line " + n);
            Go("Language").AddComponent<ChooseLanguage>();
            var text = Go("Dialogue", "Untagged", 0, 0, typeof(TextMeshPro), typeof(LeanLocalizedTextMeshPro));
            Go("Translator").AddComponent<Translator1_1>().diaglogue = text.GetComponent<TextMeshPro>();
            var opening = Go("Opening").AddComponent<Triggert1_1>();
            (opening.playerBottleLight, opening.arrowLight) = (Go("Light"), Go("Arrow"));
            opening.playerBottleLight.SetActive(false);
            opening.arrowLight.SetActive(false);
        });
        player.isInteractivity = false;
        var dialogue = GameObject.Find("Dialogue").GetComponent<TextMeshPro>();
        Assert.Equal("English", LeanLocalization.CurrentLanguage);
        // The Scenes step has already run 0.02 s, so the first line is expected between about 3.9
        // and 4.1 s: empty and without control at 3.92 s, shown and with control 0.2 s later.
        Engine.Run(3.9f);
        Assert.Equal("", dialogue.text);
        Assert.False(player.isInteractivity);
        Engine.Run(0.2f);
        Assert.Equal("Line 1", dialogue.text);
        Assert.True(player.isInteractivity);
        Engine.Run(5);
        Assert.Equal("Line 2", dialogue.text);
        // GameObject.Find skips inactive objects, so null means the light is still hidden about
        // 9.1 s in. By about 12.1 s the light and the arrow are expected to be active.
        Assert.Null(GameObject.Find("Light"));
        Engine.Run(3);
        Assert.NotNull(GameObject.Find("Light"));
        Assert.NotNull(GameObject.Find("Arrow"));

        var trigger = Add<DiaglogueTrigger>();
        (trigger.triggeredPhrase, trigger.triggeredTransfrom) = (3, Go("Spot", "Untagged", 5, 2).transform);
        Enter(trigger, player.gameObject);
        Assert.Equal("Line 3", dialogue.text);
        Assert.Equal(new Vector3(5, 2, -5), dialogue.transform.position);
    }

    [Fact]
    public void AnimationWaitsForTextThenFadesVisibleCharactersAndPulses()
    {
        var text = Go("Text", "Untagged", 0, 0, typeof(TextMeshPro), typeof(DiaglogueAnimation)).GetComponent<TextMeshPro>();
        Engine.Run(0.5f);
        text.text = new string('x', 999);
        Engine.Run(0.5f);
        text.text = "a b";
        Engine.Run(2.5f);
        // Each character has four vertices in the mesh colours, so a uses 0 to 3, the space 4 to 7
        // and b 8 to 11. Only the visible a and b are expected to be part faded, and the space
        // keeps full alpha.
        var colours = text.textInfo.meshInfo[0].colors32;
        Assert.All(new[] { 0, 8 }.SelectMany(c => colours.Skip(c).Take(4)), c => Assert.InRange(c.a, 100, 200));
        Assert.All(colours.Skip(4).Take(4), c => Assert.Equal(255, c.a));
        Assert.InRange(text.transform.localScale.x, 1.01f, 1.05f);
    }
}

public class AdvertTests : Host
{
    [Fact]
    public void AdvertScenesRunTheirTimelineAndSpaceRestarts()
    {
        GameObject Hidden(string name) { var go = Go(name); go.SetActive(false); return go; }
        Scenes(("Advertise", () =>
        {
            var intro = Go("Intro").AddComponent<RhthymControll>();
            (intro.Box1, intro.Box2, intro.Arrow, intro.Stab, intro.Arrow2) = (Hidden("Box1"), Hidden("Box2"), Hidden("Arrow"), Hidden("Stab"), Hidden("Arrow2"));
            intro.Player = Hidden("Player");
            intro.Player.AddComponent<Rigidbody2D>().gravityScale = 0;
            (intro.time1, intro.time2, intro.time3, intro.time4, intro.addPos1, intro.addForce1) = (1, 1, 1, 1, intro.Player.transform, new Vector3(0, 100));
            var four = Go("Four").AddComponent<ADLevel2_2>();
            (four.Player1, four.Player2, four.Player3, four.Player4, four.time) = (Hidden("P1"), Hidden("P2"), Hidden("P3"), Hidden("P4"), 0.5f);
            var mirror = Go("Mirror").AddComponent<SameBehaviour>();
            (mirror.Player, mirror.Positive) = (intro.Player, -1);
            // SameBehaviour with Positive -1 mirrors this 30-degree turn, so the mirror ends at
            // -30, which eulerAngles reports as 330.
            intro.Player.transform.rotation = Quaternion.Euler(0, 0, 30);
        }));
        var intro = Object.FindObjectOfType<RhthymControll>();
        var body = intro.Player.GetComponent<Rigidbody2D>();
        Near(330, GameObject.Find("Mirror").transform.eulerAngles.z);
        // Times count from the 0.02 s scene start. Box1 and only P1 should be shown by about 3 s,
        // all four players by about 4.5 s, and the arrow and player by about 6.6 s.
        Engine.Run(3);
        Assert.True(intro.Box1.activeSelf && !intro.Box2.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, new[] { "P1", "P2", "P3", "P4" }.Select(n => GameObject.Find(n) != null));
        Engine.Run(1.5f);
        Assert.Equal(new[] { true, true, true, true }, new[] { "P1", "P2", "P3", "P4" }.Select(n => GameObject.Find(n) != null));
        Engine.Run(2.1f);
        Assert.True(intro.Arrow.activeSelf && intro.Player.activeSelf);
        Engine.Run(1);
        Assert.False(intro.Arrow.activeSelf);
        // This matches one 0.02 s step of the force (0, 100) on a mass of 1: 100 × 0.02 = 2. With
        // gravity off, nothing else changes the y velocity.
        Near(2, body.velocity.y);
        Engine.Run(3);
        Assert.True(intro.Stab.activeSelf && !intro.Arrow2.activeSelf);
        Near(6.5f, body.velocity.x);

        Engine.Press(KeyCode.Space);
        Engine.Run(0.02f);
        // Unity's overloaded == treats a destroyed object as null, so the old controller compares
        // equal to null although the reference is kept. The controller found afterwards starts
        // with Box1 hidden again.
        Assert.True(intro == null);
        Assert.False(Object.FindObjectOfType<RhthymControll>().Box1.activeSelf);
    }
}

public class ForcePointTests : Host
{
    [Fact]
    public void StickMovesTheForcePointRoundTheOutline()
    {
        // The stick sits at screen (100, 100). A drag to (400, 100) lies straight to its right,
        // giving direction (1, 0), and a drag to (50, 100) lies to its left.
        var stick = Go("Stick", "RightJoystick", 100, 100).AddComponent<RightJoystick>();
        var point = Go("Point").AddComponent<AddForcePoint>();
        point.bottlePoints = new[] { (0, 0), (1, 0), (1, 1), (0, 1) }.Select(p => Go("P", "Untagged", p.Item1, p.Item2).transform).ToArray();
        (point.addPosition, point.speed) = (Go("Force"), 5);
        Vector3 At() => point.addPosition.transform.position;
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(1, 1), At());
        stick.OnDrag(new PointerEventData { position = new Vector2(400, 100) });
        Assert.Equal(new Vector2(1, 0), stick.Direction);
        Engine.Run(0.2f);
        Assert.Equal(new Vector3(1, 0), At());
        Engine.Run(0.44f);
        Assert.Equal(new Vector3(0, 1), At());
        stick.OnPointerUp(null);
        Engine.Run(0.2f);
        Assert.Equal(new Vector3(0, 1), At());
        stick.OnDrag(new PointerEventData { position = new Vector2(50, 100) });
        Engine.Run(0.22f);
        Assert.Equal(new Vector3(0, 0), At());
    }
}

public class OldControllerTests : Host
{
    /// <summary>
    /// The helper puts a BreakBlocker on the started bottle, copying PlayerControlSingle's parts
    /// with minForce 300, then destroys that controller. The 0.02 s run lets the destroy take
    /// effect before gravity is turned off.
    /// </summary>
    static BreakBlocker Blocker()
    {
        var player = StartLevel();
        var b = player.gameObject.AddComponent<BreakBlocker>();
        (b.cap, b.top, b.bottom, b.mainCamera, b.minForce, b.isInteractivity) = (player.cap, player.top, player.bottom, player.mainCamera, 300, true);
        (b.polygonColliders, b.rigidbody2Ds) = (player.polygonColliders, player.rigidbody2Ds);
        b.platformEff = b.gameObject.AddComponent<PlatformEffector2D>();
        Object.Destroy(player);
        Engine.Run(0.02f);
        b.GetComponent<Rigidbody2D>().gravityScale = 0;
        return b;
    }

    [Fact]
    public void SpaceFiresRightButtonDampsDragFlicksAndCheckpointSaves()
    {
        var b = Blocker();
        var (body, cap) = (b.GetComponent<Rigidbody2D>(), b.cap.GetComponent<Rigidbody2D>());
        Engine.Press(KeyCode.Space);
        Engine.Run(0.04f);
        Assert.Null(cap.transform.parent);
        // 0.196 is 9.81 × 0.02, one step of gravity, so the reading is a launch speed of 4 less
        // one step of falling.
        Near(4 - 0.196f, cap.velocity.y);
        var clone = Go("Clone", "CapClone", 5, 5, typeof(BoxCollider2D));
        Hit(b, clone);
        Assert.Equal(new Vector3(5, 5), cap.transform.position);
        cap.angularVelocity = 90;
        Engine.Press(KeyCode.Space);
        Engine.Run(0.02f);
        // Only one more step of gravity is expected here, because Space does not launch again
        // while the cap is away.
        Near(4 - 2 * 0.196f, cap.velocity.y);
        Hit(b, cap.gameObject);
        Assert.Equal(b.transform, cap.transform.parent);
        Assert.Equal(0, cap.transform.eulerAngles.z);
        Assert.Equal(RigidbodyType2D.Kinematic, cap.bodyType);
        Assert.Equal(Vector2.zero, cap.velocity);
        Engine.Press(KeyCode.Space);
        Engine.Run(0.04f);
        Near(4 - 0.196f, cap.velocity.y);

        body.angularVelocity = 100;
        b.SendMessage("OnMouseEnter");
        Engine.Press(KeyCode.Mouse1);
        Engine.Run(0.04f);
        Assert.Equal(90, body.angularVelocity);
        Assert.Equal(180, b.platformEff.rotationalOffset);
        // Mouse maps world units to pixels, so this drags from (0, 0) to (-1, 0). The flick is
        // expected to send the body right at about 6, against the drag, and to reset
        // rotationalOffset to 0.
        Mouse(b, "OnMouseDown", 0, 0);
        Mouse(b, "OnMouseDrag", -1, 0);
        Mouse(b, "OnMouseUp", -1, 0);
        Assert.Equal(0, b.platformEff.rotationalOffset);
        Engine.Release(KeyCode.Mouse1);
        Engine.Run(0.02f);
        Near(6, body.velocity.x);

        // The checkpoint's name is split at the underscore into the saved level "1-2" and the
        // position 3.
        Enter(b, Solid("CheckPoint", "1-2_3"));
        Assert.Equal(("1-2", 3), (PlayerPrefs.GetString("SavedLevel"), PlayerPrefs.GetInt("SavedLevelPos")));
    }

    [Theory]
    [InlineData("Wall", 10f, false)]
    [InlineData("Wall", 10.5f, true)]
    [InlineData("Soft", 50f, false)]
    [InlineData("Stab", 0f, true)]
    public void BreaksOnAHardHitOrAStab(string tag, float speed, bool breaks)
    {
        var b = Blocker();
        // Hit passes speed as the x of the relative velocity. A Wall breaks the bottle at 10.5 but
        // not at 10, a Soft object not even at 50, and a Stab even at 0.
        Hit(b, Go(tag, tag, 0, 0, typeof(BoxCollider2D)), speed);
        Assert.Equal(breaks, b.GetComponent<PolygonCollider2D>().isTrigger);
        Assert.Equal(breaks ? "Untagged" : "SinglePlayer", b.tag);
        Assert.Equal(breaks, b.rigidbody2Ds.All(r => r.bodyType == RigidbodyType2D.Dynamic && r.gravityScale == 0));
    }
}
