// Stand-in for Unity's PlayerPrefs: ints, floats and strings by key, kept in one JSON file that a
// restart reads back (PLAYER_PREFS names it, else a file in the user's application-data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "pipe-game", "playerprefs.json");

        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        /// <summary>Forgets what is in memory, so the next read comes from the file, as after a restart.</summary>
        internal static void Reload() => store = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Data.ints[key] = value;
        public static void SetFloat(string key, float value) => Data.floats[key] = value;
        public static void SetString(string key, string value) => Data.strings[key] = value;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteAll() => store = new Store();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
