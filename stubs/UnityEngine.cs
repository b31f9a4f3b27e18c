// Stand-in for the Unity engine (UnityEngine): only what the game's scripts call. It runs no frames and
// does no rendering, physics or input; the example does the engine's part of starting and updating.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class GameObject
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class MonoBehaviour
    {
        public GameObject gameObject = new GameObject();
        public bool enabled = true;

        public static T Instantiate<T>(T original) where T : MonoBehaviour
        {
            var copy = (T)original.MemberwiseClone();
            copy.gameObject = new GameObject();
            return copy;
        }
    }

    [System.Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // As the engine's: the int form leaves max out, the float form keeps it in.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    // Keeps its values in a JSON file, so that a later start reads what an earlier one saved.
    public static class PlayerPrefs
    {
        private static string file = Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.json");
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                return values ?? (values = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file))
                    : new Dictionary<string, int>());
            }
        }

        // What the engine does at start: the saved values of that file, and none of the unsaved.
        public static void Open(string file)
        {
            PlayerPrefs.file = file;
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(Values));
        }
    }

    public class TextAsset
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    // Resources are the JSON files of the Resources folder beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset
        {
            var file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
