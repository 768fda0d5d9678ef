// Stand-in for Unity's PlayerPrefs: typed key-value preferences kept in one JSON file under
// Application.persistentDataPath, so a saved life is there when the game starts again.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Stored
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        /// <summary>The values, read from the file the first time they are needed after a start or a change of data path.</summary>
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(FilePath));
                        foreach (var pair in stored.ints) values[pair.Key] = pair.Value;
                        foreach (var pair in stored.floats) values[pair.Key] = pair.Value;
                        foreach (var pair in stored.strings) values[pair.Key] = pair.Value;
                    }
                }
                return values;
            }
        }

        /// <summary>Drops what is held in memory, as a new run of the program or a new data path would.</summary>
        internal static void Forget() { values = null; }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Stored stored = new Stored();
            foreach (var pair in Values)
            {
                if (pair.Value is int) stored.ints[pair.Key] = (int)pair.Value;
                else if (pair.Value is float) stored.floats[pair.Key] = (float)pair.Value;
                else stored.strings[pair.Key] = (string)pair.Value;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
        }
    }
}
