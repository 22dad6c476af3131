/*
 * Tests the tomahawk gameplay: picking one up, throwing it into a tree, the magic state from spit,
 * and the tree tipping over. The constructor builds one shared scene of a player, a hand, a
 * tomahawk prefab, a reticle camera and a tree, and each test drives it with messages, input
 * presses and Engine.Step. Results are read back from component fields and the active state of
 * objects.
 */
using UnityEngine;
using Xunit;

// The player with a tomahawk hand, the camera's reticle and a tree to throw at.
public class TomahawkTests : SceneTest
{
    readonly GameObject player, hand, particles, tree;
    readonly TomahawkControls controls;
    readonly ShooterGameCamera reticle;
    readonly logscript log;

    /// <summary>
    /// The aim point (0, 2, 6) sits just above the tree at (0, 1, 6), whose 1.5 collider radius
    /// lets a throw from the hand land in it.
    /// </summary>
    public TomahawkTests()
    {
        // The reticle script goes on the main camera, so the spit test can also check that
        // camera's audio for battle music.
        reticle = MainCamera().gameObject.AddComponent<ShooterGameCamera>();
        reticle.reticle = new Texture2D(32, 32);
        player = Obj();
        player.AddComponent<SphereCollider>();
        Anim(player, "throw");
        hand = Obj(0.3f, 1.5f, 0.5f, player.transform);
        // The particles are a child of the hand, so the magic test can see them moved onto the
        // thrown tomahawk.
        particles = Obj(0, 0, 0, hand.transform);
        var prefab = Prefab();
        var tomahawk = prefab.AddComponent<Tomahawk>();
        tomahawk.source = prefab.AddComponent<AudioSource>();
        tomahawk.hit_sound = Sound();
        controls = player.AddComponent<TomahawkControls>();
        controls.script = reticle;
        controls.throw_anim = Clip("throw");
        controls.animation_bone = hand.transform;
        controls.aim_at = Obj(0, 2, 6).transform;
        controls.in_hand = hand;
        controls.tomahawk_prefab = prefab;
        controls.battle_music = Sound(60);
        controls.magic_particles = particles;
        tree = Obj(0, 1, 6);
        tree.AddComponent<SphereCollider>().radius = 1.5f;
        tree.AddComponent<AudioSource>().clip = Sound();
        log = tree.AddComponent<logscript>();
    }

    /// <summary>
    /// Puts a pickup two units ahead with a sound, plus a model and a text object that a real
    /// pickup removes.
    /// </summary>
    PickupTomahawk Pickup()
    {
        var pickup = Obj(0, 0, 2);
        pickup.AddComponent<AudioSource>().clip = Sound();
        var script = pickup.AddComponent<PickupTomahawk>();
        script.player = player;
        script.tomahawk = Obj(0, 0, 2);
        script.text = Obj();
        return script;
    }

    /// <summary>
    /// Reads the controls' thrown field, which holds the tomahawk object created by the last throw.
    /// </summary>
    GameObject Thrown() => Field<GameObject>(controls, "thrown");

    [Fact]
    public void PickupEquipsTomahawkAndShowsReticle()
    {
        var script = Pickup();
        var pickup = script.gameObject;
        // The AudioSource is taken before the trigger because the pickup object is destroyed later
        // in the test.
        var sound = pickup.audio;
        Engine.Step();
        Assert.False(reticle.show_reticle || hand.active);

        pickup.SendMessage("OnTriggerEnter", player.collider);
        Engine.Step();
        Assert.True(controls.has_tomahawk && hand.active && sound.isPlaying && reticle.show_reticle);
        // The model and text are gone at once, but the pickup stays until its sound can finish.
        Assert.True(script.tomahawk == null && script.text == null && pickup != null);

        Engine.Step(500);
        // Unity's == reports a destroyed object as null, which is how this checks that the pickup
        // was removed.
        Assert.True(pickup == null);
    }

