/*
 * Checks the player's two weapons, AdultSkahionhati's bow and LacrosseSkahionhati's lacrosse,
 * which share one body's Animation, AudioSource and hand. The constructor builds that hierarchy, a
 * lacrosse pickup at z −20, a coal zone at z −40 and a radius-2 target at z 10 with a Hits
 * counter. It then takes one step so both scripts have started. Tests press Fire1 or send
 * shoot_arrow and throw_coal, then follow the arrow or coal to the target.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player with bow, quiver and a lacrosse with its coal, a lacrosse pickup, a coal zone and a target.
public class SkahionhatiTests : SceneTest
{
    readonly GameObject body, bow, quiver, lacrosse, pickup, zone, target;
    readonly LacrosseSkahionhati lacrosseScript;
    readonly Hits hits;

    public SkahionhatiTests()
    {
        MainCamera();
        body = Obj();
        Anim(body, "shoot", "idle", "lthrow", "lidle");
        body.AddComponent<AudioSource>().clip = Sound(0.5f);
        var hand = Obj(0, 1.5f, 0, body.transform);
        var aim = Obj(0, 1.5f, 10);
        bow = Obj(0, 0, 0, body.transform);
        quiver = Obj(0, 0, 0, body.transform);
        lacrosse = Obj(0, 1.5f, 0, body.transform);
        // The lacrosse and its coal start inactive, and the pickup and zone are expected to turn
        // them on.
        lacrosse.active = false;
        var coal = Obj(0, 1.5f, 0, lacrosse.transform);
        coal.AddComponent<flamingcoal>().enabled = false;
        coal.AddComponent<Light>();
        coal.AddComponent<LensFlare>();
        coal.AddComponent<TrailRenderer>();
        coal.AddComponent<ParticleSystem>();
        coal.active = false;
        pickup = Obj(0, 0, -20);
        zone = Obj(0, 0, -40);
        target = Obj(0, 1.5f, 10);
        target.AddComponent<SphereCollider>().radius = 2;
        hits = target.AddComponent<Hits>();

        lacrosseScript = body.AddComponent<LacrosseSkahionhati>();
        lacrosseScript.shoot_anim = Clip("lthrow");
        lacrosseScript.idle_arms = Clip("lidle");
        lacrosseScript.animation_bone = hand.transform;
        lacrosseScript.coalzone = zone;
        lacrosseScript.lacrossepickup = pickup;
        lacrosseScript.bow = bow;
        lacrosseScript.quiver = quiver;
        lacrosseScript.lacrosse = lacrosse;
        lacrosseScript.aim_at = aim.transform;
        lacrosseScript.in_hand = hand;
        lacrosseScript.coal = coal;
        lacrosseScript.fight_music = Sound(60);

        // Arrows are copies of this prefab, so Tracker.all finds them.
        var arrow = Prefab();
        arrow.AddComponent<Arrow>();
        arrow.AddComponent<AudioSource>().clip = Sound();
        var archer = body.AddComponent<AdultSkahionhati>();
        archer.shoot_anim = Clip("shoot");
        archer.idle_arms = Clip("idle");
        archer.animation_bone = archer.animation_bone2 = hand.transform;
        archer.aim_at = aim.transform;
        archer.in_hand = hand;
        archer.arrow_prefab = arrow;
        Engine.Step();
    }

    [Fact]
    public void BowShootsAnArrowThatSticksInTheTarget()
    {
        Press("Fire1", 0);
        Assert.True(body.audio.isPlaying && lacrosseScript.animation.IsPlaying("shoot"));

        body.SendMessage("shoot_arrow");
        Engine.Step();
        var arrow = Tracker.all.Single();
        // One step after shoot_arrow, the arrow is expected at z 1.5 + 25 × 0.02 = 2.0.
        Assert.Equal(1.5f + 25 * 0.02f, arrow.transform.position.z, 2);
        Engine.Step(30);
        // The target's sphere reaches from z 8 to 12. Within 30 steps the arrow is expected to
        // stick in it, be counted once and play its sound.
        Assert.Equal(target.transform, arrow.transform.parent);
        Assert.Equal(1, hits.arrows);
        Assert.True(arrow.audio.isPlaying);
    }

    [Fact]
    public void BowWaitsForItsCooldownAndNotWithLacrosse()
    {
        // Each Press takes two steps, so the presses fall on steps 1, 63, 80 and 82. The second is
        // checked inside the cooldown, the third with the lacrosse active, and the fourth is
        // expected to shoot.
        Press("Fire1");
        Engine.Step(60);
        Press("Fire1");
        Assert.False(lacrosseScript.animation.IsPlaying("shoot"));
        Engine.Step(15);
        lacrosse.active = true;
        Press("Fire1");
        Assert.False(lacrosseScript.animation.IsPlaying("shoot"));
        lacrosse.active = false;
        Press("Fire1");
        Assert.True(lacrosseScript.animation.IsPlaying("shoot"));
    }

    [Fact]
    public void LacrosseThrowsAFlamingCoal()
    {
        body.transform.position = pickup.transform.position;
        Engine.Step();
        Assert.True(lacrosse.active && pickup == null);
        Assert.False(bow.active || quiver.active);
        // Picking up the lacrosse stows bow and quiver and starts fight_music on the main camera.
        Assert.True(Camera.main.audio.clip == lacrosseScript.fight_music && Camera.main.audio.isPlaying);

        body.transform.position = zone.transform.position;
        Engine.Step();
        var coal = lacrosseScript.coal;
        Assert.True(coal.active);
        body.transform.position = Vector3.zero;
        Press("Fire1", 0);
        Assert.True(lacrosseScript.animation.IsPlaying("lthrow"));
        Assert.False(lacrosseScript.animation.IsPlaying("shoot"));

        body.SendMessage("throw_coal");
        var flame = coal.GetComponent<flamingcoal>();
        // The thrown coal leaves the lacrosse at speed 25, and a new inactive coal takes its place
        // under the lacrosse.
        Assert.True(coal.transform.parent == null && flame.enabled);
        Assert.Equal(25, flame.velocity.magnitude, 3);
        Assert.True(lacrosseScript.coal != coal && !lacrosseScript.coal.active);
        Assert.Equal(lacrosse.transform, lacrosseScript.coal.transform.parent);

        Engine.Step(30);
        Assert.Equal(1, hits.coals);
        Assert.Equal(target.transform, coal.transform.parent);
        // On the hit the trail stops and the light dims. 60 steps later the light and flare are
        // off.
        Assert.False(coal.GetComponent<TrailRenderer>().enabled);
        Assert.InRange(coal.GetComponent<Light>().intensity, 0.1f, 2.9f);
        Engine.Step(60);
        Assert.False(coal.GetComponent<Light>().enabled || coal.GetComponent<LensFlare>().enabled);
    }
}
