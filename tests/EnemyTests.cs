using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    readonly GameObject player;

    public EnemyTests()
    {
        player = Obj(0, 0, 100);
        player.AddComponent<SphereCollider>();
    }

    Enemy Enemy(GameObject go)
    {
        go.AddComponent<NavMeshAgent>();
        var enemy = go.AddComponent<Enemy>();
        enemy.player = enemy.player_lookat = player;
        enemy.view_range = 10;
        enemy.attack_distance = 2;
        return enemy;
    }

    /// <summary>
    /// The offset is taken from the enemy's current position, so the distances 5, 1.5 and 50 stay
    /// exact after the enemy has moved while chasing.
    /// </summary>
    void PlayerAt(GameObject from, float z) => player.transform.position = from.transform.position + new Vector3(0, 0, z);

    [Fact]
    public void EnemyChasesAttacksSearchesAndPatrols()
    {
        var go = Obj();
        var enemy = Enemy(go);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Patrolling, enemy.state);

        // With view_range 10 and attack_distance 2, a distance of 5 is in sight but beyond attack
        // reach, 1.5 is inside attack reach, and 50 is out of sight.
        PlayerAt(go, 5);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Chasing, enemy.state);
        PlayerAt(go, 1.5f);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Attack, enemy.state);
        PlayerAt(go, 5);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Chasing, enemy.state);

        // This is the player's last seen spot. After losing sight, the enemy is expected to end up
        // there before it patrols again.
        var last = player.transform.position;
        PlayerAt(go, 50);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Searching, enemy.state);
        Engine.Step(100);
        Assert.Equal(global::Enemy.State.Patrolling, enemy.state);
        Assert.True(go.transform.position == last);

        // Dead is set by hand and must stick even with the player in sight, and the agent's speed
        // is expected to be 0.
        enemy.state = global::Enemy.State.Dead;
        PlayerAt(go, 5);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Dead, enemy.state);
        Assert.Equal(0, go.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void OnlyTheEnemyLayerDoesNotBlockSight()
    {
        var go = Obj();
        var enemy = Enemy(go);
        // The wall's sphere, radius 0.5 at z 3, lies on the line from the enemy at z 0 to the
        // player at z 5. On the Enemy layer it must not hide the player, on layer 0 it does, and
        // once inactive the stub's casts skip it.
        var wall = Obj(0, 0, 3);
        wall.AddComponent<SphereCollider>();
        wall.layer = LayerMask.NameToLayer("Enemy");
        PlayerAt(go, 5);
        Engine.Step();
        Assert.Equal(global::Enemy.State.Chasing, enemy.state);

        wall.layer = 0;
        Engine.Step();
        Assert.Equal(global::Enemy.State.Searching, enemy.state);
        wall.active = false;
        Engine.Step();
        Assert.Equal(global::Enemy.State.Chasing, enemy.state);
    }

    [Fact]
    public void TreePersonFollowsEnemyAndDiesOnTheThirdArrow()
    {
        var go = Obj();
        var enemy = Enemy(go);
        // With Enemy disabled, only the test changes its state, and the animations checked follow
        // the states set here.
        enemy.enabled = false;
        var animation = Anim(go, "TP_Idle", "TP_Walk", "TP_Attack", "TP_Death", "TP_Hit");
        go.AddComponent<AudioSource>();
        var tree = go.AddComponent<TreePerson>();
        tree.damagezone = Obj();
        tree.treedamage = Sound();
        Engine.Step();
        Assert.True(animation.IsPlaying("TP_Idle"));
        enemy.state = global::Enemy.State.Chasing;
        Engine.Step();
        Assert.True(animation.IsPlaying("TP_Walk"));
        enemy.state = global::Enemy.State.Attack;
        Engine.Step();
        Assert.True(animation.IsPlaying("TP_Attack"));

        for (int i = 0; i < 3; i++)
        {
            // Stopping the audio before each arrow makes isPlaying show that this hit started
            // treedamage again.
            go.audio.Stop();
            go.SendMessage("on_arrow_collision");
            Assert.True(go.audio.isPlaying && go.audio.clip == tree.treedamage);
        }
        Engine.Step();
        Assert.True(animation.IsPlaying("TP_Death") && tree.damagezone == null);
        Assert.Equal(global::Enemy.State.Dead, enemy.state);
    }

    Stonegiant Giant(GameObject go, params GameObject[] waypoints)
    {
        // At x 100 the player is far outside view_range 10, so the giant is left to its waypoints.
        player.transform.position = new Vector3(100, 0, 0);
        Enemy(go);
        Anim(go, "stonegiant_hit", "stonegiant_spit", "stonegiant_walk", "stonegiant_attack", "stonegiant_idle");
        var giant = go.AddComponent<Stonegiant>();
        giant.waypoints = waypoints.Select(w => w.transform).ToArray();
        giant.voice = Obj().AddComponent<AudioSource>();
        giant.spit_sound = Sound();
        giant.scene_transition = Obj().AddComponent<SceneTransition>();
        giant.scene_transition.sceneToLoad = "next";
        giant.spit_prefab = Prefab();
        return giant;
    }

    [Fact]
    public void StoneGiantPatrolsAndDiesOfThreeMagicHits()
    {
        var go = Obj();
        var waypoints = new[] { Obj(10, 0, 0), Obj(0, 0, 10), Obj(-10, 0, 0) };
        Giant(go, waypoints);
        var agent = go.GetComponent<NavMeshAgent>();
        // After 200 steps from the origin, the giant is expected to be walking toward the second
        // waypoint, (0, 0, 10).
        Engine.Step(200);
        Assert.True(go.GetComponent<Animation>().IsPlaying("stonegiant_walk"));
        Assert.True(agent.destination == waypoints[1].transform.position);

        // Three magic hits take the scale from 1 to 0.4. The next scene is expected to load
        // exactly between step 239 and step 240 after them.
        for (int i = 0; i < 3; i++) go.SendMessage("on_tomahawk_collision", true);
        Assert.Equal(0.4f, go.transform.localScale.x, 3);
        Engine.Step(239);
        Assert.Equal(global::Enemy.State.Dead, go.GetComponent<Enemy>().state);
        Assert.Null(Application.loadedLevelName);
        Engine.Step();
        Assert.Equal("next", Application.loadedLevelName);
    }

    [Fact]
    public void PlainHitSendsGiantToTheFurthestWaypointToSpit()
    {
        var go = Obj();
        var waypoints = new[] { Obj(10, 0, 0), Obj(-10, 0, 0), Obj(0, 0, 10) };
        var giant = Giant(go, waypoints);
        // From the origin all three waypoints are 10 away, so which one counts as furthest depends
        // on where the giant stands after this first step.
        Engine.Step();
        go.SendMessage("on_tomahawk_collision", false);
        Assert.Equal(1, go.transform.localScale.x);
        Assert.True(go.GetComponent<NavMeshAgent>().destination == waypoints[1].transform.position);

        Engine.Step(160);
        Assert.True(go.GetComponent<Animation>().IsPlaying("stonegiant_spit") && giant.voice.clip == giant.spit_sound);
        go.SendMessage("make_spit");
        Engine.Step();
        var spit = Tracker.all.Single();
        Engine.Step(1500);
        Assert.True(spit == null);
    }
}