    [Fact]
    public void PickupWorksOnceAndOnlyForThePlayer()
    {
        var script = Pickup();
        var pickup = script.gameObject;
        var sound = pickup.audio;
        Engine.Step();
        // A collider that does not belong to the player must not equip the tomahawk.
        pickup.SendMessage("OnTriggerEnter", Obj().AddComponent<SphereCollider>());
        Engine.Step();
        Assert.False(controls.has_tomahawk || sound.isPlaying);
        Assert.True(script.tomahawk != null);

        pickup.SendMessage("OnTriggerEnter", player.collider);
        sound.Stop();
        // Stopping the sound and clearing has_tomahawk means any reaction to the second trigger
        // would show up in the next assertion.
        controls.has_tomahawk = false;
        pickup.SendMessage("OnTriggerEnter", player.collider);
        Assert.False(controls.has_tomahawk || sound.isPlaying);
    }

    [Fact]
    public void ThrownTomahawkSticksInTheTreeAndANewOneComesToHand()
    {
        player.SendMessage("equip_tomahawk");
        Engine.Step();
        Press("Fire1");
        Assert.True(controls.animation.IsPlaying("throw"));

        player.SendMessage("eventThrow");
        var thrown = Thrown();
        var velocity = thrown.GetComponent<Tomahawk>().velocity;
        Assert.False(hand.active);
        Assert.True(thrown.transform.position == hand.transform.position);
        // Once the upward 1.5 is taken away, the throw velocity must have a length of 8, checked
        // to three decimals.
        Assert.Equal(8, (velocity - new Vector3(0, 1.5f, 0)).magnitude, 3);

        Engine.Step(60);
        Assert.Equal(tree.transform, thrown.transform.parent);
        Assert.True(log.tree_was_hit && thrown.GetComponent<Tomahawk>().source.isPlaying);
        Press("Fire1");
        // Fire1 is ignored while the tomahawk is out of the hand.
        Assert.False(controls.animation.IsPlaying("throw"));

        Engine.Step(40);
        Assert.True(thrown == null && hand.active);
    }

    [Fact]
    public void SpitMakesTheNextThrowMagic()
    {
        player.SendMessage("equip_tomahawk");
        var spit = Obj();
        spit.AddComponent<Spit>();
        // The collider is on a child of the player, so spit also reacts to parts of the player.
        spit.SendMessage("OnTriggerEnter", Obj(0, 0, 0, player.transform).AddComponent<SphereCollider>());
        Engine.Step();
        Assert.True(spit == null && particles.active);
        Assert.True(Camera.main.audio.clip == controls.battle_music && Camera.main.audio.isPlaying);

        player.SendMessage("eventThrow");
        Engine.Step();
        var thrown = Thrown().GetComponent<Tomahawk>();
        Assert.True(thrown.is_magic && particles.active);
        Assert.Equal(thrown.transform, particles.transform.parent);
        // This only passes if the controls now point to a different particles object than the one
        // moved onto the tomahawk.
        Assert.False(controls.magic_particles.active);
    }

    [Fact]
    public void MagicEndsAfterTwentySeconds()
    {
        player.SendMessage("equip_tomahawk");
        player.SendMessage("on_touched_spit", Obj());
        // Particles are still on after 999 steps and off after 1001.
        Engine.Step(999);
        Assert.True(particles.active);
        Engine.Step(2);
        Assert.False(particles.active);
    }

    [Fact]
    public void TreeTipsOverOnTheFirstHitAndSoundsOnEach()
    {
        tree.SendMessage("on_tomahawk_collision", false);
        Assert.True(tree.audio.isPlaying);
        Engine.Step(60);
        Assert.Equal(50, log.times_rotated);
        Assert.Equal(0.5f, log.falling_v, 3);
        // Tilting the up vector this far leaves its x between 0.2 and 0.25.
        Assert.InRange((tree.transform.rotation * Vector3.up).x, 0.2f, 0.25f);

        tree.audio.Stop();
        tree.SendMessage("on_tomahawk_collision", false);
        Engine.Step(10);
        Assert.True(tree.audio.isPlaying);
        // A second hit plays the sound again, but the count stays at 50, so the tree tips over
        // only once.
        Assert.Equal(50, log.times_rotated);
    }
}
