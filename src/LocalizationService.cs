using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the chosen language, from the table Resources/Localization.txt: tab-separated, a
/// header line "Key" plus one column per language name, then one line per key ("\n" in a text is
/// a line break). A key missing from the table is returned as it is.
/// </summary>
public class LocalizationService : MonoSingleton<LocalizationService> {

    /// <summary>
    /// The language names in the order of the saved "CurrentLanguageType" (GameManager.languageType).
    /// </summary>
    public static readonly string[] Languages = { "English", "Chinese", "ChineseTraditional", "Japan", "Korea" };

    /// <summary>
    /// The current language name; setting it changes every later look-up.
    /// </summary>
    public string Localization = "English";

    private string[] m_header;
    private Dictionary<string, string[]> m_texts;

    void Awake()
    {
        int type = PlayerPrefs.GetInt("CurrentLanguageType", 0);
        Localization = Languages[(type >= 0 && type < Languages.Length) ? type : 0];
    }

    public string GetTextByKey(string key)
    {
        if (m_texts == null)
        {
            LoadTable();
        }
        string[] row;
        if (key == null || !m_texts.TryGetValue(key, out row))
        {
            return key;
        }
        int column = Array.IndexOf(m_header, Localization);
        if (column < 1 || column >= row.Length || row[column] == string.Empty)
        {
            column = 1;
        }
        return row[column];
    }

    /// <summary>
    /// The text of the key with arg in place of its "{0}".
    /// </summary>
    public string GetTextByKey_1(string key, string arg)
    {
        return GetTextByKey(key).Replace("{0}", arg);
    }

    private void LoadTable()
    {
        m_texts = new Dictionary<string, string[]>();
        m_header = new string[0];
        TextAsset table = Resources.Load<TextAsset>("Localization");
        if (table == null)
        {
            Debug.LogError("Localization table Resources/Localization.txt is missing");
            return;
        }
        foreach (string line in table.text.Split('\n'))
        {
            string[] row = line.TrimEnd('\r').Replace("\\n", "\n").Split('\t');
            if (row[0] == string.Empty || row[0].StartsWith("#"))
            {
                continue;
            }
            if (m_header.Length == 0)
            {
                m_header = row;
            }
            else
            {
                m_texts[row[0]] = row;
            }
        }
    }
}
