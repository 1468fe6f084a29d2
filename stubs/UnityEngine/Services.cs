// Stand-in for part of the Unity engine: Input, PlayerPrefs, Debug, Application, SceneManager and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>The keys the game reads.</summary>
    public enum KeyCode { Tab, Escape, Space, C, E, F, R, S, W }

    /// <summary>Fed by the player: keys are down for one frame, axes keep their value until changed.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static void SetKeyDown(KeyCode key) => s_Down.Add(key);
        public static void SetAxis(string name, float value) => s_Axes[name] = value;

        internal static void EndFrame() => s_Down.Clear();
        internal static void Clear() { s_Down.Clear(); s_Axes.Clear(); }
    }

    /// <summary>Kept in memory and in the file FilePath (one "type TAB key TAB value" line per key;
    /// the game's keys and values hold no tabs or line breaks), read on first use, written by Save
    /// and by Application.Quit.</summary>
    public static class PlayerPrefs
    {
        static string s_Path = "PlayerPrefs.prefs";
        static Dictionary<string, (char type, string value)> s_Data;

        public static string FilePath { get => s_Path; set { s_Path = value; s_Data = null; } }

        static Dictionary<string, (char type, string value)> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, (char, string)>();
                if (File.Exists(s_Path))
                    foreach (string line in File.ReadAllLines(s_Path))
                    {
                        string[] p = line.Split('\t');
                        s_Data[p[1]] = (p[0][0], p[2]);
                    }
                return s_Data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var e) && e.type == 'i' ? int.Parse(e.value, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = ('i', value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var e) && e.type == 's' ? e.value : defaultValue;
        public static void SetString(string key, string value) => Data[key] = ('s', value ?? "");
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Data) sb.Append(pair.Value.type).Append('\t').Append(pair.Key).Append('\t').Append(pair.Value.value).Append('\n');
            File.WriteAllText(s_Path, sb.ToString());
        }

        /// <summary>Forgets what is in memory; the file is read again on next use.</summary>
        public static void Reload() { s_Data = null; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Log(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
    }

    public static class Application
    {
        /// <summary>The last address given to OpenURL.</summary>
        public static string lastURL;

        public static void OpenURL(string url)
        {
            lastURL = url;
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
