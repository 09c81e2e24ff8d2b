// Stand-in for the Unity engine's value types, static services and plain components: vectors,
// colours, time, input, screen, application, PlayerPrefs (kept in a file), the physics components
// and sound (playing nothing; a starting clip prints its name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString()
        {
            return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    /// <summary>
    /// Keeps the Euler angles it was made from; nothing is drawn, so nothing applies them.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { eulerAngles = euler };
        }
    }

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

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random m_Random = new System.Random();

        public static void InitState(int seed) { m_Random = new System.Random(seed); }

        /// <summary>
        /// The integer form leaves out max, the float form includes it.
        /// </summary>
        public static int Range(int min, int max) { return max <= min ? min : m_Random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)m_Random.NextDouble() * (max - min); }
    }

    /// <summary>
    /// realtimeSinceStartup counts frames unscaled, not the wall clock.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>
    /// Only four keys exist here, where Unity's enum lists every key.
    /// </summary>
    public enum KeyCode
    {
        None,
        LeftArrow,
        RightArrow,
        Escape
    }

    /// <summary>
    /// Keys, the mouse button and its position are set by the host or a test: Hold and Touch last
    /// until changed, Press gives GetKeyDown for the next frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> m_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> m_Down = new HashSet<KeyCode>();
        static bool m_Mouse;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) { return m_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return m_Down.Contains(key); }
        /// <summary>
        /// Only button 0 can read as pressed here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && m_Mouse; }

        public static void Hold(KeyCode key, bool held)
        {
            if (held) m_Held.Add(key); else m_Held.Remove(key);
        }

        public static void Press(KeyCode key)
        {
            m_Down.Add(key);
        }

        public static void Touch(bool down, float x)
        {
            m_Mouse = down;
            // The touch always lies at half of Screen.height, 960 with the default height, and
            // only its x comes from the caller.
            mousePosition = new Vector3(x, Screen.height / 2, 0);
        }

        internal static void EndFrame()
        {
            m_Down.Clear();
        }

        internal static void Clear()
        {
            m_Held.Clear();
            m_Down.Clear();
            m_Mouse = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that the host may overwrite; Unity reports the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum SystemLanguage
    {
        English,
        Japanese
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// From the machine's LANG: ja... gives Japanese, anything else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
        }

        /// <summary>
        /// The device's browser would open the address; here it is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // This gives the machine's name, where Unity gives an identifier of the device.
            get { return Environment.MachineName; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in a JSON file (PLAYERPREFS_FILE, else PlayerPrefs.json in the working folder), written
    /// on every change, so a second run reads back the first's values.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> m_Values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (m_Values == null)
                {
                    m_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return m_Values;
            }
        }

        /// <summary>
        /// Ints and strings share one store, so GetInt parses whatever SetString put there and
        /// throws on a non-number, and GetString returns an int's digits; Unity keeps the two types
        /// apart and gives the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Values[key] : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector3 Min { get { return transform.position; } }
        internal virtual Vector3 Max { get { return transform.position; } }
    }

    /// <summary>
    /// An axis-aligned box around the object's world position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Neither the object's scale nor its rotation resizes or turns the box, unlike Unity.
        /// </summary>
        internal override Vector3 Min { get { return transform.position + center - size / 2; } }
        internal override Vector3 Max { get { return transform.position + center + size / 2; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop; Unity's clears once a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collision
    {
        public Collider collider { get; private set; }

        public Collision(Collider other)
        {
            collider = other;
        }

        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Plays nothing: starting a clip prints its name, and it counts as playing for the clip's
    /// length (unscaled), or until stopped when looping.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float m_Start = float.MaxValue;

        public void Play()
        {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay)
        {
            Console.WriteLine("sound " + clip.name);
            m_Start = Time.realtimeSinceStartup + delay;
        }

        public void Stop()
        {
            m_Start = float.MaxValue;
        }

        public bool isPlaying
        {
            get { return m_Start != float.MaxValue && (loop || Time.realtimeSinceStartup < m_Start + clip.length); }
        }
    }
}
