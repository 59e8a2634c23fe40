// Stand-in for UnityEngine's PlayerPrefs (Unity engine, not available here): int settings kept in memory and
// written by Save (and on quit) to PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> s_Ints;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, int> Ints
        {
            get
            {
                if (s_Ints == null)
                    s_Ints = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, int>();
                return s_Ints;
            }
        }

        public static int GetInt(string key, int defaultValue) => Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Ints[key] = value; }

        public static void Save()
        {
            if (s_Ints == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Ints));
        }

        // Forget the cached values; the next access reads the file again.
        internal static void Unload() { s_Ints = null; }
    }
}
