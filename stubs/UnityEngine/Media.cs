// Stand-in for the Unity engine (not Unity's code): cameras, sound, animation, particles, rendering,
// textures, immediate-mode GUI, the web request and the Android bridge. Nothing is drawn or played:
// each records what it was asked to do, for the host's `show`/`gui` and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60f;
        // the one made last: a game loaded on top of the lobby aims with its own camera, not the lobby's
        public static Camera main { get { return Engine.Live<Camera>().LastOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
        float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = l.z == 0 ? 1e-6f : l.z;
            return new Vector3(0.5f + l.x / (2 * z * Tan * Aspect), 0.5f + l.y / (2 * z * Tan), l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            var local = new Vector3((v.x - 0.5f) * 2 * Tan * Aspect, (v.y - 0.5f) * 2 * Tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
    public class AudioListener : Behaviour { }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
        // The length comes from the wave file's header: data bytes / byte rate.
        internal static AudioClip FromWav(string name, byte[] b)
        {
            int byteRate = BitConverter.ToInt32(b, 28), dataSize = 0;
            for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
                if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a') { dataSize = BitConverter.ToInt32(b, i + 4); break; }
            return new AudioClip { name = name, length = byteRate > 0 ? (float)dataSize / byteRate : 0 };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        [NonSerialized] float startedAt = -1;
        [NonSerialized] public readonly List<string> oneShots = new List<string>();
        public float time { get { return isPlaying ? Time.time - startedAt : 0; } set { if (startedAt >= 0) startedAt = Time.time - value; } }
        public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1; }
        /// <summary>
        /// Unity plays the clip over the current sound; here only its name, or "null", is added to
        /// oneShots and isPlaying is not changed.
        /// </summary>
        public void PlayOneShot(AudioClip c) { oneShots.Add(c != null ? c.name : "null"); }
        internal override void OnEngineEnable() { if (playOnAwake && clip != null && !isPlaying) Play(); }
        internal override void OnEngineDisable() { Stop(); }
    }

    public class AnimationClip : Object { public float length = 1f; }
    public class Animator : Behaviour
    {
        [NonSerialized] public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>
        /// The layer and fixedTime are ignored and only "play " plus the state name is recorded,
        /// whereas Unity moves the animator into that state at that time.
        /// </summary>
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { triggers.Add("play " + stateName); }
    }
    public enum PlayMode { StopSameLayer, StopAll }
    public class Animation : Behaviour
    {
        [NonSerialized] public readonly List<string> played = new List<string>();
        /// <summary>
        /// Always true here; Unity returns false when the animation cannot be played, such as when
        /// no clip has that name.
        /// </summary>
        public bool Play(string animation, PlayMode mode) { played.Add(animation); return true; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        public float startSize = 1f;
        [NonSerialized] float startedAt = -1;
        /// <summary>
        /// Playing ends once duration has passed and never loops, unlike a new Unity particle
        /// system, which loops by default.
        /// </summary>
        public bool isPlaying { get { return startedAt >= 0 && Time.time - startedAt < duration; } }
        public void Play() { if (!isPlaying) startedAt = Time.time; }
        public void Stop() { startedAt = -1; }
        /// <summary>
        /// Same as isPlaying here; Unity's IsAlive stays true while emitted particles are still
        /// alive after emission stops.
        /// </summary>
        public bool IsAlive() { return isPlaying; }
        internal override void OnEngineEnable() { if (playOnAwake) startedAt = Time.time; }
        internal override void OnEngineDisable() { Stop(); }
    }

    public class Shader : Object
    {
        public bool isSupported { get; }
        public Shader(string name, bool isSupported) { this.name = name; this.isSupported = isSupported; }
    }
    public class Material : Object
    {
        public Shader shader;
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public readonly HashSet<string> keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetColor(string n, Color c) { properties[n] = c; }
        public void SetFloat(string n, float v) { properties[n] = v; }
        public void SetTexture(string n, Texture t) { properties[n] = t; }
        public void EnableKeyword(string k) { keywords.Add(k); }
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        /// <summary>
        /// Unity's material gives this renderer its own copy of the shared material; here the first
        /// read makes a new material with a null shader.
        /// </summary>
        public Material material { get { return m_Material ?? (m_Material = new Material(null)); } set { m_Material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        Mesh m_Mesh;
        // The first read gives this object its own copy of the shared mesh.
        public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh { name = sharedMesh?.name, vertices = (Vector3[])(sharedMesh?.vertices ?? new Vector3[0]).Clone() }; return m_Mesh; } }
    }
    public class Light : Behaviour { public float intensity = 1f; }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size from a PNG header.
        public bool LoadImage(byte[] data)
        {
            // Only a PNG is accepted and only its width and height are read, whereas Unity also
            // loads JPG data and decodes the pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }
    public class Sprite : Object { public Texture2D texture; }
    public class RenderTexture : Texture { }
    public static class Graphics
    {
        public static int blits;
        /// <summary>
        /// Nothing is copied or drawn; each call only adds one to blits.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { blits++; }
    }

    public struct WebCamDevice { public string name; public bool isFrontFacing; }
    public class WebCamTexture : Texture
    {
        /// <summary>
        /// Always empty here, unlike Unity, which lists the cameras it finds.
        /// </summary>
        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) { name = deviceName; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum TextAnchor { UpperLeft, UpperRight, MiddleCenter }
    public class GUIStyle
    {
        public int fontSize; public TextAnchor alignment;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; }
    }
    public class GUISkin : Object { public GUIStyle label = new GUIStyle(); }
    public static class GUI
    {
        internal static readonly GUISkin defaultSkin = new GUISkin();
        public static GUISkin skin = defaultSkin;
        public static Color color = new Color(1, 1, 1, 1);
        static string R(Rect r) { return "(" + r.x + ", " + r.y + ", " + r.width + ", " + r.height + ")"; }
        public static void Label(Rect position, string text) { Label(position, text, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Recorder.gui.Add("Label " + R(position) + " size " + style.fontSize + " alpha " + color.a.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ": " + text); }
        public static void DrawTexture(Rect position, Texture image) { Recorder.gui.Add("Texture " + R(position) + " alpha " + color.a.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ": " + (image != null ? image.name : "none")); }
    }
    public class GUIText : Behaviour { public string text; }
    public class TextMesh : Component { public string text; }

    /// <summary>
    /// Does nothing here; Unity recomputes the layout of all canvases.
    /// </summary>
    public class Canvas : Behaviour { public static void ForceUpdateCanvases() { } }
    public class CanvasGroup : Component { public float alpha = 1f; }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>A real GET (HttpClient, or file://); error is set when it fails.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(byte[] bytes, string error)> task;
        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) return (File.ReadAllBytes(new Uri(url).LocalPath), (string)null);
                    using (var response = await client.GetAsync(url))
                    {
                        if (!response.IsSuccessStatusCode) return (new byte[0], (int)response.StatusCode + " " + response.ReasonPhrase);
                        return (await response.Content.ReadAsByteArrayAsync(), (string)null);
                    }
                }
                catch (Exception ex) { return (new byte[0], ex.Message); }
            });
        }
        public string url { get; }
        // A yielded request resumes the coroutine on the next frame with its answer in: frames here
        // run faster than the network, so the frame waits for it.
        internal void Finish() { task.Wait(TimeSpan.FromSeconds(15)); }
        public string error { get { Finish(); return task.IsCompleted ? task.Result.error : "timeout"; } }
        public byte[] bytes { get { return error == null ? task.Result.bytes : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { var t = new Texture2D(8, 8) { name = url }; t.LoadImage(bytes); return t; } }
    }

    // Only reached on an Android device, which this is not.
    public class AndroidJavaObject
    {
        public T GetStatic<T>(string field) { throw new NotSupportedException("no Android device"); }
        public void Call(string method, params object[] args) { throw new NotSupportedException("no Android device"); }
        public T Call<T>(string method, params object[] args) { throw new NotSupportedException("no Android device"); }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) { } }
}
