using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;

/// <summary>
/// The game keeps its state in statics, which other tests of this process change: a scenario run
/// through here gets its own load of the game (and of these tests), as a fresh start would. Its
/// helpers also serve the tests that share the process's load.
/// </summary>
public class FreshGame : AssemblyLoadContext
{
	protected override Assembly Load(AssemblyName name)
	{
		if (name.Name == "Game" || name.Name == "Game.Tests")
		{
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
		return null;
	}

	/// <summary>
	/// Runs the static method named scenario (private or public) of that test class in a fresh load.
	/// </summary>
	public static void Run(Type testClass, string scenario)
	{
		Assembly tests = new FreshGame().LoadFromAssemblyPath(testClass.Assembly.Location);
		try
		{
			tests.GetType(testClass.FullName).GetMethod(scenario, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	// What a scenario calls inside its fresh load.

	/// <summary>
	/// The tables and keys, as DataInitializer loads them.
	/// </summary>
	public static void LoadTables()
	{
		DataDB.InitAll();
		TextDB.Init();
		ProfileDB.Init();
		KeyChain.InitSpecialKeys();
	}

	/// <summary>
	/// The game's own start-up (DataInitializer.Awake) over a fresh data folder.
	/// </summary>
	public static void LoadGameData()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Start.NewDataFolder());
		new GameObject("DataInitializer").AddComponent<DataInitializer>();
	}

	/// <summary>
	/// The build started as the start does it, over the data folder set: the loading scene.
	/// </summary>
	public static void StartTheBuild()
	{
		PlayerLoop.LoadScene = Program.LoadScene;
		Program.LoadScene("LoadingScene");
	}

	/// <summary>
	/// The start's typed commands, separated by "; ": what they printed.
	/// </summary>
	public static string Commands(string commands)
	{
		TextWriter oldOut = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			foreach (string command in commands.Split("; "))
			{
				Program.Command(command);
			}
		}
		finally
		{
			Console.SetOut(oldOut);
		}
		return log.ToString();
	}

	/// <summary>
	/// A battle stage begun as the team screen hands it over: the stage and team set, with the
	/// expansion file the download scene fetches (the background planes, the ground that taps land
	/// on, come from it), TestScene loaded, a fixed random seed (as a replay sets it) and the tap to begin.
	/// </summary>
	public static GameManager BeginStage(string stage, params int[] team)
	{
		GooglePlayDownloader.FetchOBB();
		PlayerLoop.LoadScene = Program.LoadScene;
		GlobalVariables.StageID = KeyChain.StringKeyToIntKey(stage);
		UserStatus.SelectedPlayerCharacters.Clear();
		UserStatus.SelectedPlayerCharacters.AddRange(team);
		Application.LoadLevel("TestScene");
		return BeginLoadingStage();
	}

	/// <summary>
	/// The stage whose TestScene is loading (as BeginStage or the result's Retry load it): the seed
	/// fixed, the load run and the tap to begin.
	/// </summary>
	public static GameManager BeginLoadingStage()
	{
		Frames(2);
		UnityEngine.Random.seed = 7;
		Frames(200);
		TriggerManager.GUIManagerInstance.OnEvent(10, TouchEventType.TouchEnd_MouseUp);
		return TriggerManager.GameManagerInstance;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.Step();
		}
	}
}
