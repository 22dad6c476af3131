using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in keeps one scene, one clock and one input for the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene afresh, as a level would hold it, and steps the stand-in's loop.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Tracker.all.Clear();
    }

    protected static GameObject Obj(float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var go = new GameObject();
        go.transform.position = new Vector3(x, y, z);
        if (parent) go.transform.parent = parent;
        return go;
    }

    protected static AnimationClip Clip(string name) => new AnimationClip { name = name, length = 1 };
    protected static AudioClip Sound(float length = 1) => new AudioClip { length = length };

    protected static Animation Anim(GameObject go, params string[] clips)
    {
        var animation = go.AddComponent<Animation>();
        foreach (var name in clips) animation.AddClip(Clip(name), name);
        return animation;
    }

    protected static Camera MainCamera()
    {
        var go = Obj();
        go.tag = "MainCamera";
        go.AddComponent<AudioSource>();
        return go.AddComponent<Camera>();
    }

    protected static GameObject Prefab()
    {
        var go = Obj();
        go.AddComponent<Tracker>();
        Engine.Prefab(go);
        return go;
    }

    protected static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // A press on a frame with the given physics steps, then a frame for what the press starts.
    protected static void Press(string button, int fixedSteps = 1)
    {
        Input.SetButton(button, true);
        Engine.Step(1, fixedSteps);
        Input.SetButton(button, false);
        Engine.Step();
    }
}

// Put on a prefab, so that the tests can find its copies.
public class Tracker : MonoBehaviour
{
    public static readonly List<GameObject> all = new List<GameObject>();
    void Start() => all.Add(gameObject);
}

// What a thrown arrow or coal hits.
public class Hits : MonoBehaviour
{
    public int arrows, coals;
    void on_arrow_collision() => arrows++;
    void on_coal_collision(flamingcoal coal) => coals++;
}
