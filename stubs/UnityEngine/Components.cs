// Stand-in for Unity's rendering, audio, animation, video, legacy GUI and legacy networking
// components. Nothing is drawn or heard: members hold their values, audio, animation and video
// keep time as the frames pass, clips are blank placeholders with a length.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGBFloat = 11 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f, depth, farClipPlane = 1000f;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        public RenderingPath actualRenderingPath = RenderingPath.Forward;
        /// <summary>
        /// Nothing is drawn here, and a target texture is left untouched, unlike Unity, where
        /// Render draws the camera's view at once.
        /// </summary>
        public void Render() { }
        public static Camera main
        {
            get { return Engine.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }
    }
    public class AudioListener : Behaviour { }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }
    public class Canvas : Behaviour { public bool overrideSorting; public float planeDistance = 100f; public Camera worldCamera; }
    public class Projector : Behaviour { public Material material; }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        public Material material
        {
            // Returns the stored material itself, making a blank one only when there is none,
            // unlike Unity, which hands the renderer its own copy of the shared material on first
            // access.
            get { if (mats.Length == 0) mats = new[] { new Material((Material)null) }; return mats[0]; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer { public Gradient colorGradient = new Gradient(); }
    public class SpriteRenderer : Renderer { public Color color = Color.white; public Sprite sprite; }
    public class ParticleSystem : Component { public Color startColor = Color.white; }
    public class TextMesh : Component { public string text = ""; public Color color = Color.white; }
    public class Gradient { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Material(Material source)
        {
            if (source == null) return;
            foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
            name = source.name;
        }
        T Get<T>(string n) { object v; return props.TryGetValue(n, out v) ? (T)v : default(T); }
        public bool HasProperty(string n) { return props.ContainsKey(n); }
        public Color GetColor(string n) { return Get<Color>(n); }
        public float GetFloat(string n) { return Get<float>(n); }
        public void SetColor(string n, Color c) { props[n] = c; }
        public void SetFloat(string n, float f) { props[n] = f; }
        public void SetInt(string n, int i) { props[n] = (float)i; }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public void SetTextureOffset(string n, Vector2 o) { props[n + "_ST_offset"] = o; }
        public void EnableKeyword(string k) { keywords.Add(k); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get<Vector2>("_MainTex_ST_offset"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
    }

    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The empty body leaves the texture as it was, unlike Unity, which copies pixels from the
        /// active render target into it.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply(bool updateMipmaps) { }
        public byte[] EncodeToPNG()
        {
            // The bytes are always the same fixed short array, whatever the texture's size or
            // pixels, unlike Unity, which encodes the texture's contents.
            return new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        }
    }
    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        /// <summary>
        /// Nothing is allocated and the result is always true, unlike Unity, which creates the
        /// render texture's resource and can fail.
        /// </summary>
        public bool Create() { return true; }
    }
    public class Sprite : Object { public Texture2D texture = new Texture2D(1, 1); }

    public class GUIText : Behaviour { public string text = ""; public Color color = Color.white; public Material material; }
    public class GUITexture : Behaviour { public Color color = Color.white; public Rect pixelInset; public Texture texture; }

    /// <summary>A blank placeholder clip: it has a length and nothing to hear.</summary>
    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> all = new List<AudioSource>();
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f, spatialBlend, maxDistance = 500f;
        [NonSerialized] float delay = -1f;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float t;

        public bool isPlaying { get { return playing && !paused; } }
        public float time { get { return t; } set { t = value; } }
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float d)
        {
            if (clip == null) return;
            t = 0f; playing = true; paused = false; delay = d;
            if (!all.Contains(this)) all.Add(this);
        }
        public void Stop() { playing = false; paused = false; t = 0f; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }

        internal static void AdvanceAll(float dt)
        {
            foreach (AudioSource a in all.ToArray())
            {
                if (a.destroyed) { all.Remove(a); continue; }
                if (!a.playing || a.paused || a.clip == null) continue;
                if (a.delay > 0f) { a.delay -= dt; continue; }
                a.t += dt * Math.Abs(a.pitch);
                if (a.t < a.clip.length) continue;
                if (a.loop && a.clip.length > 0f) a.t %= a.clip.length;
                else a.Stop();
            }
        }
    }

    public class AnimationClip : Object { public float length = 1f; }
    public class AnimationState
    {
        public string name;
        public float speed = 1f, time;
        public WrapMode wrapMode;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        internal static readonly List<Animation> all = new List<Animation>();
        public AnimationClip clip;
        public WrapMode wrapMode;
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
                return s;
            }
        }
        /// <summary>
        /// The result is always true, even with no clip, unlike Unity, whose Play returns false
        /// when there is no animation to play.
        /// </summary>
        public bool Play() { return Play(clip != null ? clip.name : ""); }
        /// <summary>
        /// Any name makes and enables a state, even one with no clip behind it, and true comes
        /// back, unlike Unity, which returns false for an unknown clip name.
        /// </summary>
        public bool Play(string name)
        {
            foreach (AnimationState o in states.Values) o.enabled = false;
            AnimationState s = this[name];
            s.enabled = true; s.time = 0f;
            if (!all.Contains(this)) all.Add(this);
            return true;
        }
        /// <summary>Fades to the clip; one that is already playing goes on from where it is.</summary>
        public void CrossFade(string name) { if (!IsPlaying(name)) Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

        internal static void AdvanceAll(float dt)
        {
            all.RemoveAll(a => a.destroyed);
            // Enabled states' time keeps growing past the clip's length, whatever the wrap mode,
            // unlike Unity, which wraps, clamps or stops a state by its wrap mode.
            foreach (Animation a in all) foreach (AnimationState s in a.states.Values) if (s.enabled) s.time += dt * s.speed;
        }
    }

    // ---- Legacy networking: local only, no connections.
    public struct NetworkPlayer { }
    public struct NetworkViewID { internal int id; }
    public class NetworkView : Behaviour
    {
        static int next = 1;
        [NonSerialized] NetworkViewID vid = new NetworkViewID { id = next++ };
        public NetworkViewID viewID { get { return vid; } }
    }
    public static class Network
    {
        public static bool isServer { get { return false; } }
        public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
        public static int GetLastPing(NetworkPlayer player) { return 0; }
        public static void Disconnect() { }
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            // The group argument is ignored and nothing is sent to other peers, unlike Unity's
            // legacy networking, which instantiates on every connection.
            return Object.Instantiate(prefab, position, rotation);
        }
        public static void Destroy(NetworkViewID viewID)
        {
            NetworkView v = Object.FindObjectsOfType<NetworkView>().FirstOrDefault(n => n.viewID.id == viewID.id);
            if (v != null) Object.Destroy(v.gameObject);
        }
    }

    /// <summary>Makes the HTTP request for real, at once; Engine.hosts points a host elsewhere.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            text = "";
            try
            {
                Uri u = new Uri(url);
                string to;
                if (Engine.hosts.TryGetValue(u.Host, out to)) u = new Uri(to.TrimEnd('/') + u.PathAndQuery);
                HttpResponseMessage r = client.GetAsync(u).GetAwaiter().GetResult();
                text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { public double length = 1.0; }
    public class VideoPlayer : Behaviour
    {
        static readonly List<VideoPlayer> all = new List<VideoPlayer>();
        public VideoClip clip;
        public bool skipOnDrop;
        public float playbackSpeed = 1f;
        public double time;
        [NonSerialized] bool playing;
        /// <summary>
        /// The frame number always assumes 30 frames per second, unlike Unity, which uses the
        /// clip's own frame rate.
        /// </summary>
        public long frame { get { return (long)(time * 30.0); } }
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; if (!all.Contains(this)) all.Add(this); }
        public void Pause() { playing = false; }
        internal static void AdvanceAll(float dt)
        {
            all.RemoveAll(v => v.destroyed);
            foreach (VideoPlayer v in all)
                if (v.playing && v.enabled) Step(v, dt);
        }
        static void Step(VideoPlayer v, float dt)
        {
            v.time += dt * v.playbackSpeed;
            if (v.clip != null && v.time >= v.clip.length) { v.time = v.clip.length; v.playing = false; }
        }
    }
}

namespace UnityEngine.Rendering
{
    // The game's files import this namespace; nothing of it is used but this type keeps it declared.
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
