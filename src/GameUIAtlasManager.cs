/*
 * Loads sprite rectangles from the "Data_AtlasInfo" text resource into a static dictionary keyed
 * by sprite name, and answers lookups by name. The dictionary is built lazily on the first lookup,
 * or earlier if Init is called directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUIAtlasData
{
    public string TextureName;
    public float Left;
    public float Top;
    public float Width;
    public float Height;
    public string MaterialPath;
}

public class GameUIAtlasManager
{
    /// <summary>
    /// Stays null until Init runs, and FindAtlasData uses that null to trigger the first load.
    /// </summary>
    private static Dictionary<string, GameUIAtlasData> m_Datas = null;

    public static void Init()
    {
        m_Datas = new Dictionary<string, GameUIAtlasData>();

        XMLParser _XMLParser = new XMLParser();

        XMLNode _Node = _XMLParser.Parse(ResourceManager.LoadText("Data_AtlasInfo"));
        XMLNode _Node_AtslasData = _Node.GetNode("AtlasData>0");
        XMLNodeList _List = _Node_AtslasData.GetNodeList("sprite");
       
        foreach (XMLNode node in _List)
        {          
            GameUIAtlasData _Data = new GameUIAtlasData();
            _Data.TextureName = node.GetValue("@n");
            _Data.Left = float.Parse(node.GetValue("@x"));
            _Data.Top = float.Parse(node.GetValue("@y"));
            _Data.Width = float.Parse(node.GetValue("@w"));
            _Data.Height = float.Parse(node.GetValue("@h"));
            _Data.MaterialPath = node.GetValue("@materialPath"); 

            
            // Dictionary.Add throws on a repeated key, so each sprite name may appear only once in
            // the data.
            m_Datas.Add(_Data.TextureName, _Data);
        }
    }

    public static GameUIAtlasData FindAtlasData(string textureName)
    {
        if (m_Datas == null)
        {
            Init();
        }

        GameUIAtlasData data = null;

        // An unknown name leaves data null, so every caller must check for null.
        m_Datas.TryGetValue(textureName, out data);

        return data;
    }
}
