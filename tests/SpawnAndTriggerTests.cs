/*
 * Runs the level spawners, trigger zones and background movers in one scene and checks counts,
 * positions and velocities at set times. Prefab builds a tagged, gravity-free body with a box
 * collider, so N can count each spawner's output by tag and its launch velocity reads directly.
 * The trigger test sends enter and exit messages from the player bottle, and the background test
 * moves a bottle and presses Return.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnerTests : Host
{
    static GameObject Prefab(string tag) => Engine.Prefab(tag, go =>
    {
        go.tag = tag;
        // Zero gravity keeps spawned velocities equal to the launch impulse.
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<BoxCollider2D>();
    });
    static Transform At(float x, float y = 0) => Go("Point", "Untagged", x, y).transform;
    static int N(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    [Fact]
    public void SpawnersMakeTheirObjectsOnTimeAndRemoveThem()
    {
        var a = Go("A").AddComponent<Instantiate2_2>();
        (a.spawnTrans, a.bottlePrefab) = (At(10), Prefab("A"));
        var b = Go("B").AddComponent<Level1_3Manage>();
        (b.bottle, b.transformPos) = (Prefab("B"), At(-10));
        var c = Go("C").AddComponent<SingleManage1_1>();
        (c.bottle, c.bottlePosition1, c.bottlePosition2, c.bottlePosition3) = (Prefab("C"), At(1), At(2), At(3));
        var d = Go("D").AddComponent<SpawnVolleyball>();
        (d.volleyballPrefab, d.spawnPos, d.spawnTime, d.repeatTime, d.destroyTime) = (Prefab("D"), At(0, 5), 1, 1, 2.5f);
        (d.forceValueXmin, d.forceValueXmax, d.forceValueYmin, d.forceValueYmax) = (100, 200, 300, 400);
        var e = Go("E").AddComponent<BottleAutoFire>();
        (e.bottom, e.top, e.capPrefab, e.intervalTime, e.minForce, e.maxFocre) = (At(0), At(0, 1), Prefab("E"), 1, 100, 200);
        e.spawnPos = At(0, 1);
        e.spawnPos.SetParent(e.transform);
        e.capRg = Go("Cap", "Untagged", 0, 1, typeof(Rigidbody2D), typeof(BoxCollider2D)).GetComponent<Rigidbody2D>();
        (e.capRg.bodyType, e.capRg.gravityScale, e.capCd) = (RigidbodyType2D.Kinematic, 0, e.capRg.GetComponent<BoxCollider2D>());
        // Kept to check that the cap present at the start is launched and later removed.
        var firstCap = e.capRg;

        Engine.Run(2.04f);
        var spawned = GameObject.FindGameObjectWithTag("A");
        // At 2.04 s: one A, B and E, no C yet, and two volleyballs from the spawns at 1 s and 2 s.
        Assert.Equal(new[] { 1, 1, 0, 2, 1 }, new[] { "A", "B", "C", "D", "E" }.Select(N));
        Assert.InRange(spawned.transform.position.x, 8.7f, 10);
        Assert.InRange(spawned.transform.position.y, -0.5f, 0.5f);
        // The A object is launched at x -30 from a point between x 8.7 and 10 and within 0.5 of y
        // 0.
        Assert.Equal(-30, spawned.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(new Vector2(-10, 0), (Vector2)GameObject.FindGameObjectWithTag("B").transform.position);
        Assert.InRange(GameObject.FindGameObjectWithTag("B").transform.eulerAngles.z, 0, 180);
        var ball = GameObject.FindGameObjectWithTag("D").GetComponent<Rigidbody2D>();
        // Forces of 100–200 and 300–400 over one 0.02 s step give the ball x 2–4 and y 6–8; the
        // cap's 100–200 give y 2–4.
        Assert.InRange(ball.velocity.x, 2, 4);
        Assert.InRange(ball.velocity.y, 6, 8);
        Assert.Equal(RigidbodyType2D.Dynamic, firstCap.bodyType);
        Assert.False(firstCap.GetComponent<BoxCollider2D>().isTrigger);
        Assert.InRange(firstCap.velocity.y, 2, 4);
        var next = GameObject.FindGameObjectWithTag("E");
        Assert.Null(next.transform.parent);
        Assert.Equal(new Vector2(0, 1), (Vector2)next.transform.position);

        Engine.Run(1);
        // Volleyballs spawn at 1, 2, 3 and 4 s and each lasts 2.5 s, so 3 are alive at 3.04 s (1,
        // 2, 3) and at 4.04 s (2, 3, 4; the first is gone at 3.5 s).
        Assert.Equal(new[] { 1, 1, 3, 3, 2 }, new[] { "A", "B", "C", "D", "E" }.Select(N));
        Engine.Run(1);
        Assert.Equal(new[] { 2, 2, 3, 3, 3 }, new[] { "A", "B", "C", "D", "E" }.Select(N));
        Engine.Run(8);
        // The first cap is gone by 12.04 s; the first A outlives 31.94 s of run time and is gone
        // by 32.14 s.
        Assert.True(firstCap == null);
        Engine.Run(19.9f);
        Assert.True(spawned != null);
        Engine.Run(0.2f);
        Assert.True(spawned == null);
    }
}

public class TriggerTests : Host
{
    [Fact]
    public void TriggersShowHideAnimateAndCollectTheCoin()
    {
        var player = StartLevel();
        var bottle = player.gameObject;
        var show = Add<Trigger1>();
        show.triggeredItems = new[] { Go("One"), Go("Two") };
        foreach (var item in show.triggeredItems) item.SetActive(false);
        var tutorial = Add<TutorialManager>();
        (tutorial.g1_active, tutorial.g2_deactive) = (Go("Hint"), Go("Old"));
        tutorial.g1_active.SetActive(false);
        var animation = Go("Anim", "Untagged", 0, 0, typeof(BoxCollider2D), typeof(Animator)).AddComponent<AnimationTrigger>();
        var coin = Add<GetCoin>(y: 1);
        var sprite = coin.gameObject.AddComponent<SpriteRenderer>();

        Enter(show, Solid("Untagged"));
        // An Untagged body triggers nothing; only the player bottle does.
        Assert.False(show.triggeredItems[0].activeSelf);
        foreach (var t in new Component[] { show, tutorial, animation, coin }) Enter(t, bottle);
        Assert.True(show.triggeredItems.All(i => i.activeSelf));
        Assert.Equal((true, false), (tutorial.g1_active.activeSelf, tutorial.g2_deactive.activeSelf));
        Assert.True(animation.GetComponent<Animator>().enabled);
        Assert.True(Playing("getcoin"));
        foreach (var t in new Component[] { tutorial, animation }) Enter(t, bottle, "OnTriggerExit2D");
        // Leaving the tutorial zone hides the hint and keeps the old object hidden; leaving the
        // animation zone stops the animator.
        Assert.Equal((false, false), (tutorial.g1_active.activeSelf, tutorial.g2_deactive.activeSelf));
        Assert.False(animation.GetComponent<Animator>().enabled);

        Engine.Run(0.76f);
        Near(1.2f, coin.transform.position.y);
        // In 0.76 s the coin rises 0.2 and fades out; touching it again plays no sound and it is
        // removed within 0.06 s.
        Near(0, sprite.color.a);
        Enter(coin, bottle);
        Assert.False(Playing("getcoin"));
        Assert.True(coin != null);
        Engine.Run(0.06f);
        Assert.True(coin == null);
    }
}

public class BackgroundTests : Host
{
    [Fact]
    public void BackgroundsMoveWithReturnAndWithTheBottle()
    {
        var back = Go("Back").AddComponent<BackgroundMove>();
        (back.moveSpeed, back.moveRestrictx) = (1, -3);
        var bottle = Bottle();
        bottle.velocity = new Vector2(5, 0);
        var parallax = Go("Far").AddComponent<MoveBackground>();
        parallax.ratio = 0.1f;
        Engine.Run(0.1f);
        Assert.Equal(0, back.transform.position.x);
        // BackgroundMove stays put until Return is pressed, while MoveBackground follows the
        // bottle to x 2.5 after 0.1 s.
        Near(2.5f, parallax.transform.position.x);
        Engine.Press(KeyCode.Return);
        Engine.Run(0.04f);
        Assert.Equal(-2, back.transform.position.x);
        Engine.Run(0.2f);
        // After Return it reaches -2 in 0.04 s and then stops at moveRestrictx, -3.
        Assert.Equal(-3, back.transform.position.x);
    }
}
