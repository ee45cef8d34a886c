// Stand-in for the engine's devices and data: sound (a printed line a clip), Animator,
// ParticleSystem, Resources, PlayerPrefs kept in a file, and JsonUtility (System.Text.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Stands in for the sound device: one line naming the clip.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            // This prints a line instead of playing the clip, so no audio is heard.
            Console.WriteLine("[sound] " + (clip == null ? "(none)" : clip.name));
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string stateName;
        public float normalizedTime;

        /// <summary>
        /// This only records the state and the time. Nothing animates, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Reads the Resources folder beside the program: sound files as clips, other files as text.</summary>
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string fileName = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == fileName) : null;
            if (file == null) return null;
            // Any type other than AudioClip is read as a TextAsset, so other asset types, such as
            // prefabs, give null. Unity loads them.
            Object asset = typeof(T) == typeof(AudioClip) ? new AudioClip() : (Object)new TextAsset { text = File.ReadAllText(file) };
            asset.name = fileName;
            return asset as T;
        }
    }

    /// <summary>Kept in a JSON file at path, so that values survive a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.json";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // The file is written on every set, which is why Save does nothing here. Unity writes
            // to disk on Save or on quit.
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static void Save() { }
    }

    /// <summary>Fields only, as the engine's serializer; handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
