using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void HomeStartButtonLoadsTheCutscene()
    {
        Obj().AddComponent<GUIHome>();
        // The y is written as 720 − 580 because Input counts y from the bottom. x 1020 is expected
        // to miss the button and 1030 to hit it.
        Input.mousePosition = new Vector3(1020, 720 - 580, 0);
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Assert.Null(Application.loadedLevelName);

        // Released first, so the second click is a fresh press.
        Input.SetKey(KeyCode.Mouse0, false);
        Input.mousePosition = new Vector3(1030, 720 - 580, 0);
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Assert.Equal("cutscene1", Application.loadedLevelName);
    }

    static PlayVideo Video(GameObject go)
    {
        var video = go.AddComponent<PlayVideo>();
        video.movieTexture.width = 640;
        video.movieTexture.height = 480;
        video.movieTexture.duration = 1;
        video.movieTexture.audioClip = Sound();
        video.loadOnFinish = "level1";
        return video;
    }

    [Fact]
    public void VideoPlaysFullWidthAndLoadsWhenItEnds()
    {
        var go = Obj();
        Video(go).playOnStart = true;
        Engine.Step();

        var inset = go.guiTexture.pixelInset;
        Assert.True(go.guiTexture.enabled && go.audio.isPlaying);
        // The inset spans −640 to 640 by −480 to 480, twice the 640 × 480 movie on each axis,
        // centred on the viewport point (0.5, 0.5).
        Assert.Equal((-640f, 640f, -480f, 480f), (inset.xMin, inset.xMax, inset.yMin, inset.yMax));
        Assert.True(go.transform.position == new Vector3(0.5f, 0.5f, 0));
        Assert.Null(Application.loadedLevelName);

        Engine.Step(55);
        Assert.Equal("level1", Application.loadedLevelName);
    }

    [Fact]
    public void VideoTriggerStartsTaggedVideoAndEscapeSkipsIt()
    {
        var go = Obj();
        go.tag = "PlayVideo";
        go.AddComponent<SphereCollider>();
        var video = Video(go);
        var trigger = Obj();
        trigger.AddComponent<PlayVideoNow>();
        Engine.Step();
        Assert.False(go.guiTexture.enabled);

        // An untagged collider is expected to start nothing. Only the collider of the
        // PlayVideo-tagged object does.
        trigger.SendMessage("OnTriggerEnter", Obj().AddComponent<SphereCollider>());
        Assert.False(video.movieTexture.isPlaying);

        trigger.SendMessage("OnTriggerEnter", go.collider);
        Engine.Step();
        Assert.True(go.guiTexture.enabled && video.movieTexture.isPlaying);
        Assert.Null(Application.loadedLevelName);

        // Escape skips the movie and loads level1 on the same step.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Assert.Equal("level1", Application.loadedLevelName);
    }

    static GUITexture Fading(float alpha)
    {
        var go = Obj();
        var texture = go.AddComponent<GUITexture>();
        texture.color = new Color(1, 0, 0, alpha);
        var screen = go.AddComponent<DeathScreen>();
        screen.StartCoroutine(screen.Fade(1, 0, 1, go));
        return texture;
    }

    [Fact]
    public void FadeTakesAlphaFromStartToEnd()
    {
        var texture = Fading(1);
        Engine.Step(25);
        // From alpha 1, about half is expected after 25 steps and 0 after 55.
        Assert.InRange(texture.color.a, 0.4f, 0.6f);
        Engine.Step(30);
        Assert.Equal(0, texture.color.a);
    }

    [Fact]
    public void FadeLeavesAnAlphaThatIsNotStart()
    {
        // A start alpha of 0.5 does not match the fade's start of 1, and the test expects it left
        // untouched.
        var texture = Fading(0.5f);
        Engine.Step(10);
        Assert.Equal(0.5f, texture.color.a);
    }

    [Fact]
    public void LabelAndBackgroundShowWithinActivateDistance()
    {
        var camera = MainCamera();
        var player = Obj(0, 0, 5);
        var target = Obj(0, 0, 10);
        var text = Obj();
        text.AddComponent<GUIText>().text = "Hello";
        var label = text.AddComponent<ObjectGUI>();
        label.target = target.transform;
        label.MainPlayer = player;
        var background = Obj();
        background.AddComponent<GUITexture>();
        var back = background.AddComponent<ObjectGUIBG>();
        back.target = target.transform;
        back.MainPlayer = player;
        back.textObject = text;
        Engine.Step();

        // The label and its background are expected one unit above the target, at the viewport
        // point of (0, 1, 10).
        var at = camera.WorldToViewportPoint(new Vector3(0, 1, 10));
        Assert.True(text.guiText.enabled && background.guiTexture.enabled);
        Assert.True(text.transform.position == at && background.transform.position == at);
        Assert.Equal((50f, 26f), (background.guiTexture.pixelInset.width, background.guiTexture.pixelInset.height));

        // The player is 5 from the target before this move and 5.1 after it, so both are shown at
        // 5 and hidden at 5.1.
        player.transform.position = new Vector3(0, 0, 4.9f);
        Engine.Step();
        Assert.False(text.guiText.enabled || background.guiTexture.enabled);
    }
}
