// Stand-in for UnityEngine.PlayerPrefs: typed values kept in a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each key holds one value: an int, a float or a string.
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        // The file is { "key": { "int": 1 } | { "float": 0.5 } | { "string": "text" }, ... }.
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)).AsObject();
                        foreach (KeyValuePair<string, JsonNode> entry in root)
                        {
                            JsonObject typed = entry.Value.AsObject();
                            if (typed.ContainsKey("int"))
                            {
                                values[entry.Key] = typed["int"].GetValue<int>();
                            }
                            else if (typed.ContainsKey("float"))
                            {
                                values[entry.Key] = typed["float"].GetValue<float>();
                            }
                            else if (typed.ContainsKey("string"))
                            {
                                values[entry.Key] = typed["string"].GetValue<string>();
                            }
                        }
                    }
                }
                return values;
            }
        }

        // Drops the cache, so the file is read again.
        internal static void Reset()
        {
            values = null;
        }

        /// <summary>
        /// Values stay in memory until Save. Unity also writes its prefs when the application
        /// quits; this stub never does.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Unity also has GetInt and GetFloat without a default, giving 0, and DeleteAll; this stub
        /// has none of them.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, object> entry in Values)
            {
                JsonObject typed = new JsonObject();
                if (entry.Value is int)
                {
                    typed["int"] = (int)entry.Value;
                }
                else if (entry.Value is float)
                {
                    typed["float"] = (float)entry.Value;
                }
                else
                {
                    typed["string"] = (string)entry.Value;
                }
                root[entry.Key] = typed;
            }
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
