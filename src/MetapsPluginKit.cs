/*
 * Opens two in-app pages on Android by calling static methods of a plugin activity class through
 * AndroidJavaClass; Dispose does nothing, so instances hold no resources.
 */
using UnityEngine;

public class MetapsPluginKit : System.IDisposable
{

    public static void OpenMetaps()
    {
        AndroidJavaClass alienVsPeopleActivity = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity");
        alienVsPeopleActivity.CallStatic("openMetapsPage");
    }

    public static void OpenMetaps_Featured()
    {
        AndroidJavaClass alienVsPeopleActivity = new AndroidJavaClass("com.fenvora.alienvspeopleplugin.AlienVsPeopleActivity");
        alienVsPeopleActivity.CallStatic("openMetapsPage_Featured");
    }

    public void Dispose()
    {
    }
}
