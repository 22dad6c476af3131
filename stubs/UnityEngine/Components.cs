// Stand-in for the Unity engine, not the engine: animation, sound, camera, navigation, GUI elements and effects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public enum AnimationBlendMode { Blend }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float weight, speed = 1;
        public WrapMode wrapMode;
        public int layer;
        public AnimationBlendMode blendMode;
        public bool enabled;
        internal float time, length;

        public void AddMixingTransform(Transform mix) { }

        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    // A state plays until Stop; one that does not loop stops after its clip's length / speed.
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { name = newName, length = clip.length };

        public void Play()
        {
            if (clip != null) Play(clip.name);
        }

        public void Play(string animation)
        {
            var s = this[animation];
            if (s == null) return;
            foreach (var other in states.Values.Where(o => o != s && o.layer == s.layer)) Stop(other.name);
            s.enabled = true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public void Rewind(string name) { if (this[name] is AnimationState s) s.time = 0; }

        public void Stop(string name)
        {
            if (!(this[name] is AnimationState s)) return;
            s.enabled = false;
            s.time = 0;
        }

        internal override void Tick(float dt)
        {
            foreach (var s in states.Values)
                if (s.enabled && (s.time += dt * s.speed) >= s.length && s.wrapMode != WrapMode.Loop) Stop(s.name);
        }

        internal override Component Copy()
        {
            var a = (Animation)base.Copy();
            a.states = states.ToDictionary(p => p.Key, p => p.Value.Copy());
            return a;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays from Play or PlayOneShot until Stop or the clip's end; a looping source goes on.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public int timeSamples;
        bool playing;
        float played, length;

        public bool isPlaying => playing;

        public void Play() => Start(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Start(clip);
        public void Stop() => playing = false;

        void Start(AudioClip sound)
        {
            playing = sound != null;
            played = 0;
            length = sound?.length ?? 0;
        }

        internal override void Tick(float dt)
        {
            if (playing && !loop && (played += dt) >= length) playing = false;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.scene.Where(g => g.live && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public static Camera mainCamera => main;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / w / 2, 0.5f + p.y / h / 2, p.z);
        }
    }

    // Walks straight to its destination at speed each frame unless stopped.
    public class NavMeshAgent : Behaviour
    {
        public float stoppingDistance, speed = 3.5f, angularSpeed = 120;
        bool stopped, hasGoal;
        Vector3 goal;

        public Vector3 destination
        {
            get => hasGoal ? goal : transform.position;
            set { goal = value; hasGoal = true; }
        }

        public float remainingDistance => Vector3.Distance(transform.position, destination);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        internal override void Tick(float dt)
        {
            var way = destination - transform.position;
            float step = Math.Min(speed * dt, way.magnitude - stoppingDistance);
            if (!stopped && step > 0) transform.position += way.normalized * step;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public void SetPixel(int x, int y, Color color) { }
    }

    // Plays for its duration once Play is called; always ready to play.
    public class MovieTexture : Texture
    {
        public float duration;
        public AudioClip audioClip;
        internal float played;

        public bool isPlaying => Engine.movies.Contains(this) && played < duration;
        public bool isReadyToPlay => true;

        public void Play()
        {
            if (isPlaying) return;
            played = 0;
            if (!Engine.movies.Contains(this)) Engine.movies.Add(this);
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize = 16;

        public Rect GetScreenRect() => new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, text.Length * fontSize / 2f, fontSize);
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public Texture texture;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    // Particles are not drawn; Stop ends their emission.
    public class ParticleSystem : Component
    {
        public void Stop() { }
    }
}
