/*
 * Exercises the single-player bottle: flicking with the mouse, the spin limit, firing and docking
 * the cap, and breaking on spikes and borders. Each test starts a level with StartLevel, drives
 * PlayerControlSingle through mouse messages, PlayerFire and Hit, and reads velocities after 0.02
 * s steps, where one step of gravity adds -0.196 to y.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlickTests : Host
{
    [Fact]
    public void FlickPushesTheBottleFromTheReleaseTowardThePress()
    {
        var player = StartLevel();
        var body = player.GetComponent<Rigidbody2D>();
        var power = UIManager.Power;
        power.SetActive(false);
        Mouse(player, "OnMouseDown", 0, 0);
        // The power indicator appears only after a delay: still hidden at 0.06 s, shown by 0.12 s.
        Assert.Equal(new Vector3(960, 540), power.transform.position);
        Engine.Run(0.06f);
        Assert.False(power.activeSelf);
        Engine.Run(0.06f);
        Assert.True(power.activeSelf);

        Mouse(player, "OnMouseDrag", -0.6f, 0.8f);
        // Releasing at (-0.6, 0.8) after a press at the origin points the push along (0.6, -0.8);
        // atan2(-0.8, 0.6) = -53.13°, read back as 306.87°. A 1-unit drag fills half the bar.
        Near(306.87f, power.transform.eulerAngles.z);
        Near(0.5f, power.GetComponent<Image>().fillAmount);
        Mouse(player, "OnMouseUp", -0.6f, 0.8f);
        Assert.False(power.activeSelf);
        body.velocity = Vector2.zero;
        Engine.Run(0.02f);
        // minForce 300 for one 0.02 s step along (0.6, -0.8), and a step of gravity.
        Near(3.6f, body.velocity.x);
        Near(-4.8f - 0.196f, body.velocity.y);
        Assert.Equal(2, player.gameObject.layer);
        Engine.Run(0.76f);
        // The layer changes from 2 to 13 within 0.76 s after release.
        Assert.Equal(13, player.gameObject.layer);
    }

    [Fact]
    public void ForceGrowsWithTheDragUpToOneUnit()
    {
        var player = StartLevel();
        var body = player.GetComponent<Rigidbody2D>();
        Mouse(player, "OnMouseDown", 0, 0);
        Mouse(player, "OnMouseDrag", -3, 0);
        // A 3-unit drag fills the bar but still gives speed 6, the same as the 1-unit flick, so
        // the force stops growing at one unit.
        Assert.Equal(1, UIManager.Power.GetComponent<Image>().fillAmount);
        Mouse(player, "OnMouseUp", -3, 0);
        body.velocity = Vector2.zero;
        Engine.Run(0.02f);
        Near(6, body.velocity.x);
    }

    [Theory]
    [InlineData(1000f, 600f)]
    [InlineData(-1000f, -600f)]
    public void SpinIsClampedBothWays(float spin, float clamped)
    {
        var body = StartLevel().GetComponent<Rigidbody2D>();
        body.angularVelocity = spin;
        Engine.Run(0.02f);
        // ±1000 is cut to ±600 in a single step, keeping the sign.
        Assert.Equal(clamped, body.angularVelocity);
    }

    [Fact]
    public void WithoutInteractivityNothingHappens()
    {
        var player = StartLevel();
        player.isInteractivity = false;
        var body = player.GetComponent<Rigidbody2D>();
        body.angularVelocity = 1000;
        UIManager.Power.SetActive(false);
        Mouse(player, "OnMouseDown", 0, 0);
        Mouse(player, "OnMouseDrag", -1, 0);
        Engine.Run(0.2f);
        Mouse(player, "OnMouseUp", -1, 0);
        Engine.Run(0.02f);
        Assert.False(UIManager.Power.activeSelf);
        Assert.Equal(0, UIManager.Power.GetComponent<Image>().fillAmount);
        // With interactivity off even the spin limit is skipped: the 1000 stays, no bar shows and
        // no push is applied.
        Assert.Equal(1000, body.angularVelocity);
        Assert.Equal(0, body.velocity.x);
    }
}

public class CapTests : Host
{
    [Fact]
    public void CapFliesAlongTheBottleAndDocksBack()
    {
        var player = StartLevel();
        var cap = player.cap.GetComponent<Rigidbody2D>();
        player.PlayerFire();
        Assert.True(Playing("firecap"));
        Assert.Null(cap.transform.parent);
        Assert.Equal(RigidbodyType2D.Dynamic, cap.bodyType);
        Assert.False(cap.GetComponent<BoxCollider2D>().isTrigger);
        cap.angularVelocity = 90;
        Engine.Run(0.02f);
        // Firing gives the cap 4 upward; a second fire while it flies adds nothing, leaving only a
        // second gravity step.
        Near(4 - 0.196f, cap.velocity.y);
        player.PlayerFire();
        Engine.Run(0.02f);
        Near(4 - 2 * 0.196f, cap.velocity.y);

        // Hitting the cap back docks it at local (0, 0.6) with rotation and velocity zeroed and
        // its collider a trigger; firing again detaches it.
        Hit(player, cap.gameObject, -3);
        Assert.Equal(player.transform, cap.transform.parent);
        Assert.Equal(new Vector3(0, 0.6f), cap.transform.localPosition);
        Assert.Equal(0, cap.transform.eulerAngles.z);
        Assert.Equal(Vector2.zero, cap.velocity);
        Assert.True(cap.GetComponent<BoxCollider2D>().isTrigger);
        player.PlayerFire();
        Assert.Null(cap.transform.parent);
    }

    [Fact]
    public void Level2FiresWithoutGravityAtThirtyPercent()
    {
        var player = StartLevel();
        player.Level2 = true;
        player.PlayerFire();
        Engine.Run(0.02f);
        // Level2 fires at 30% of 4, which is 1.2, with no gravity step subtracted.
        Near(1.2f, player.cap.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void CapCloneSwapsOnlyWhileTheCapFlies()
    {
        var player = StartLevel();
        var clone = Add<Rigidbody2D>("Clone", "CapClone", 5, 5);
        clone.bodyType = RigidbodyType2D.Kinematic;
        Hit(player, clone.gameObject);
        // While the cap is docked a clone hit changes nothing; once the cap flies, cap and clone
        // swap positions and the clone stops.
        Assert.Equal(new Vector3(5, 5), clone.transform.position);

        player.PlayerFire();
        clone.velocity = new Vector2(1, 1);
        var capAt = player.cap.transform.position;
        Hit(player, clone.gameObject);
        Assert.Equal(new Vector3(5, 5), player.cap.transform.position);
        Assert.Equal(capAt, clone.transform.position);
        Assert.Equal(Vector2.zero, clone.velocity);
    }
}

public class BreakTests : Host
{
    [Fact]
    public void SpikeBreaksTheBottleAndTheLevelReloads()
    {
        var player = StartLevel();
        Hit(player, Solid("Stab"));
        Assert.True(Playing("bottle_break"));
        Assert.False(Camera.main.GetComponent<dg_simpleCamFollow>().enabled);
        Assert.Equal("Untagged", player.tag);
        // A spike breaks the bottle: main collider a trigger, every piece dynamic and solid; the
        // level reloads between 2.9 and 3.1 s with a new SinglePlayer bottle.
        Assert.True(player.GetComponent<PolygonCollider2D>().isTrigger);
        Assert.All(player.rigidbody2Ds, b => Assert.Equal(RigidbodyType2D.Dynamic, b.bodyType));
        Assert.All(player.polygonColliders, c => Assert.False(c.isTrigger));
        Engine.Run(2.9f);
        Assert.True(player != null);
        Engine.Run(0.2f);
        Assert.True(player == null);
        Assert.Equal("SinglePlayer", Object.FindObjectOfType<PlayerControlSingle>().tag);
    }

    [Fact]
    public void BorderBreaksAndOtherContactsOnlySoundAfterTheFirstSound()
    {
        var player = StartLevel();
        player.PlayerFire();
        Hit(player, Solid("Untagged"), 50);
        // A hard contact right after firing plays no sound; the same contact 0.6 s later plays
        // hit_wall and leaves the bottle whole, while a Border hit breaks it.
        Assert.False(Playing("hit_wall"));
        Engine.Run(0.6f);
        Hit(player, Solid("Untagged"), 50);
        Assert.True(Playing("hit_wall"));
        Assert.Equal("SinglePlayer", player.tag);
        Hit(player, Solid("Border"));
        Assert.Equal("Untagged", player.tag);
    }

    [Fact]
    public void AdvertiseSceneDoesNotReload()
    {
        var player = StartLevel("Advertise");
        Hit(player, Solid("Stab"));
        Engine.Run(3.2f);
        // In the Advertise scene a broken bottle is kept past the 3.1 s reload time.
        Assert.True(player != null);
    }
}
