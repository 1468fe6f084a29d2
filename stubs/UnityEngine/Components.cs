// Stand-in for part of the Unity engine: audio, animator, rendering state (nothing is drawn) and assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;
        /// <summary>
        /// Unlike Unity, where AudioClip has no public constructor and clips come from assets or
        /// AudioClip.Create, this stub builds a clip from a name and a length in seconds.
        /// </summary>
        public AudioClip(string name, float length) { this.name = name; m_Length = length; }
        /// <summary>Seconds.</summary>
        public float length => m_Length;
    }

    /// <summary>Plays in real time: 0.02 s a frame; a clip that does not loop stops after its length.</summary>
    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> s_Playing = new List<AudioSource>();

        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        bool m_IsPlaying;
        float m_Time;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool isPlaying => m_IsPlaying;

        public void Play()
        {
            if (m_Clip == null || !m_Enabled || !m_GameObject.IsLive) return;
            m_Time = 0f;
            if (!m_IsPlaying) s_Playing.Add(this);
            m_IsPlaying = true;
        }

        public void Stop()
        {
            m_Time = 0f;
            if (m_IsPlaying) s_Playing.Remove(this);
            m_IsPlaying = false;
        }

        internal static void Advance(float seconds)
        {
            foreach (AudioSource a in s_Playing.ToArray())
            {
                // The clock moves on by the given seconds whatever the pitch, unlike Unity, where
                // pitch changes playback speed and so when a clip ends.
                a.m_Time += seconds;
                float len = a.m_Clip != null ? a.m_Clip.length : 0f;
                if (a.m_Loop) { if (len > 0f) a.m_Time %= len; }
                else if (a.m_Time >= len - 1e-4f) a.Stop();
            }
        }
    }

    public class AudioListener : Behaviour { }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }
    }

    /// <summary>Keeps what is set on it; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        /// <summary>Every SetTrigger call so far, in order (for tests).</summary>
        public readonly List<string> triggers = new List<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public float speed { get => m_Speed; set => m_Speed = value; }

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetFloat(string name, float value) => m_Floats[name] = value;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public Material() { }
        public void SetColor(string name, Color color) => m_Colors[name] = color;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MeshRenderer : Renderer { }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get => m_ClearFlags; set => m_ClearFlags = value; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
    }

    public class Light : Behaviour { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; }
        static RenderSettings() => Reset();
        internal static void Reset()
        {
            skybox = new Material { name = "Default-Skybox" };
            ambientLight = new Color(0.2f, 0.2f, 0.2f);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
    }

    /// <summary>
    /// Unlike Unity's Resources.Load, which gives null for a missing asset, this throws when the
    /// file is missing, and it throws on the cast for any T but TextAsset.
    /// </summary>
    public static class Resources
    {
        /// <summary>Reads &lt;program folder&gt;/Resources/&lt;path&gt;.txt as a TextAsset, the one kind of asset the game loads.</summary>
        public static T Load<T>(string path) where T : Object =>
            (T)(Object)new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"))) { name = path };
    }
}
