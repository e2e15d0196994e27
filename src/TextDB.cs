/*
 * Loads the localized strings from the "Data_TextLocaleTable" XML into a dictionary by ID, once.
 * FindText loads them lazily and picks the current language's string.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextDB
{
    private static bool m_Initialized = false;
    private static Dictionary<int, Text> m_Texts;

    public static string FindText(int key)
    {
        if (m_Texts == null) Init();
        // A missing key returns an empty string. The language enum value indexes each entry's
        // string array.
        if (m_Texts.ContainsKey(key)) return m_Texts[key].Texts[(int)UserStatus.Language];
        return string.Empty;
    }

    public static void Init()
    {
        if (m_Initialized)
        {
            return;
        }
        m_Initialized = true;
        m_Texts = new Dictionary<int, Text>();
        XMLSerializer<Text> serializer = new XMLSerializer<Text>("Data_TextLocaleTable");
        foreach (Text text in serializer.ResultObjects)
        {
            m_Texts.Add(text.ID, text);
        }
    }
}
