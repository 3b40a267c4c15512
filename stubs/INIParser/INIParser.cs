// Stand-in for the INIParser script: reads INI text ([section], key = value, ; or # comments) from a TextAsset and answers key lookups.
using System.Collections.Generic;
using UnityEngine;

public class INIParser
{
    /// <summary>
    /// Values that stand in place of the text's, by "section/key": set by a test that starts the
    /// game's server stand-in on a port of its own (app_config/server_address). Empty otherwise.
    /// </summary>
    public static readonly Dictionary<string, string> Overrides = new Dictionary<string, string>();

    readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

    public void Open(TextAsset name)
    {
        sections.Clear();
        Dictionary<string, string> section = null;
        foreach (string raw in name.text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#")) continue;
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                string title = line.Substring(1, line.Length - 2).Trim();
                if (!sections.TryGetValue(title, out section))
                {
                    section = new Dictionary<string, string>();
                    sections[title] = section;
                }
                continue;
            }
            int equals = line.IndexOf('=');
            if (section == null || equals < 0) continue;
            section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
        }
    }

    public void Close()
    {
        sections.Clear();
    }

    public bool IsKeyExists(string SectionName, string Key)
    {
        Dictionary<string, string> section;
        return sections.TryGetValue(SectionName, out section) && section.ContainsKey(Key);
    }

    public string ReadValue(string SectionName, string Key, string DefaultValue)
    {
        Dictionary<string, string> section;
        string value;
        if (Overrides.TryGetValue(SectionName + "/" + Key, out value)) return value;
        if (sections.TryGetValue(SectionName, out section) && section.TryGetValue(Key, out value)) return value;
        return DefaultValue;
    }

    /// true/false in any case, or 1/0.
    public bool ReadValue(string SectionName, string Key, bool DefaultValue)
    {
        string value = ReadValue(SectionName, Key, DefaultValue.ToString());
        bool result;
        if (bool.TryParse(value, out result)) return result;
        if (value == "1") return true;
        if (value == "0") return false;
        return DefaultValue;
    }
}
