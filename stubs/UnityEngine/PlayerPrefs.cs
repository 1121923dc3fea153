// Stand-in for UnityEngine.PlayerPrefs (Unity engine): a JSON file at PLAYERPREFS_PATH (default PlayerPrefs.json), written on every Set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p.Length > 0 ? p : "PlayerPrefs.json";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            var text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (var p in JsonDocument.Parse(text).RootElement.EnumerateObject())
                values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetInt32();
        }

        /// <summary>
        /// Each Set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
    }
}
