// Stand-in for Unity's assets and storage: PlayerPrefs kept in a file, Resources.Load over the files
// of src/Assets/Resources (copied beside the program as Resources/), and the asset types the game loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_path;
        private static Dictionary<string, string> s_values = new Dictionary<string, string>();

        /// <summary>Where the values are kept; they are read from there at once.</summary>
        public static void UseFile(string path)
        {
            s_path = path;
            s_values = new Dictionary<string, string>();
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        s_values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                    }
                }
            }
        }

        private static void Set(string key, string value)
        {
            s_values[key] = value;
            // Each Set and DeleteKey rewrites the whole file at once, whereas Unity keeps changes
            // in memory until PlayerPrefs.Save is called or the application quits.
            Save();
        }

        private static string Get(string key)
        {
            string value;
            return s_values.TryGetValue(key, out value) ? value : null;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            string value = Get(key);
            return value ?? defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }

        public static bool HasKey(string key) { return s_values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            s_values.Remove(key);
            Save();
        }

        public static void Save()
        {
            if (s_path == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in s_values)
            {
                lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
            }
            File.WriteAllLines(s_path, lines.ToArray());
        }
    }

    public class TextAsset : Object
    {
        /// <summary>
        /// This is a writable field in this stub, while in Unity TextAsset.text is a read-only
        /// property.
        /// </summary>
        public string text;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Resources.Load sets this from the clip's WAV file, while in Unity AudioClip.length is a
        /// read-only property.
        /// </summary>
        public float length;
    }

    public static class Resources
    {
        public static string s_root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        private static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            s_prefabs = new Dictionary<string, GameObject>();
            s_loaded = new Dictionary<string, Object>();
        }

        /// <summary>Registers a prefab: the object leaves the scene and Load(path) gives it.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Engine.MakePrefab(prefab);
            s_prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (path == null)
            {
                return null;
            }
            GameObject prefab;
            if (s_prefabs.TryGetValue(path, out prefab))
            {
                return type.IsAssignableFrom(typeof(GameObject)) ? prefab : (Object)prefab.GetComponent(type);
            }
            Object asset;
            if (s_loaded.TryGetValue(type.Name + ":" + path, out asset))
            {
                return asset;
            }
            asset = LoadFile(path, type);
            if (asset != null)
            {
                s_loaded[type.Name + ":" + path] = asset;
            }
            return asset;
        }

        private static Object LoadFile(string path, Type type)
        {
            string dir = Path.Combine(s_root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                Object asset = null;
                if (ext == ".wav" && type.IsAssignableFrom(typeof(AudioClip)))
                {
                    AudioClip clip = new AudioClip();
                    clip.length = WavLength(file);
                    asset = clip;
                }
                else if (ext == ".asset" && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object))
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                }
                else if (ext != ".wav" && ext != ".asset" && type.IsAssignableFrom(typeof(TextAsset)))
                {
                    TextAsset text = new TextAsset();
                    text.text = File.ReadAllText(file);
                    asset = text;
                }
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            return null;
        }

        private static float WavLength(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int byteRate = BitConverter.ToInt32(data, 28);
            int pos = 12;
            while (pos + 8 <= data.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "data")
                {
                    return byteRate > 0 ? (float)size / byteRate : 0f;
                }
                pos += 8 + size;
            }
            return 0f;
        }

        /// <summary>
        /// This does nothing here, unlike Unity, which frees assets that nothing references. Loaded
        /// assets stay cached in s_loaded until Engine.Reset.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}
