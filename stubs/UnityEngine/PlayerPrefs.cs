// Stand-in for UnityEngine.PlayerPrefs: kept in memory, written to <persistentDataPath>/playerprefs.txt on Save and
// at quit, read back by Player.Reset. One entry a line: type (i, f, s), key, value, tab-separated and escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        internal static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        public static void SetInt(string key, int value) { s_Values[key] = value; }

        public static void SetFloat(string key, float value) { s_Values[key] = value; }

        public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

        // A key stored with another type gives the default, as in Unity.
        public static int GetInt(string key, int defaultValue)
        {
            return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void DeleteAll() { s_Values.Clear(); }

        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store (the registry on Windows, a plist on macOS),
        /// not in a file under persistentDataPath; this stub writes only the tab-separated text
        /// file named by FilePath, and only here and at Player.Quit.
        /// </summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var kv in s_Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString());
        }

        internal static void Load()
        {
            s_Values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i") s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else s_Values[key] = value;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
