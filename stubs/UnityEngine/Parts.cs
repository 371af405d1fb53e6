// Stand-in for the Unity engine: animation, sound, rendering, GUI and input. There is no art, sound
// or screen: each part keeps what is set, so that it can be read back through Unity's own members.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public enum KeyCode { Space, LeftAlt, UpArrow, DownArrow, RightArrow, LeftArrow, A, D, S, W }

    /// <summary>
    /// A blank placeholder clip of the given length.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        public AnimationClip GetClip(string name) => clips.GetValueOrDefault(name);

        public void CrossFade(string animation, float fadeLength) => playing = animation;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name) => playing == name;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        /// <summary>
        /// Always a zero normalizedTime here, unlike Unity, which reports how far the current state
        /// has played.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying is true whenever a clip is set and never turns false again, whereas in Unity
        /// it ends when a clip that does not loop finishes.
        /// </summary>
        public void Play() => isPlaying = clip;

        /// <summary>
        /// Plays the clip from a new object at position; here sounds never end, so it stays.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject g = new GameObject("One shot audio");
            g.transform.position = position;
            AudioSource source = g.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Texture2D : Object { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture2D image) { }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Stand-in call: holds a key down or lets it go.
        /// </summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }
    }

    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>
    /// Holds a UI element's alpha, which moves to its target over the fade's duration.
    /// </summary>
    public class CanvasRenderer
    {
        float from = 1, to = 1, start, duration;

        public float GetAlpha() => Time.time >= start + duration ? to : from + (to - from) * (Time.time - start) / duration;

        internal void Fade(float alpha, float seconds)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            duration = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public CanvasRenderer canvasRenderer = new CanvasRenderer();

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.Fade(alpha, duration);
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
