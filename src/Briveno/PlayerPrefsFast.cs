/*
 * Stores string, int and bool preferences as strings in one dictionary. Ints are written with the
 * invariant culture and bools with their ToString form, so the typed getters parse the stored
 * string back. Every read and write goes through the Prefs property, which loads the file on first
 * access. Flush writes a count and then key/value pairs, in the same order the loader reads them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Briveno
{
    /// <summary>
    /// Preferences held in memory. Only Flush writes them to a file under the persistent data path,
    /// and that file is read back on first use.
    /// </summary>
    public static class PlayerPrefsFast
    {
        /// <summary>
        /// Stays null until the first access through Prefs, and is never reset after that.
        /// </summary>
        private static Dictionary<string, string> prefs;

        private static string Filepath
        {
            get { return Application.persistentDataPath + "/prefs.bin"; }
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string value = GetString(key, null);
            // SetBool stores "True" or "False", which bool.Parse accepts. Other text stored under
            // the key through SetString throws a FormatException here.
            return value == null ? defaultValue : bool.Parse(value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = GetString(key, null);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            // A key stored as null by SetString makes GetBool and GetInt return their defaults.
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            Prefs[key] = value.ToString();
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static void Flush()
        {
            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(Filepath)))
                {
                    // The file holds an Int32 count followed by each key and value as
                    // length-prefixed strings.
                    writer.Write(Prefs.Count);
                    foreach (KeyValuePair<string, string> pair in Prefs)
                    {
                        writer.Write(pair.Key);
                        writer.Write(pair.Value);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Saving preferences failed: " + e.Message);
            }
        }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    // The dictionary is assigned before reading, so a failed read keeps the pairs
                    // read so far and is not retried.
                    prefs = new Dictionary<string, string>();
                    try
                    {
                        if (File.Exists(Filepath))
                        {
                            using (BinaryReader reader = new BinaryReader(File.OpenRead(Filepath)))
                            {
                                // A count of zero or less reads no pairs.
                                for (int count = reader.ReadInt32(); count > 0; count--)
                                {
                                    string key = reader.ReadString();
                                    // Uses the indexer, so a repeated key keeps its last value.
                                    prefs[key] = reader.ReadString();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Loading preferences failed: " + e.Message);
                    }
                }
                return prefs;
            }
        }
    }
}
