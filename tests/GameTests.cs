using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void ElderTriggerLoadsItsScene()
    {
        var elder = Obj();
        elder.AddComponent<ElderTrigger>().sceneToLoad = "elder";
        elder.SendMessage("OnTriggerEnter", Obj().AddComponent<SphereCollider>());
        Assert.Equal("elder", Application.loadedLevelName);
    }

    [Fact]
    public void MusicZoneSwitchesTheMusicOnce()
    {
        var source = Obj();
        var audio = source.AddComponent<AudioSource>();
        audio.clip = Sound();
        var zone = Obj();
        var music = zone.AddComponent<musicchange>();
        music.musicsource = source;
        music.newmusic = Sound(60);
        zone.SendMessage("OnTriggerEnter", Obj().AddComponent<SphereCollider>());
        Assert.True(audio.clip == music.newmusic && audio.isPlaying);

        // With the music stopped by hand, a second entry must leave it stopped, so the switch
        // happens once.
        audio.Stop();
        zone.SendMessage("OnTriggerEnter", Obj().AddComponent<SphereCollider>());
        Assert.False(audio.isPlaying);
    }

    /// <summary>
    /// Holds the key across exactly one Step, so each call is a single one-frame press.
    /// </summary>
    static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    [Fact]
    public void GameKeysLoadLevelsTakeScreenshotsAndQuit()
    {
        Obj().AddComponent<master_script>();
        Engine.Step();
        Assert.False(Screen.showCursor);
        Assert.True(Directory.Exists("screenshots"));

        // Without LeftControl held, F2 is expected to leave level 0.
        Key(KeyCode.F2);
        Assert.Equal(0, Application.loadedLevel);
        Input.SetKey(KeyCode.LeftControl, true);
        foreach (var (key, level) in new[] { (KeyCode.F2, 1), (KeyCode.F3, 2), (KeyCode.F4, 2), (KeyCode.F5, 3), (KeyCode.F9, 7), (KeyCode.F1, 0) })
        {
            Key(key);
            Assert.Equal(level, Application.loadedLevel);
        }
        Input.SetKey(KeyCode.LeftControl, false);

        // The shot goes to ../screenshots, one folder above the screenshots folder checked after
        // the first step. Clearing it first lets Assert.Single count only this press.
        if (Directory.Exists("../screenshots")) Directory.Delete("../screenshots", true);
        Key(KeyCode.P);
        Assert.Single(Directory.GetFiles("../screenshots", "*.png"));

        Key(KeyCode.Escape);
        Assert.False(Application.isPlaying);
    }

    class Ordered : ExecutionOrderBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every Ordered instance and must be cleared at the start of
        /// the test.
        /// </summary>
        public static readonly List<string> log = new List<string>();
        public override void UpdateCustom() => log.Add("U" + priority);
        public override void LateUpdateCustom() => log.Add("L" + priority);
    }

    [Fact]
    public void ControllerRunsBehavioursInPriorityOrderOnceAndNotWhilePaused()
    {
        Ordered.log.Clear();
        var go = Obj();
        go.AddComponent<ExecutionOrderController>();
        foreach (var priority in new[] { 3, 1, 2 }) go.AddComponent<Ordered>().priority = priority;
        Engine.Step();
        // Added as 3, 1, 2, the behaviours are expected to run every update in rising priority
        // before any late update.
        Assert.Equal(new[] { "U1", "U2", "U3", "L1", "L2", "L3" }, Ordered.log);

        var first = go.GetComponent<Ordered>();
        // Disabling and enabling again must not register the behaviour twice: six entries, not
        // eight.
        first.enabled = false;
        first.enabled = true;
        Ordered.log.Clear();
        Engine.Step();
        Assert.Equal(6, Ordered.log.Count);

        Time.timeScale = 0;
        Ordered.log.Clear();
        Engine.Step();
        Assert.Empty(Ordered.log);
    }

    [Fact]
    public void FishLoopsItsTakeAtSpeedThreeAfterADelay()
    {
        var fish = Obj();
        var animation = Anim(fish, "Default Take");
        animation.clip = Clip("Default Take");
        fish.AddComponent<FishScript>();
        // After 49 steps the take is set to loop at speed 3 but is not yet playing. By 260 steps
        // in all, it plays.
        Engine.Step(49);
        Assert.Equal((WrapMode.Loop, 3f), (animation["Default Take"].wrapMode, animation["Default Take"].speed));
        Assert.False(animation.IsPlaying("Default Take"));
        Engine.Step(211);
        Assert.True(animation.IsPlaying("Default Take"));
    }
}
