// Stand-in for the Unity engine's value types and services (UnityEngine): vectors, colours, maths,
// time, input, screen, device, application paths, the camera and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y) : this(x, y, 0) { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Exact float comparison in this stub, while Unity's == counts vectors within a tiny
        /// distance of each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        /// <summary>
        /// t is not clamped in this stub, here and in Color.Lerp; Unity's Vector3.Lerp and
        /// Color.Lerp clamp it to 0..1.
        /// </summary>
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float w;

        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        internal static Color Lerp(Color c, Color d, float t)
        {
            return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// A whole number from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public enum KeyCode
    {
        C = 99,
        Escape = 27,
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        IPhonePlayer = 8,
        Android = 11,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown;

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>
        /// Only button 0 can ever read as down in this stub, while Unity tracks each mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        /// <summary>
        /// The key is down for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        /// <summary>
        /// The left button goes down at this screen point for the next frame.
        /// </summary>
        public static void PressMouse(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            mouseDown = true;
        }

        internal static void EndFrame()
        {
            keys.Clear();
            mouseDown = false;
        }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The UI camera looks at the screen's centre: a screen point maps to its offset from there.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The z of the position is ignored in this stub, while Unity takes it as the distance
            // in front of the camera.
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0);
        }

        /// <summary>
        /// The screen point that shows a world point.
        /// </summary>
        public static Vector3 WorldToScreen(Vector3 position)
        {
            return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, 0);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Stable on a machine: made from the machine's id and name.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName;
                if (File.Exists("/etc/machine-id"))
                    seed += File.ReadAllText("/etc/machine-id").Trim();
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath;
        public static string persistentDataPath;

        /// <summary>
        /// Set by Quit; the Player ends when it sees it.
        /// </summary>
        public static bool isQuitting;

        /// <summary>
        /// Only the flag is set in this stub, while Unity's Application.Quit ends a built player
        /// itself.
        /// </summary>
        public static void Quit() { isQuitting = true; }
    }

    public static class Debug
    {
        public static TextWriter Out = Console.Out;

        public static void Log(object message) { Out.WriteLine("[log] " + message); }

        public static void LogError(object message) { Out.WriteLine("[error] " + message); }
    }
}
