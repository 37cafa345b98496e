// Stand-in for Unity's animation, audio, camera, rendering and IMGUI. Nothing is drawn and art is
// blank; clips run for their length; a sound played prints one line; GUI.Button sees the host's click.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object { public float length; }

    public class AnimationState
    {
        public float speed = 1, time, length;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        Queue<string> queued = new Queue<string>();
        string playing, first;
        public bool animatePhysics;

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { length = clip.length };
            first = first ?? newName;
        }

        public AnimationState this[string name] { get { return states[name]; } }
        public bool isPlaying { get { return playing != null; } }
        public bool Play() { return first != null && Play(first); }
        public bool Play(string name)
        {
            if (!states.ContainsKey(name)) return false;
            playing = name;
            return true;
        }
        /// <summary>
        /// This switches to the named clip at once with no blend, unlike Unity, where CrossFade
        /// fades the clips over a default of 0.3 seconds.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void PlayQueued(string name)
        {
            if (playing == null) Play(name);
            else queued.Enqueue(name);
        }
        public void Stop()
        {
            playing = null;
            queued.Clear();
            foreach (AnimationState s in states.Values) s.time = 0;
        }

        internal override void Tick()
        {
            if (playing == null || !enabled) return;
            AnimationState s = states[playing];
            s.time += Time.deltaTime * s.speed;
            if (s.speed >= 0 ? s.time < s.length : s.time > 0) return;
            s.time = 0;
            playing = queued.Count > 0 ? queued.Dequeue() : null;
        }
    }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip clip;
        float left;
        public bool isPlaying { get { return left > 0; } }
        public void Play()
        {
            // The time left is the clip length whatever the pitch is, unlike Unity, where a higher
            // pitch plays the clip faster and so ends isPlaying sooner.
            left = clip != null ? clip.length : 0;
            Console.WriteLine("Audio: " + gameObject.name + " plays " + (clip != null ? clip.name : "nothing"));
        }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("Audio: " + gameObject.name + " plays " + clip.name); }
        internal override void Tick() { left -= Time.deltaTime; }
    }

    public class Camera : Behaviour
    {
        public bool isOrthoGraphic;
        public float orthographicSize = 5, farClipPlane = 1000, nearClipPlane = 0.3f;
        /// <summary>
        /// This stub checks only that the object is active in the hierarchy and tagged MainCamera,
        /// unlike Unity, which also requires the Camera component to be enabled.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
    }

    public class Texture : Object { }

    public enum FilterMode { Bilinear }
    public enum TextureWrapMode { Clamp }

    public class Texture2D : Texture
    {
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
        public Texture2D(int width, int height) { }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    /// <summary>Like Unity's: reading materials gives this renderer its own copies.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[1];
        bool own;
        public Material sharedMaterial { get { return shared[0]; } set { shared[0] = value; own = false; } }
        public Material material { get { return materials[0]; } set { shared[0] = value; } }
        public Material[] materials
        {
            get
            {
                if (!own) shared = shared.Select(m => m == null ? null : new Material(m)).ToArray();
                own = true;
                return shared.ToArray();
            }
            set { shared = value.ToArray(); own = false; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component { public float emissionRate; }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
    }
    public class GUISkin : Object
    {
        public GUIStyle textArea = new GUIStyle(), button = new GUIStyle();
    }

    public enum EventType { mouseDown = 0, repaint = 7 }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
    }

    public static class GUI
    {
        public static int depth;
        public static GUISkin skin = new GUISkin();
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend = true) { }
        public static bool Button(Rect position, string text)
        {
            // This stub reports a click on mouse down, unlike Unity, whose GUI.Button returns true
            // when the mouse is released over the button.
            return Event.current.type == EventType.mouseDown && position.Contains(Event.current.mousePosition);
        }
    }
}
