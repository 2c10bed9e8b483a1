/*
 * These tests check hazards and zones by sending the messages the Host helpers build, then reading
 * animator flags, body settings and positions after set amounts of Engine.Run time. One cat is
 * followed through walking, standing, eating and dying. Other tests cover force, gravity and
 * rotation zones, a reset point with a cool-down, destroyers and a stopper, drag helpers, and a
 * bottle that gains mass in water.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class HazardTests : Host
{
    [Fact]
    public void HammersFlyOnceAndTheCatWalksEatsAndDies()
    {
        var bottle = Bottle();
        var hammer = Go("Hammer", "Untagged", 0, 0, typeof(Rigidbody2D)).AddComponent<HammerMove>();
        (hammer.allowFly, hammer.flySpeed, hammer.direction1, hammer.direction2, hammer.enabled) = (true, 100, 1, 2, false);
        var start = Add<StartMove>();
        start.MoveHammer = new[] { hammer.gameObject };
        var cat = Go("Cat", "Untagged", 0, 0, typeof(Rigidbody2D), typeof(Animator)).AddComponent<CatMovement>();
        (cat.catSpeed, cat.allowCatMove) = (1, true);
        cat.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var looks = cat.gameObject.AddComponent<CatAnimationManager>();
        var animator = cat.GetComponent<Animator>();
        // A kinematic cat with catSpeed 1 should cover about 1 unit in 1 s.
        Engine.Run(1);
        Near(1, cat.transform.position.x, 0.03f);
        Assert.Equal(0, hammer.GetComponent<Rigidbody2D>().velocity.x);
        Enter(start, bottle.gameObject);
        Engine.Run(0.02f);
        Assert.InRange(hammer.GetComponent<Rigidbody2D>().velocity.x, 2, 4);

        Hit(cat, Go("Tile", "TilePlatform"));
        Assert.True(animator.GetBool("Walk"));
        // After the cat touches the bottle, the next tile contact should switch it from walking to
        // standing, and it then stays near x 1.
        Hit(cat, bottle.gameObject);
        Hit(cat, Go("Tile", "TilePlatform"));
        Assert.False(animator.GetBool("Walk"));
        Assert.True(animator.GetBool("Static"));
        Engine.Run(0.5f);
        Near(1, cat.transform.position.x, 0.03f);
        // Overweight is expected only after the fourth fish, not after any of the first three.
        for (int i = 1; i <= 4; i++)
        {
            Assert.False(animator.GetBool("Overweight"));
            Enter(cat, Solid("Fish"));
        }
        Assert.True(animator.GetBool("Overweight"));
        Assert.Equal(4, looks.eatFishCount);
        // The step lets the eaten fish be destroyed, after which no Fish-tagged object is found.
        Engine.Run(0.02f);
        Assert.Null(GameObject.FindGameObjectWithTag("Fish"));
        cat.allowCatMove = true;
        Hit(cat, Go("Spike", "Stab"));
        Assert.False(cat.allowCatMove);
        Assert.True(animator.GetBool("Die"));
        Assert.Equal(RigidbodyType2D.Kinematic, cat.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void ZonesChangeTheBottle()
    {
        var player = StartLevel();
        var body = player.GetComponent<Rigidbody2D>();
        var force = Add<ChangeForce>();
        force.heartAnimation = Go("Heart", "Untagged", 0, 0, typeof(Animator));
        force.heartAnimation.GetComponent<Animator>().enabled = false;
        Enter(force, Solid("Untagged"));
        // basicForce is static on FloatingJoystick, so the value is read from the class, not from
        // an instance.
        Assert.Equal(350, FloatingJoystick.basicForce);
        Assert.True(force.heartAnimation.GetComponent<Animator>().enabled);
        Enter(Add<ChangeGravity>(), player.gameObject);
        Enter(Add<RestrictRotation>(), player.gameObject);
        Assert.Equal((-1f, 200f), (body.gravityScale, player.minForce));
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);

        var reset = Add<ResetRotation>();
        reset.transform.rotation = Quaternion.Euler(0, 0, 30);
        reset.Pos = Go("Pos", "Untagged", 3, 1).transform;
        body.velocity = new Vector2(5, 5);
        Enter(reset, player.gameObject);
        Assert.Equal(new Vector2(3, 1), (Vector2)player.transform.position);
        Assert.Equal(reset.Pos, player.transform.parent);
        Near(30, player.transform.eulerAngles.z);
        Assert.Equal(Vector2.zero, body.velocity);
        Enter(reset, player.gameObject, "OnTriggerExit2D");
        Assert.Null(player.transform.parent);
        // The entry refused at 1.9 s does not restart the wait, or the entry 0.2 s later would be
        // refused too. Re-entry is blocked for somewhere between 1.9 and 2.1 s after the first
        // entry.
        Engine.Run(1.9f);
        Enter(reset, player.gameObject);
        Assert.Null(player.transform.parent);
        Engine.Run(0.2f);
        Enter(reset, player.gameObject);
        Assert.Equal(reset.Pos, player.transform.parent);
    }

    [Fact]
    public void DestroyerAndStopper()
    {
        var destroyer = Add<Destroyer>();
        var (rock, cap, glass, ball) = (Solid("Untagged"), Go("Cap", "Cap"), Solid("Glass"), Solid("Untagged"));
        // The cap has no collider, so its Collision2D.collider is null and only its tag can decide
        // the outcome. Untagged objects survive both a collision and a trigger.
        Hit(destroyer, rock);
        Hit(destroyer, cap);
        Enter(destroyer, glass);
        Enter(destroyer, ball);
        Engine.Run(0.02f);
        // o == null uses Unity's overloaded equality, which is true for a destroyed object.
        Assert.Equal(new[] { true, false, false, true }, new[] { rock, cap, glass, ball }.Select(o => o == null));

        var stop = Add<ADLevel3_2>();
        stop.TMP = Go("Text", "Untagged", 0, 0, typeof(TextMeshPro));
        stop.TMP.SetActive(false);
        var bottle = Bottle();
        bottle.velocity = new Vector2(3, 0);
        Enter(stop, bottle.gameObject);
        Assert.Equal(Vector2.zero, bottle.velocity);
        Assert.True(stop.TMP.activeSelf);
    }

    [Fact]
    public void DragHelpers()
    {
        var bottle = Bottle();
        var noDrag = Add<CantDragAllTheTime>();
        Go("Camera", "MainCamera", 0, 0, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        var drag = Go("Ball", "Untagged", 0, 0, typeof(Rigidbody2D), typeof(SpringJoint2D)).AddComponent<PlayerDrag>();
        drag.rightPos = Go("Anchor").transform;
        Engine.Run(0.02f);
        // Releasing the mouse on CantDragAllTheTime turns the bottle's collider off for a spell
        // that has ended by 0.52 s.
        noDrag.SendMessage("OnMouseUp");
        Assert.False(bottle.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.52f);
        Assert.True(bottle.GetComponent<BoxCollider2D>().enabled);

        Mouse(drag, "OnMouseDown", 1, 1);
        Assert.True(drag.GetComponent<Rigidbody2D>().isKinematic);
        Engine.Run(0.02f);
        Assert.Equal(new Vector3(1, 1), drag.transform.position);
        // The pointer is at world (5, 0), yet the ball is expected at (3, 0).
        Input.mousePosition = new Vector3(960 + 5 * 108, 540);
        Engine.Run(0.02f);
        Assert.Equal(new Vector3(3, 0), drag.transform.position);
        drag.SendMessage("OnMouseUp");
        Assert.False(drag.GetComponent<Rigidbody2D>().isKinematic);
        // The spring joint should be back on 0.06 s after release and off again by 0.12 s.
        Engine.Run(0.06f);
        Assert.True(drag.GetComponent<SpringJoint2D>().enabled);
        Engine.Run(0.06f);
        Assert.False(drag.GetComponent<SpringJoint2D>().enabled);
    }
}

public class WaterTests : Host
{
    [Fact]
    public void BottleFillsInWaterAndDrainsOutOfIt()
    {
        var player = StartLevel();
        var body = player.GetComponent<Rigidbody2D>();
        var water = Add<BottleSink>();
        var indicator = Solid("WaterIndicator");
        Engine.Run(0.02f);
        // Four stays touching a WaterIndicator should mark the bottle as in water and raise its
        // mass from 0.995 by 0.02.
        for (int i = 0; i < 4; i++) Enter(water, indicator, "OnTriggerStay2D");
        Engine.Run(0.02f);
        Assert.True(player.isInWater);
        Near(0.995f + 0.02f, body.mass, 0.0001f);
        Enter(water, player.gameObject, "OnTriggerExit2D");
        Assert.False(player.isInWater);
        // Out of the water, the mass should fall back to 0.995 within 0.1 s and stay there, not
        // below.
        Engine.Run(0.1f);
        Near(0.995f, body.mass, 0.0001f);
        Engine.Run(0.1f);
        Near(0.995f, body.mass, 0.0001f);
        // At a mass of 4, a further stay leaves the mass unchanged.
        body.mass = 4;
        Enter(water, indicator, "OnTriggerStay2D");
        Assert.Equal(4, body.mass);

        var cap = Go("Cap", "Cap", 0, 0, typeof(Rigidbody2D)).AddComponent<CapChangeMass>();
        // The cap should gain 0.02 on its default mass of 1 once it has been in Water and then
        // touches the indicator.
        Enter(cap, Solid("Water"), "OnTriggerStay2D");
        Enter(cap, indicator, "OnTriggerStay2D");
        Assert.Equal(1.02f, cap.GetComponent<Rigidbody2D>().mass);
    }
}
