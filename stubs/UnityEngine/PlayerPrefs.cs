// Stands in for the Unity engine's PlayerPrefs: values are kept in a JSON file that the host names, so a later
// launch sees them. Every change is written at once.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string FileName;
        private static Store Values = new Store();

        public static int GetInt(string key)
        {
            int value;
            return Values.Ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values.Ints[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            string value;
            return Values.Strings.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values.Strings[key] = value;
            Save();
        }

        internal static void Open(string file)
        {
            FileName = file;
            Values = System.IO.File.Exists(file) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(file)) : new Store();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FileName)));
            // Unity writes prefs to disk only on quit or on PlayerPrefs.Save. This stub rewrites
            // the whole file on every Set.
            System.IO.File.WriteAllText(FileName, JsonSerializer.Serialize(Values));
        }

        public class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
    }
}
