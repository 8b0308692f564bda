// Stand-in for the Unity engine: Time, Input, PlayerPrefs, Application, Screen and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float delta;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Reset() { delta = 0; time = unscaledTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixed = false; }
        internal static void Advance(float dt)
        {
            delta = dt * timeScale;
            time += delta; unscaledTime += dt;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Only None and Z exist here; Unity's KeyCode has a member for every key, with Z also at 122.
    /// </summary>
    public enum KeyCode { None = 0, Z = 122 }

    /// <summary>Fed by the host through Engine.</summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static List<Touch> touches = new List<Touch>();
        internal static Vector3 mouse;

        internal static void Reset() { axes.Clear(); held.Clear(); pressed.Clear(); touches = new List<Touch>(); mouse = Vector3.zero; }
        internal static void EndFrame() => pressed.Clear();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
        public static Vector3 mousePosition => mouse;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int i) => touches[i];
    }

    /// <summary>Kept in memory and in PlayerPrefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;

        internal static void Reset() => data = null;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data != null) return data;
                data = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return data;
            }
        }

        /// <summary>
        /// Each set writes the whole file at once, whereas Unity's PlayerPrefs keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Data[key] = JsonSerializer.SerializeToElement(v); Save(); }

        public static int GetInt(string key, int def = 0) => Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : def;
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public static class Application
    {
        /// <summary>GAME_DATA_DIR, else a GameData folder in the user's local application data.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d.Length > 0 ? d
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here; in Unity they are read-only and follow the real
        /// screen or window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, the scene's objects go and the host's builder for name runs.</summary>
        public static void LoadScene(string name) => Engine.RequestScene(name);
    }
}
