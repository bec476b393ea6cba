// Stand-in for the engine's static services (UnityEngine): time, application, input, player prefs,
// logging, screen, device info and the camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Static services stand in for the engine's time, application, input, prefs, logging, screen
    /// and camera, reading their clock from EngineHost and taking device, screen and input values
    /// that the host program sets instead of querying hardware.
    /// </summary>
    public static class Time
    {
        public static float time { get { return (float)EngineHost.now; } }
        public static float deltaTime { get { return EngineHost.deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Advances by the fixed frame step that EngineHost.Step adds each frame, not by the wall
        /// clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)EngineHost.realtime; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Set by the host (LinuxPlayer unless told otherwise).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Set by the host (English unless told otherwise).</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Sends OnApplicationQuit to the running scripts and ends the host's loop.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in EngineHost.Running<MonoBehaviour>())
            {
                EngineHost.Send(mb, "OnApplicationQuit");
            }
            EngineHost.Print("Application quit");
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// Only prints the address, whereas Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Print("Open URL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Math.Abs(Environment.MachineName.GetHashCode()).ToString("x8"); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and settable here, whereas in Unity these are read-only and follow the real
        /// window.
        /// </summary>
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors are marked with a text prefix in the printed line, whereas Unity
        /// records the log type separately.
        /// </summary>
        public static void LogWarning(object message) { EngineHost.Print("Warning: " + message); }
        public static void LogError(object message) { EngineHost.Print("Error: " + message); }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the host sets it for the coming frame; presses and releases last one frame.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        /// <summary>Host: presses or releases a mouse button for the coming frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !held[button])
            {
                down[button] = true;
            }
            if (!pressed && held[button])
            {
                up[button] = true;
            }
            held[button] = pressed;
        }

        /// <summary>Host: a key pressed in the coming frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host: sets a finger's touch for the coming frame; a touch stays, stationary, until it ends.</summary>
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            touchList.RemoveAll(t => t.fingerId == fingerId);
            touchList.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysDown.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                touchList[i] = t;
            }
        }

        internal static void Clear()
        {
            EndFrame();
            Array.Clear(held, 0, 3);
            touchList.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Kept in memory; written to the file the host names, and read back from it at the next start.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Host: uses that file (or none) and reads what it holds.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                switch (parts[1])
                {
                    case "int":
                        values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                        break;
                    case "float":
                        values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                        break;
                    default:
                        values[parts[0]] = parts[2];
                        break;
                }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        /// <summary>
        /// Writes the whole file on every set, whereas Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string")
                    + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            }
        }
    }

    /// <summary>A perspective camera; screen points map through its field of view onto the world.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                // Takes the first object tagged MainCamera without checking that its camera is
                // enabled, whereas Unity returns the first enabled camera with that tag.
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        Vector3 ViewDirection(Vector3 screen)
        {
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (screen.x - Screen.width / 2f) / (Screen.height / 2f) * half;
            float y = (screen.y - Screen.height / 2f) / (Screen.height / 2f) * half;
            return new Vector3(x, y, 1);
        }

        /// <summary>The point at depth z (along the view) under that screen point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (ViewDirection(position) * position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * ViewDirection(position));
        }

        /// <summary>Host: where a world point shows on the screen, with its depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Screen.width / 2f + v.x / v.z / half * Screen.height / 2f,
                Screen.height / 2f + v.y / v.z / half * Screen.height / 2f, v.z);
        }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal string scene;

        /// <summary>While false, the loaded scene waits; set true, it switches in at the end of the frame.</summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
