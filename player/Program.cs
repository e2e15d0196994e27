// The start: does the Unity player's part. Builds the first scene from the scene table, runs the
// frame loop (UnityEngine.PlayerLoop) and reads typed commands from standard input or a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// The scenes: per object, a recipe line "Object/Child: Components field[N]" as in the prefab
	/// recipes. A class that is not in the build is left out with a warning. The camera object
	/// "Main Camera" is tagged MainCamera.
	/// </summary>
	static readonly Dictionary<string, string[]> s_Scenes = new Dictionary<string, string[]>
	{
		{ "OOBDownloadScene", new string[] { "Main Camera: Camera", "OOBDownloadScene: OOBDownloadScene" } },
		{ "LoadingScene", new string[] { "Main Camera: Camera", "LoadingScene: LoadingScene m_LoadingMessages[8]" } },
		// UIController's four panels, and the cash bar that stage and character select share in its main frame.
		{ "UIScene", new string[] { "Main Camera: Camera", "DataInitializer: DataInitializer", "UIController: UIController",
			"UIController/Title: TitleUIListener", "UIController/StageSelect: StageUIListener", "UIController/CharacterSelect: CharUIListener m_BuyPCPopup=None",
			"UIController/Narrative: NarrativePlayUIListener", "UIController/m_MainFrame/CashInfo: CashInfoUIListener",
			// The effects that report their end: the title's entrance, and the cash bar's "+N" (money 0, crystal 1).
			"UIController/Title/m_EffectMainTitle: LCEffectorC m_EffectTypes[1] m_EffectTypes[0].m_EventListener=TitleUIListener m_EffectTypes[0].m_LoopType=Once m_EffectTypes[0].m_EffectTime=0.3",
			"UIController/m_MainFrame/CashInfo/m_EffectAddMoney: LCEffectorC m_EffectTypes[1] m_EffectTypes[0].m_EventListener=CashInfoUIListener m_EffectTypes[0].m_LoopType=Once m_EffectTypes[0].m_EffectTime=0.3",
			"UIController/m_MainFrame/CashInfo/m_EffectAddCrystal: LCEffectorC m_EffectTypes[1] m_EffectTypes[0].m_EventListener=CashInfoUIListener m_EffectTypes[0].m_EventID=1 m_EffectTypes[0].m_LoopType=Once m_EffectTypes[0].m_EffectTime=0.3",
			// The team slots start empty: the code puts a cell in m_Cell. The list of cells (100 apart,
			// four in view) on the left, screen x 120-240 and y 120-520; the three slots in a row
			// to its right, 120x160 each, centred on screen y 320 and x 480, 630 and 780.
			"UIController/CharacterSelect/m_SwipeController: CharViewController position=-300,0,0 viewRange=120,400",
			"UIController/CharacterSelect/m_SwipeController/m_CharSlot0: CharSlot MeshRenderer BoxCollider m_Cell=None position=300,0,0 m_Range=120,160",
			"UIController/CharacterSelect/m_SwipeController/m_CharSlot1: CharSlot MeshRenderer BoxCollider m_Cell=None position=450,0,0 m_Range=120,160 m_SlotIndex=1",
			"UIController/CharacterSelect/m_SwipeController/m_CharSlot2: CharSlot MeshRenderer BoxCollider m_Cell=None position=600,0,0 m_Range=120,160 m_SlotIndex=2",
			"LCUIControllerC: LCUIControllerC", "CameraSetManager: CameraSetManager", "StoreKitEventListener: StoreKitEventListener",
			"MetapsRewardCallback: MetapsRewardCallback" } },
		// TriggerManager.Init hangs the stage on transform.parent, so it sits on a child.
		{ "TestScene", new string[] { "Main Camera: Camera AudioSource", "DataInitializer: DataInitializer", "Battle/TriggerManager: TriggerManager" } },
		{ "AnimationTest", new string[] { "Main Camera: Camera", "AnimationPlayManager: AnimationPlayManager" } },
		// Developer scenes, opened by name on the command line.
		{ "FPSTestManager", new string[] { "Main Camera: Camera AudioSource", "DataInitializer: DataInitializer", "Battle/FPSTestManager: FPSTestManager" } },
		{ "MeshTestScene", new string[] { "Main Camera: Camera", "MeshTestScene: MeshTestScene" } },
		{ "ReplayTriggerManager", new string[] { "Main Camera: Camera AudioSource", "DataInitializer: DataInitializer", "Battle/ReplayTriggerManager: ReplayTriggerManager" } },
		{ "FPSCounter", new string[] { "Main Camera: Camera", "FPSCounter: FPSCounter" } },
	};

	// Arguments: an optional scene name to start with, an optional file of commands.
	public static void Main(string[] args)
	{
		PlayerLoop.LoadScene = LoadScene;
		string scene = FirstScene();
		TextReader input = Console.In;
		foreach (string arg in args)
		{
			if (s_Scenes.ContainsKey(arg))
			{
				scene = arg;
			}
			else
			{
				input = new StreamReader(arg);
			}
		}
		LoadScene(scene);
		string line;
		while (!PlayerLoop.HasQuit && (line = input.ReadLine()) != null)
		{
			Command(line);
		}
		if (!PlayerLoop.HasQuit)
		{
			PlayerLoop.Quit();
		}
	}

	// The OBB download scene comes first in the Google Play build.
	static string FirstScene()
	{
		return GameConstants.MarketType == AndroidMarketType.GooglePlay ? "OOBDownloadScene" : "LoadingScene";
	}

	public static void LoadScene(string name)
	{
		string[] recipe;
		if (!s_Scenes.TryGetValue(name, out recipe))
		{
			Debug.LogError("Level '" + name + "' is not in the scene table");
			return;
		}
		List<GameObject> roots = PlayerLoop.Build(recipe, true);
		foreach (GameObject root in roots)
		{
			if (root.name == "Main Camera")
			{
				root.tag = "MainCamera";
			}
		}
		foreach (GameObject root in roots)
		{
			PlayerLoop.Wake(root);
		}
	}

	public static void Command(string line)
	{
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int count;
		TouchPhase phase;
		float x, y;
		KeyCode key;
		AndroidDialogResult answer;
		if (w.Length == 0)
		{
			return;
		}
		if (w[0] == "frames" && w.Length == 2 && int.TryParse(w[1], out count))
		{
			Frames(count);
		}
		else if (w[0] == "event" && (w.Length == 3 || w.Length == 4))
		{
			Event(w);
		}
		else if (w[0] == "touch" && w.Length == 4 && Enum.TryParse(w[1], true, out phase)
			&& float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
		{
			Input.FeedTouch(phase, new Vector2(x, y));
			Frames(1);
		}
		else if (w[0] == "key" && w.Length == 2 && Enum.TryParse(w[1], out key))
		{
			Input.FeedKey(key);
			Frames(1);
		}
		else if (w[0] == "dialog" && w.Length == 2 && Enum.TryParse(w[1], out answer))
		{
			// The device's part: the user answers the open native dialog.
			AndroidDialog.AnswerOpen(answer);
		}
		else if (w[0] == "gui" && w.Length > 1)
		{
			// An on-screen (immediate-mode) button, pressed in the next frame.
			GUI.m_Press = line.Trim().Substring(3).Trim();
			Frames(1);
			if (GUI.m_Press != null)
			{
				Console.WriteLine("No on-screen button " + GUI.m_Press);
				GUI.m_Press = null;
			}
		}
		else if (w[0] == "screen" && w.Length == 1)
		{
			foreach (Object t in Object.FindObjectsOfType(typeof(Transform)))
			{
				if (((Transform)t).parent == null)
				{
					Show((Transform)t, "");
				}
			}
			foreach (string drawn in GUI.m_Drawn)
			{
				Console.WriteLine(drawn);
			}
		}
		else if (w[0] == "quit" && w.Length == 1)
		{
			PlayerLoop.Quit();
		}
		else
		{
			Console.WriteLine("Unknown command: " + line);
		}
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !PlayerLoop.HasQuit; i++)
		{
			PlayerLoop.Step();
		}
	}

	// A button press: OnEvent on the active listener (Class#N: the N-th active one, from 0, where a
	// list shows several, e.g. shop items), the id from the listener's own button enum.
	static void Event(string[] w)
	{
		string[] spec = w[1].Split('#');
		int index = 0;
		Type type = spec.Length <= 2 && (spec.Length == 1 || int.TryParse(spec[1], out index)) ? Type.GetType(spec[0]) : null;
		Object[] found = type == null ? new Object[0] : Object.FindObjectsOfType(type);
		LCEventListenerC listener = index >= 0 && found.Length > index ? found[index] as LCEventListenerC : null;
		int id = int.MinValue;
		int number;
		TouchEventType kind = TouchEventType.Down_And_Up;
		if (listener == null)
		{
			Console.WriteLine("No active listener " + w[1]);
			return;
		}
		if (int.TryParse(w[2], out number))
		{
			id = number;
		}
		else
		{
			foreach (Type nested in type.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (nested.IsEnum && Array.IndexOf(Enum.GetNames(nested), w[2]) >= 0)
				{
					id = Convert.ToInt32(Enum.Parse(nested, w[2]));
				}
			}
		}
		if (id == int.MinValue || (w.Length == 4 && !Enum.TryParse(w[3], out kind)))
		{
			Console.WriteLine("No button " + w[2] + (w.Length == 4 ? " or event type " + w[3] : "") + " in " + w[1]);
			return;
		}
		if (!CanPress(listener, id))
		{
			Console.WriteLine("Button " + w[2] + " of " + w[1] + " can't be pressed: the game switched it off");
			return;
		}
		try
		{
			listener.OnEvent(id, kind);
		}
		catch (Exception e)
		{
			Console.WriteLine("Exception: " + e);
		}
	}

	// As a touch: a button that delivers this press can't be pressed once the game has switched its
	// collider off (a locked stage or episode, a revive too dear), unless another one can.
	static bool CanPress(LCEventListenerC listener, int id)
	{
		bool wired = false;
		foreach (Object found in Object.FindObjectsOfType(typeof(LCButtonC)))
		{
			LCButtonC button = (LCButtonC)found;
			foreach (MethodDeliver deliver in button.m_MethodDeliver)
			{
				if (deliver != null && deliver.m_EventListener == listener && deliver.m_EventID == id)
				{
					wired = true;
					if (button.collider == null || button.collider.enabled)
					{
						return true;
					}
				}
			}
		}
		return !wired;
	}

	// An active object that runs a script or shows a text, with the texts; then its active children.
	static void Show(Transform t, string indent)
	{
		string line = indent + t.name;
		TextMesh mesh = t.GetComponent<TextMesh>();
		LCTextC text = t.GetComponent<LCTextC>();
		LCTextLineC lines = t.GetComponent<LCTextLineC>();
		line += mesh != null ? " \"" + mesh.text + "\"" : "";
		line += text != null ? " \"" + text.Text + "\"" : "";
		line += lines != null ? " \"" + lines.Text + "\"" : "";
		if (t.GetComponent<MonoBehaviour>() != null || mesh != null)
		{
			Console.WriteLine(line);
		}
		foreach (Transform child in t)
		{
			if (child.gameObject.activeInHierarchy)
			{
				Show(child, indent + "  ");
			}
		}
	}
}
