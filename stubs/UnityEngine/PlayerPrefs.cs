// Stand-in for Unity's PlayerPrefs (headless engine stand-in, see README): kept in memory, saved to "PlayerPrefs.prefs" in the working directory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds only int and string entries in one dictionary, so GetInt on a string key (or GetString
    /// on an int key) returns the default; Save rewrites the file as one tab-separated line per
    /// entry (kind letter, escaped key, escaped value), and loading skips any line without exactly
    /// three fields.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.prefs";
        static Dictionary<string, object> values;

        // Read back from the file on first use.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                values[Unescape(parts[1])] = Parse(parts[0], Unescape(parts[2]));
                            }
                        }
                    }
                }
                return values;
            }
        }

        static object Parse(string kind, string text)
        {
            if (kind == "i")
            {
                return int.Parse(text, CultureInfo.InvariantCulture);
            }
            return text;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'r' ? '\r' : s[i] == 'n' ? '\n' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "i" : "s";
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
            }
            File.WriteAllText(FileName, sb.ToString(), new UTF8Encoding(false));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }
}
