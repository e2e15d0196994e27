// Stand-in for UnityEngine.Application: level loading handed to the start's scene table, the data folder, quit.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static int m_TargetFrameRate = -1;

		// The frame loop steps 1/targetFrameRate seconds per frame (30 while unset).
		public static int targetFrameRate
		{
			get { return m_TargetFrameRate; }
			set { m_TargetFrameRate = value; }
		}

		// The data folder: environment variable GAME_DATA_DIR, else "data" under the working directory.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The device is online; the game's own servers are what is missing (see WWW).
		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// The level loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			PlayerLoop.s_PendingLevel = name;
			PlayerLoop.s_PendingLoad = null;
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			PlayerLoop.s_PendingLoad = new AsyncOperation();
			return PlayerLoop.s_PendingLoad;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		// Quits at the end of the frame.
		public static void Quit()
		{
			PlayerLoop.s_QuitRequested = true;
		}
	}
}
