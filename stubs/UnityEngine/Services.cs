// Stand-in for part of the Unity engine: Input, PlayerPrefs, Debug, Application, SceneManager and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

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

    /// <summary>Kept in memory and in the file FilePath (one "type TAB key TAB value" line per key),
    /// read on first use, written by Save and by Application.Quit.</summary>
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
                        if (p.Length == 3 && p[0].Length == 1) s_Data[Unescape(p[1])] = (p[0][0], Unescape(p[2]));
                    }
                return s_Data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var e) && e.type == 'i' && int.TryParse(e.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = ('i', value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var e) && e.type == 's' ? e.value : defaultValue;
        public static void SetString(string key, string value) => Data[key] = ('s', value ?? "");
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Data) sb.Append(pair.Value.type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(s_Path, sb.ToString());
        }

        /// <summary>Forgets what is in memory; the file is read again on next use.</summary>
        public static void Reload() { s_Data = null; }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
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
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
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
