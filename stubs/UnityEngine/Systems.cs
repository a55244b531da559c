// Stand-in for the Unity engine's PlayerPrefs, Input, Screen, Application, Debug, Resources, Physics, Handheld and Animator: plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>Kept in a text file: one "key TAB i|s TAB value" line per key.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> data;

        public static string path
        {
            get => file ?? Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "game.prefs.txt";
            set
            {
                file = value;
                data = null;
            }
        }

        // Typed values are kept as "i|s TAB value"; loaded when first used after the path is set.
        static Dictionary<string, string> Data => data ?? (data = !File.Exists(path) ? new Dictionary<string, string>()
            : File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3).GroupBy(p => Unescape(p[0]))
                .ToDictionary(g => g.Key, g => g.Last()[1] + "\t" + Unescape(g.Last()[2])));

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out string v) && v.StartsWith("i\t") && int.TryParse(v.Substring(2), out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = "i\t" + value;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) && v.StartsWith("s\t") ? v.Substring(2) : defaultValue;
        public static void SetString(string key, string value) => Data[key] = "s\t" + value;

        /// <summary>
        /// Values reach the file only here, unlike Unity, which also writes them when the
        /// application quits, so values set after the last Save do not outlive the process.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Data.Select(e => Escape(e.Key) + "\t" + e.Value.Substring(0, 2) + Escape(e.Value.Substring(2))));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) => Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>One finger at most, fed by the host.</summary>
    public static class Input
    {
        static Touch? touch;

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => index == 0 && touch.HasValue ? touch.Value : throw new ArgumentException("Index out of bounds.");
        public static void SetTouch(Vector2 position) => touch = new Touch { position = position };
        public static void ReleaseTouch() => touch = null;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable with fixed defaults, unlike Unity, where Screen.width and height are read-only
        /// and give the real display size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable for tests, unlike Unity, where platform and internetReachability are read-only
        /// and come from the device.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("[error] " + (message ?? "Null"));
    }

    /// <summary>Answers what the host put at a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static void Put(string path, Object asset) => assets[path] = asset;
    }

    /// <summary>
    /// CheckSphere treats each collider as the point at its transform's position, unlike Unity,
    /// which tests the sphere against the collider's shape.
    /// </summary>
    public static class Physics
    {
        /// <summary>True when an enabled collider on an active object of a masked layer lies within the radius.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => Engine.components.OfType<Collider>().Any(c => !c.destroyed && c.enabled
            && c.go.activeInHierarchy && (layerMask & (1 << c.go.layer)) != 0 && Vector3.Distance(c.transform.position, position) <= radius);
    }

    /// <summary>Device stand-in: prints each vibration.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[vibrate]");
    }

    public class Animator : Behaviour
    {
        /// <summary>CRC-32 of the UTF-8 text, as Unity's is: stable across runs.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }
    }
}
