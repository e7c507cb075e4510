/*
 * Loads an INI-style settings file from the program's base directory into a static table of
 * sections and keys, which the static Read and Write methods then query and change in memory.
 * Nothing reaches disk until Write rewrites the whole file. An instance must be constructed first,
 * because the constructor clears and refills the table and would discard any earlier write. Reads
 * fall back to the caller's default when the section or key is missing, or when an integer will
 * not parse. Section and key names match without regard to case, and a later duplicate key
 * replaces an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace dB24.IniFileModel
{
    /// <summary>
    /// The settings file dB24.ini, kept beside the program. Creating an IniFile loads the file
    /// into one table shared by the static members; Write saves that table back.
    /// </summary>
    public class IniFile
    {
        private const string FILE_NAME = "dB24.ini";

        private static Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public IniFile()
        {
            // No file leaves the table empty, so every read gives its default.
            sections.Clear();
            if (!File.Exists(FilePath))
                return;

            Dictionary<string, string> section = null;
            foreach (string rawLine in File.ReadAllLines(FilePath))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A section name met again, in any case, returns the same dictionary, so [USB]
                    // and a later [usb] share their keys.
                    section = SectionFor(line.Substring(1, line.Length - 2).Trim());
                    continue;
                }

                // Lines before the first section and lines without "=" are passed over.
                int iEquals = line.IndexOf('=');
                // Requiring iEquals > 0 also drops lines that start with "=" and so have an empty
                // key. The value keeps any later "=", so "a=b=c" stores "b=c" under "a".
                if ((section != null) && (iEquals > 0))
                    section[line.Substring(0, iEquals).Trim()] = line.Substring(iEquals + 1).Trim();
            }
        }

        private static string FilePath
        {
            get { return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILE_NAME)); }
        }

        public static string ReadString(string section, string key, string defaultValue)
        {
            Dictionary<string, string> keys;
            string value;
            if (sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
                return (value);

            return (defaultValue);
        }

        public static int ReadInt(string section, string key, int defaultValue)
        {
            int value;
            // A missing key gives null, which TryParse rejects, so missing and malformed values
            // both yield defaultValue. Parsing is culture-invariant to match WriteInt.
            if (int.TryParse(ReadString(section, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return (value);

            return (defaultValue);
        }

        public static void WriteString(string section, string key, string value)
        {
            SectionFor(section)[key] = value;
        }

        public static void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void Write()
        {
            // Passing false truncates the file. It is rebuilt from the table alone, so lines the
            // loader passed over are not kept.
            using (StreamWriter writer = new StreamWriter(FilePath, false))
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
                {
                    writer.WriteLine("[" + section.Key + "]");
                    foreach (KeyValuePair<string, string> entry in section.Value)
                        writer.WriteLine(entry.Key + "=" + entry.Value);
                }
            }
        }

        private static Dictionary<string, string> SectionFor(string name)
        {
            Dictionary<string, string> section;
            if (!sections.TryGetValue(name, out section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                sections[name] = section;
            }
            return (section);
        }
    }
}
