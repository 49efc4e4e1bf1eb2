// Stand-in for the Unity engine's PlayerPrefs: kept in a JSON file that lasts between runs, at
// $GAME_PREFS, or PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        public static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PREFS");
                return string.IsNullOrEmpty(env) ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json") : env;
            }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath) Reload();
                return values;
            }
        }

        /// <summary>Reads the file again, as a new run of the game would.</summary>
        public static void Reload()
        {
            loadedFrom = FilePath;
            values = File.Exists(loadedFrom)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, JsonElement>()
                : new Dictionary<string, JsonElement>();
        }

        public static IEnumerable<KeyValuePair<string, string>> All()
        {
            foreach (KeyValuePair<string, JsonElement> pair in Values) yield return new KeyValuePair<string, string>(pair.Key, pair.Value.ToString());
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        /// <summary>
        /// Each set, DeleteKey and DeleteAll writes the file at once, while Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set<T>(string key, T value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void Save()
        {
            if (values == null) return;
            string dir = Path.GetDirectoryName(loadedFrom);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }
    }
}
