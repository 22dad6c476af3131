using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    readonly GameObject body;
    readonly Player player;

    public PlayerTests()
    {
        body = Obj(1, 0, 1);
        body.AddComponent<SphereCollider>().radius = 1;
        player = body.AddComponent<Player>();
        player.time_to_regen = 1;
        player.footsteps = body.AddComponent<AudioSource>();
        player.clips = new[] { Sound(), Sound(), Sound(), Sound() };
    }

    static Collider Tagged(string tag)
    {
        var go = Obj();
        go.tag = tag;
        return go.AddComponent<SphereCollider>();
    }

    [Fact]
    public void PlayerTakesDamageRegrowsAndShowsTheOverlay()
    {
        var damage = Tagged("Damage");
        damage.gameObject.AddComponent<Damage>().damage_dealt = 30;
        Engine.Step();
        body.SendMessage("OnTriggerEnter", damage);
        Assert.Equal(70, player.health);
        Engine.Step();
        // An overlay alpha of 0.3 is expected at health 70, after 30 points lost.
        Assert.Equal(0.3f, GUI.color.a, 3);
        body.SendMessage("TakeDamage", 10f);
        // Health stays at 60 through 45 steps, has regrown to 64 ten steps later, and is expected
        // to stop at exactly 100.
        Engine.Step(45);
        Assert.Equal(60, player.health);
        Engine.Step(10);
        Assert.Equal(64, player.health);
        Engine.Step(100);
        Assert.Equal(100, player.health);

        body.SendMessage("OnFootStrike");
        Assert.Contains(player.footsteps.clip, player.clips);
        Assert.True(player.footsteps.isPlaying);
    }

    [Fact]
    public void PlayerRespawnsAfterTimeToRegenAtTheLastCheckpoint()
    {
        Engine.Step();
        body.transform.position = new Vector3(9, 9, 9);
        // The second hit is expected to do nothing: 100 − 150 gives −50, not −200.
        body.SendMessage("TakeDamage", 150f);
        body.SendMessage("TakeDamage", 150f);
        Assert.Equal(-50, player.health);
        Engine.Step(45);
        // Before any checkpoint, the respawn point is the body's start, (1, 0, 1). 45 steps are
        // too soon and 55 are enough.
        Assert.True(body.transform.position == new Vector3(9, 9, 9));
        Engine.Step(10);
        Assert.True(body.transform.position == new Vector3(1, 0, 1));
        Assert.Equal(100, player.health);

        var checkpoint = Tagged("Checkpoint");
        checkpoint.gameObject.AddComponent<Checkpoint>().respawn_position = new Vector3(5, 0, 5);
        body.SendMessage("OnTriggerEnter", checkpoint);
        body.SendMessage("TakeDamage", 100f);
        Engine.Step(55);
        Assert.True(body.transform.position == new Vector3(5, 0, 5));
    }

    [Fact]
    public void FlyingHeadScreamsAvoidsAndDiesOfThreeCoals()
    {
        var camera = MainCamera();
        camera.audio.clip = Sound(100);
        camera.audio.Play();
        player.time_to_regen = 100;
        var head = Obj(1, 2, 16);
        head.layer = LayerMask.NameToLayer("flyinghead");
        head.AddComponent<SphereCollider>();
        head.AddComponent<Rigidbody>();
        head.AddComponent<AudioSource>();
        var flying = head.AddComponent<FlyingHead>();
        flying.screamfrom = head.transform;
        // The head starts (0, 2, 15) from the body, a squared distance of 4 + 225 = 229, set
        // against sq_range 400 and sq_homerange 25.
        flying.target = body;
        flying.sq_range = 400;
        flying.sq_homerange = 25;
        flying.speed = 5;
        flying.buoyancy = 9.81f;
        flying.home = Obj(1, 2, 60).transform;
        flying.final_line = Sound();
        flying.explosion = Prefab();
        Engine.Step(50);
        // Expects 0.7 health lost per step, so 100 − 35 = 65 after 50 steps, while the head has
        // moved in from z 16 but not past z 1.
        Assert.Equal(100 - 0.7f * 50, player.health, 2);
        Assert.InRange(head.transform.position.z, 1, 15.5f);

        // After an arrow, the head is expected to deal no damage for 99 steps and to resume within
        // two more.
        head.SendMessage("on_arrow_collision");
        float health = player.health;
        Engine.Step(99);
        Assert.Equal(health, player.health);
        Engine.Step(2);
        Assert.True(player.health < health);

        var coal = Obj().AddComponent<flamingcoal>();
        coal.enabled = false;
        for (int i = 0; i < 3; i++) head.SendMessage("on_coal_collision", coal);
        Engine.Step();
        // Three coals give three tracked copies of the explosion prefab and silence the camera's
        // music. 900 steps later the credits load, with the cursor shown.
        Assert.Equal(3, Tracker.all.Count);
        Assert.False(camera.audio.isPlaying);
        Engine.Step(900);
        Assert.Equal("credits", Application.loadedLevelName);
        Assert.True(Screen.showCursor && camera.audio.clip == flying.final_line);
    }

    GameObject Dog()
    {
        var dog = Obj();
        dog.AddComponent<Animation>();
        var script = dog.AddComponent<Dog>();
        script.waypoints = new[] { Obj(), Obj(5, 0, 0), Obj(10, 0, 0) }.Select(w => w.transform).ToArray();
        script.player = body.transform;
        script.wait_proximity = 3;
        script.stand = Clip("stand");
        script.sit = Clip("sit");
        script.run = Clip("run");
        return dog;
    }

    [Fact]
    public void DogLeadsThePlayerAlongItsWaypointsAndSits()
    {
        var dog = Dog();
        var animation = dog.GetComponent<Animation>();
        // Waypoints lie at x 0, 5 and 10. A player 5 behind the first one is beyond wait_proximity
        // 3, so the dog is expected not to leave the origin.
        body.transform.position = new Vector3(-5, 0, 0);
        Engine.Step(10);
        Assert.True(dog.transform.position == Vector3.zero);

        for (int i = 0; i < 200; i++)
        {
            // Kept one unit behind the dog on each step, the player stays close until the dog sits
            // near the last waypoint.
            body.transform.position = dog.transform.position - new Vector3(1, 0, 0);
            Engine.Step();
        }
        Assert.True(animation.IsPlaying("sit"));
        Assert.InRange(dog.transform.position.x, 9.25f, 10);
    }

    [Fact]
    public void DogWaitsWhenThePlayerFallsBehind()
    {
        var dog = Dog();
        var animation = dog.GetComponent<Animation>();
        // At x −1 the player is 6 from the second waypoint, so the dog stops there, standing.
        // Moving the player to x 4 sends the dog on to x 10.
        body.transform.position = new Vector3(-1, 0, 0);
        Engine.Step(100);
        Assert.True(animation.IsPlaying("stand"));
        Assert.True(dog.transform.position == new Vector3(5, 0, 0));

        body.transform.position = new Vector3(4, 0, 0);
        Engine.Step(100);
        Assert.True(dog.transform.position == new Vector3(10, 0, 0));
    }
}
