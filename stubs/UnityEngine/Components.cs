// Stand-in for Unity's built-in components (Camera, Animation, Animator, AudioSource, ParticleSystem,
// Renderer, Material, Light, TextMesh, ...): they hold their values, advance with time, fire animation
// events by SendMessage and print what a player would see and hear. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.Live().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public static Camera mainCamera => main;

        float Aspect => (float)Screen.width / Screen.height;
        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var dir = new Vector3((2 * p.x / Screen.width - 1) * TanHalf * Aspect, (2 * p.y / Screen.height - 1) * TanHalf, 1);
            Vector3 world = transform.rotation * dir;
            return new Ray(transform.position + world * nearClipPlane, world);
        }

        /// <summary>Pixels from the bottom left, and the distance in front of the camera as z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = c.z == 0 ? 1e-5f : c.z;
            return new Vector3((c.x / z / (TanHalf * Aspect) + 1) / 2 * Screen.width, (c.y / z / TanHalf + 1) / 2 * Screen.height, c.z);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    /// <summary>A clip: a name, a length and the events the start gives it. Art is not kept.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip.length;

        /// <summary>Advances time, fires the events passed on the way and stops at the end (unless it loops).</summary>
        internal void Advance(float dt, GameObject owner)
        {
            float from = time, to = time + dt * speed;
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
            bool loops = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && length > 0;
            bool ended = !loops && (speed >= 0 ? to >= length : to <= 0);
            var fire = clip.events.Where(e => speed >= 0
                ? e.time >= from && (e.time < to || (ended && e.time <= length))
                : e.time <= from && (e.time > to || (ended && e.time >= 0))).ToList();
            time = loops ? Mathf.Repeat(to, length) : to;
            if (ended)
            {
                if (mode == WrapMode.ClampForever) time = Mathf.Clamp(to, 0, length);
                else { enabled = false; time = 0; }
            }
            foreach (var e in fire) owner.SendMessage(e.functionName);
        }
    }

    public class Animation : Behaviour, IEnumerable, ITicking
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        /// <summary>For the start: gives this object a clip with a length and events (time, method).</summary>
        public AnimationClip AddClip(string name, float length, WrapMode mode = WrapMode.Default, params (float time, string method)[] events)
        {
            var c = new AnimationClip { name = name, length = length, wrapMode = mode };
            c.events.AddRange(events.Select(e => new AnimationEvent(e.time, e.method)));
            states[name] = new AnimationState { name = name, clip = c };
            if (clip == null) clip = c;
            return c;
        }

        /// <summary>A state by name; a clip nobody set up is blank (length 0).</summary>
        public AnimationState this[string name]
        {
            get
            {
                // An unknown name creates a blank state of length 0 in this stub, whereas Unity's
                // Animation indexer returns null.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }
        public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

        public bool Play() => Play(clip != null ? clip.name : states.Keys.FirstOrDefault() ?? "Default");
        /// <summary>
        /// This stub always returns true, even for a name with no clip set up. Unity's
        /// Animation.Play returns false when there is no clip to play.
        /// </summary>
        public bool Play(string name)
        {
            AnimationState s = this[name];
            foreach (var other in states.Values.Where(o => o != s && o.enabled)) { other.enabled = false; other.time = 0; }
            s.enabled = true;
            Engine.Print("clip", gameObject.name + ": " + name);
            return true;
        }
        public void CrossFade(string name) => Play(name);
        /// <summary>
        /// This stub ignores the fade length and starts the clip at once, whereas Unity blends into
        /// it over that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = this[name]; s.enabled = false; s.time = 0; }
        public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.enabled;
        public bool isPlaying => states.Values.Any(s => s.enabled);

        void ITicking.Tick(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.Values.Where(s => s.enabled).ToList())
            {
                if (wrapMode != WrapMode.Default && s.wrapMode == WrapMode.Default) s.wrapMode = wrapMode;
                s.Advance(dt, gameObject);
            }
        }
    }

    /// <summary>Mecanim stand-in: a trigger the start sets up plays a state with a length and events.</summary>
    public class Animator : Behaviour, ITicking
    {
        readonly Dictionary<string, AnimationState> triggers = new Dictionary<string, AnimationState>();
        public float speed = 1;

        public void AddTrigger(string trigger, float length, params (float time, string method)[] events)
        {
            var c = new AnimationClip { name = trigger, length = length };
            c.events.AddRange(events.Select(e => new AnimationEvent(e.time, e.method)));
            triggers[trigger] = new AnimationState { name = trigger, clip = c };
        }

        public void SetTrigger(string name)
        {
            Engine.Print("clip", gameObject.name + ": trigger " + name);
            // This stub prints a trigger that was never set up and then ignores it. Unity's
            // Animator warns that the parameter does not exist.
            if (!triggers.TryGetValue(name, out var s)) return;
            s.time = 0;
            s.enabled = true;
        }

        void ITicking.Tick(float dt)
        {
            if (!enabled) return;
            foreach (var s in triggers.Values.Where(s => s.enabled).ToList()) s.Advance(dt * speed, gameObject);
        }
    }

    /// <summary>A sound: a name, and a length only where the start gives one.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour, ITicking
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop, mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = true;
            Engine.Print("sound", gameObject.name + ": " + (clip != null ? clip.name : "(no clip)") + (loop ? " (loop)" : ""));
        }
        /// <summary>
        /// This stub ignores the delay and starts the sound at once, unlike Unity, which delays the
        /// start by that many samples.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip sound) => PlayOneShot(sound, 1);
        /// <summary>
        /// This stub only prints the sound and ignores volumeScale, whereas Unity plays the clip
        /// once at volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip sound, float volumeScale) =>
            Engine.Print("sound", gameObject.name + ": " + (sound != null ? sound.name : "(no clip)"));

        void ITicking.Tick(float dt)
        {
            if (!isPlaying || clip == null) return;
            time += Engine.FrameTime * pitch;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else if (!loop) { isPlaying = false; time = 0; }
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Engine.Print("fx", gameObject.name); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        /// <summary>
        /// This stub's Clear does nothing, whereas Unity's Clear removes the particles already
        /// emitted.
        /// </summary>
        public void Clear() { }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            name = source.name; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color c) => properties[property] = c;
        public Color GetColor(string property) => properties.TryGetValue(property, out var c) ? (Color)c : Color.white;
        public void SetFloat(string property, float f) => properties[property] = f;
        public void SetTexture(string property, Texture texture) { if (property == "_MainTex") mainTexture = texture; properties[property] = texture; }
        public void SetTextureOffset(string property, Vector2 offset) { if (property == "_MainTex") mainTextureOffset = offset; properties[property + "_ST"] = offset; }
    }

    /// <summary>Holds its materials; reading material or materials gives this renderer its own copies, as Unity does.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material { name = "Default-Material" } };
        bool ownCopies;
        public Material[] materials
        {
            get
            {
                if (!ownCopies) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); ownCopies = true; }
                return sharedMaterials;
            }
            set { sharedMaterials = value; ownCopies = true; }
        }
        public Material material { get => materials[0]; set => sharedMaterials[0] = value; }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time = 5, startWidth = 1, endWidth = 1; }

    public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public Keyframe this[int index] => keys[index];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        /// <summary>
        /// This stub interpolates straight between neighbouring keys and ignores tangents. Unity
        /// evaluates curves using the keys' tangents, so only curves made with Linear give the same
        /// values.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
