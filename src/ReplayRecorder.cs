/*
 * Static replay recording hooks for the seed, orders, PC changes and camera centering. FilePath
 * names an XML file in persistent data after the current time.
 */
using System;
using UnityEngine;


public class ReplayRecorder
{
    static string FilePath
    {
        get
        {
            return Application.persistentDataPath + "/Replay_" + DateTime.Now.ToString("u") + ".xml";
        }
    }

    	
    public static void Begin()
    {
    }

    public static void SetRandomSeed(int seed)
    {
    }

    public static void Add(Order order)
    {
    }

    public static void ChangePC(int index)
    {
    }
    public static void CameraCenter(LogicalVector2 position)
    {
    }

    public static void End()
    {
    }    
}
