/*
 * Loads a recorded session from an XML file under persistentDataPath into static fields: stage,
 * random seed, selected characters, orders and camera centers. Begin reads the whole text, walks
 * the root's element keys, and for each such child switches on its keys. Actions and cameras are
 * stored as tab-separated text, one entry per element. When the file is missing nothing is
 * assigned, so every field keeps whatever an earlier call left, or its initial value.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ReplayPlayer
{
    public static int RandomSeed;
    /// <summary>
    /// Stays -1 until a file with a Stage element is loaded.
    /// </summary>
    public static int StageID = -1;
    public static List<int> SelectedCharacterList;
    public static List<Order> OrderList;
    public static List<LogicalVector2> CameraList;

    public static void Begin(string filename)
    {
        string fullPath = Application.persistentDataPath + "/" + filename;
        if (File.Exists(fullPath))
        {
            StreamReader streamReader = new StreamReader(fullPath);
            string text = streamReader.ReadToEnd();
            streamReader.Close();

            XMLParser parser = new XMLParser();
            XMLNode xmlNodeRoot = parser.Parse(text);

            XMLNode xmlNodeChild = null;

            foreach (string rootChildName in xmlNodeRoot.Keys)
            {
                // Only keys that don't start with _ or @ are treated as child elements; text is
                // read through _text paths below.
                if (rootChildName.StartsWith("_") || rootChildName.StartsWith("@"))
                {
                    continue;
                }

                // ">0" takes the first element of that name, so later elements with the same name
                // are ignored.
                xmlNodeChild = xmlNodeRoot.GetNode(rootChildName + ">0");
                foreach (string key in xmlNodeChild.Keys)
                {
                    if(key == "Stage")
                    {
                        StageID = KeyChain.StringKeyToIntKey(xmlNodeChild.GetValue(key + ">0>_text"));
                    }
                    else if(key == "Seed")
                    {
                        RandomSeed = int.Parse(xmlNodeChild.GetValue(key + ">0>_text"));
                    }
                    else if (key == "Characters")
                    {
                        SelectedCharacterList = new List<int>();
                        // Sets a default party before parsing. A file with a Characters element
                        // but no Character entries skips the rest of this element with that default kept.
                        SelectedCharacterList.Add(KeyChain.PC_Farmer);

                        XMLNode keyNode = xmlNodeChild.GetNode(key + ">0");
                        XMLNodeList charNodeList = keyNode.GetNodeList("Character");
                        // This moves on to the next key, so later keys in the file are still
                        // read.
                        if (charNodeList == null) continue;

                        // Drops the default once Character entries exist; file order is kept.
                        SelectedCharacterList.Clear();
                        foreach (XMLNode charNode in charNodeList)
                        {
                            SelectedCharacterList.Add(KeyChain.StringKeyToIntKey(charNode.GetValue("_text")));
                        }
                    }
                    else if(key == "Actions")
                    {
                        // Replaced even when no Action entries follow, which leaves an empty list.
                        OrderList = new List<Order>();

                        XMLNode keyNode = xmlNodeChild.GetNode(key + ">0");
                        XMLNodeList actionNodeList = keyNode.GetNodeList("Action");
                        if (actionNodeList == null) continue;

                        foreach (XMLNode actionNode in actionNodeList)
                        {
                            string textData = actionNode.GetValue("_text");
                            // Fields: tick, order type as an int, index, target type, then x and y
                            // for type 0 or an object ID for type 1. Example: "120\t3\t0\t1\t42"
                            // gives Tick 120, Type 3, Index 0 and ObjectIndex 42.
                            string[] splittedStrings = textData.Split('\t');
                            // Starting from Order.None means that fields the text doesn't set keep
                            // None's values.
                            Order order = Order.None;
                            order.Tick = int.Parse(splittedStrings[0]);
                            order.Type = (OrderType)int.Parse(splittedStrings[1]);
                            order.Index = int.Parse(splittedStrings[2]);
                            int targetType = int.Parse(splittedStrings[3]);
                            // Any other target type leaves the target as in Order.None.
                            if (targetType == 0)
                            {
                                order.Target.Position.x = float.Parse(splittedStrings[4]);
                                order.Target.Position.y = float.Parse(splittedStrings[5]);
                            }
                            else if (targetType == 1)
                            {
                                order.ObjectIndex = int.Parse(splittedStrings[4]);
                            }

                            OrderList.Add(order);
                        }
                    }
                    else if (key == "Cameras")
                    {
                        CameraList = new List<LogicalVector2>();

                        XMLNode keyNode = xmlNodeChild.GetNode(key + ">0");
                        XMLNodeList cameraNodeList = keyNode.GetNodeList("Camera");
                        if (cameraNodeList == null) continue;

                        foreach (XMLNode cameraNode in cameraNodeList)
                        {
                            string textData = cameraNode.GetValue("_text");
                            // Each entry is x, a tab, then y.
                            string[] splittedStrings = textData.Split('\t');

                            CameraList.Add(new LogicalVector2(float.Parse(splittedStrings[0]), float.Parse(splittedStrings[1])));
                        }
                    }
                }
            }
        }
    }
}
