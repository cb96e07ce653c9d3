// Stand-in for the Unity engine's components, assets and services that the game's scripts call:
// renderers, colliders, audio, text, PlayerPrefs (a file in the PLAYER_DATA folder), Resources (the
// Resources folder beside the program), Time, Input, Physics, Random, Debug and the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class Renderer : Component { public Material material; }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class Collider : Component { }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class TextMesh : Component { public string text = ""; }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state played last.</summary>
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class TextAsset : Object { public byte[] bytes; }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public const float deltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        /// <summary>The phone's tilt; the host sets it.</summary>
        public static Vector3 acceleration;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static void InitState(int seed) => s_random = new System.Random(seed);

        /// <summary>From min to max, max left out.</summary>
        public static int Range(int min, int max) => max <= min ? min : s_random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: vibrate");
    }

    public static class SystemInfo
    {
        /// <summary>Made from the machine's name, so it stays the same on this machine.</summary>
        public static string deviceUniqueIdentifier => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();
    }

    public enum SystemLanguage { English, Korean, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    /// <summary>Ints and strings, kept in a file in the data folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string s_file;
        static Dictionary<string, string> s_values;

        static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Engine.DataFolder, "prefs.json");
                if (file != s_file)
                {
                    s_file = file;
                    s_values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return s_values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Engine.DataFolder);
            File.WriteAllText(s_file, JsonSerializer.Serialize(s_values));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue("int:" + key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => Set("int:" + key, value.ToString(CultureInfo.InvariantCulture));

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue("string:" + key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value) => Set("string:" + key, value);

        public static bool HasKey(string key) => Values.ContainsKey("int:" + key) || Values.ContainsKey("string:" + key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    /// <summary>Reads the files under the Resources folder beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// The file whose name less its extension is path: a TextAsset holds its bytes, any other
        /// asset is an object named after the file; no file gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null)
                return null;
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            if (asset is TextAsset text)
                text.bytes = File.ReadAllBytes(file);
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load<Object>(path) };
    }

    public class ResourceRequest
    {
        public bool isDone => true;
        public Object asset { get; internal set; }
    }
}
