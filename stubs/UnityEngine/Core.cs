// Stand-in for the Unity engine (UnityEngine): time, input, screen, log, camera, PlayerPrefs,
// JsonUtility, and the components that only hold their fields (audio, sprites, text meshes,
// particles, textures) and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>A frame's time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static float time;

        internal static void Reset()
        {
            deltaTime = 0f;
            timeScale = 1f;
            time = 0f;
        }
    }

    public enum KeyCode { R }

    /// <summary>Reads what the player (or a test) sets for the frame.</summary>
    public static class Input
    {
        private static bool held, heldBefore;
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static void SetMouseButton(bool down) { held = down; }
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key);
            else keys.Remove(key);
        }

        /// <summary>
        /// Only button 0 is tracked in this stub, so any other button always reads false, while
        /// Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldBefore;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && heldBefore;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        internal static void EndFrame() { heldBefore = held; }

        internal static void Reset()
        {
            held = heldBefore = false;
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, settable fields in this stub; in Unity, width and height are read-only
        /// and report the real screen size.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static string identifier => "com.example.games";

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main =>
            Engine.ActiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        /// <summary>
        /// This is an empty body, so nothing is played, unlike Unity, which plays the clip.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Animation : Behaviour { }

    public class Animator : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }

        /// <summary>
        /// This is an empty body, so the texture gets no pixels, unlike Unity, which copies them
        /// from the screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    /// <summary>Int, float and string values with Unity's defaults; kept in a file where the player opens one.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store = new Store();
        private static string path;

        /// <summary>Reads the values from the file (if it exists); Save writes them back to it.</summary>
        public static void Open(string file)
        {
            path = file;
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }

        public static void Save()
        {
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        public static void DeleteAll() { store = new Store(); }

        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);

        private static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }
        public static int GetInt(string key) => store.ints.TryGetValue(key, out int v) ? v : 0;
        public static float GetFloat(string key) => store.floats.TryGetValue(key, out float v) ? v : 0f;
        public static string GetString(string key) => store.strings.TryGetValue(key, out string v) ? v : "";
    }

    /// <summary>Writes the public fields of [Serializable] classes; as in Unity, no subclass is kept.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public properties are written here too, and private [SerializeField] fields are not,
        /// while Unity's JsonUtility writes fields only, including those private ones.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
