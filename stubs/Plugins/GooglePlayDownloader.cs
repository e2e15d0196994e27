// Stands in for the Google Play APK expansion file (OBB) downloader plugin, as on a device: the expansion folder is in the data folder.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	// The app's version code and package name, as Android puts them in expansion file names.
	private const int m_VersionCode = 1;
	private const string m_PackageName = "com.example.game";

	public static bool RunningOnAndroid()
	{
		return true;
	}

	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return GetOBBPath(expansionFilePath, "main");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return GetOBBPath(expansionFilePath, "patch");
	}

	// The download service writes the main expansion file into the expansion folder; the stand-in writes an empty one.
	public static void FetchOBB()
	{
		string expansionFilePath = GetExpansionFilePath();
		Directory.CreateDirectory(expansionFilePath);
		File.WriteAllBytes(Path.Combine(expansionFilePath, OBBName("main")), new byte[0]);
		Debug.Log("GooglePlayDownloader: main expansion file fetched to " + expansionFilePath);
	}

	private static string GetOBBPath(string expansionFilePath, string kind)
	{
		string path = Path.Combine(expansionFilePath, OBBName(kind));
		if (File.Exists(path))
		{
			return path;
		}
		return null;
	}

	private static string OBBName(string kind)
	{
		return kind + "." + m_VersionCode + "." + m_PackageName + ".obb";
	}
}
