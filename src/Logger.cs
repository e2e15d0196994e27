using UnityEngine;

public class Logger
{
    //if you wanna check more log
    //Edit this values
    public static LogLevel[] logLevel = new LogLevel[] { LogLevel.Normal, LogLevel.Normal, LogLevel.Normal, LogLevel.Normal };

    public static void Log(LogType_ type, LogLevel level, string str)
    {
        // Logs when the level set for this type is at least the requested level; the array has
        // four entries, so a type value above 3 throws.
        if (logLevel[(int)type] >= level)
            Debug.Log("[" + type.ToString() + "] " + str);
    }
}
