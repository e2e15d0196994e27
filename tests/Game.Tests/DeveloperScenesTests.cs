/*
 * Opens each developer scene by name: either as a separate start fed typed commands, whose printed
 * screens are split on an object name that appears in each dump, or inside a fresh load through
 * FreshGame.Run, where the scene's components are counted directly. The output-based tests check
 * for logged exceptions and errors, then read the screens in the order the commands dumped them.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The developer scenes, opened by name as the editor opens them, driven by their on-screen buttons
/// (the start's gui command).
/// </summary>
public class DeveloperScenesTests
{
	/// <summary>
	/// Matches the text anywhere in the output, so a failure the scene only logged still fails the
	/// test.
	/// </summary>
	static void AssertNoError(string output)
	{
		Assert.DoesNotContain("Exception:", output);
		Assert.DoesNotContain("Error:", output);
	}

	[Fact]
	public void TheAnimationViewerListsACategoryShowsAPickedModelAndGoesBackToTheGame()
	{
		// The list's rows are 30 high from screen y 540 down, at x 640-840: the first row is the
		// first PC prefab by name.
		string output = Start.Run("frames 30; screen; gui PC; frames 2; screen; touch began 700 525; touch ended 700 525; frames 2; screen; "
			+ "gui Back; gui Back to Game; frames 30; screen", null, "AnimationTest");

		// The text before the first dump lands at index 0, so screens[1] is the viewer after its
		// first 30 frames.
		string[] screens = output.Split("AnimationPlayManager\n");
		AssertNoError(output);
		Assert.DoesNotContain("m_TouchScroll", screens[1]);
		Assert.Contains("button \"PC\"", screens[1]);
		Assert.Contains("label \"PC_FARMER\"", screens[2]);
		Assert.Contains("label \"PC_SCIENTIST_CLASSIC\"", screens[2]);
		Assert.DoesNotContain("label \"CYCLOID", screens[2]);
		// The tap at y 525 falls in the first row (540 down to 510), and the first PC prefab by
		// name is PC_BLADEGIRL, ahead of PC_FARMER.
		Assert.Contains("\nPC_BLADEGIRL(Clone)\n", screens[3]);
		Assert.Contains("\nUIController\n", screens[3]);
	}

	[Fact]
	public void TheMeshTestMergesItsThirtyBullsAndGoesBackToTheGame()
	{
		FreshGame.Run(typeof(DeveloperScenesTests), nameof(MergedMesh));
	}

	static void MergedMesh()
	{
		FreshGame.LoadGameData();
		// The scene loader is set, as BeginStage and StartTheBuild set it, before any scene is
		// requested in this load.
		PlayerLoop.LoadScene = Program.LoadScene;
		Application.LoadLevel("MeshTestScene");
		FreshGame.Frames(30);
		Assert.Empty(Object.FindObjectsOfType(typeof(MeshMerger)));

		FreshGame.Commands("gui Merged mesh; frames 2");
		// One press of the Merged mesh button gives one merger and one info holder for each of the
		// thirty bulls.
		Assert.Equal(30, Object.FindObjectsOfType(typeof(MeshMerger)).Length);
		Assert.Equal(30, Object.FindObjectsOfType(typeof(MeshInfoHolder)).Length);

		FreshGame.Commands("gui Back to Game; frames 2");
		// Back to Game leaves exactly one TriggerManager and drops the mesh test's own component.
		Assert.Single(Object.FindObjectsOfType(typeof(TriggerManager)));
		Assert.Empty(Object.FindObjectsOfType(typeof(MeshTestScene)));
	}

	[Fact]
	public void ReplayPlaysTheStageAndPartyOfTheReplayFile()
	{
		string data = Start.NewDataFolder();
		File.WriteAllText(Path.Combine(data, "Replay.xml"),
			"<Replay>\n<Stage>STAGE_EP1_TEXAS_FARM_2</Stage>\n<Seed>12345</Seed>\n"
			+ "<Characters><Character>PC_FARMER</Character><Character>PC_FOOTBALL</Character></Characters>\n"
			+ "<Actions><Action>5\t1\t0\t0\t100\t100</Action></Actions>\n"
			+ "<Cameras><Camera>0\t0</Camera></Cameras>\n</Replay>\n");

		// The third argument names the scene started; the replay file is read from the data folder
		// given.
		string output = Start.Run("frames 90; screen", data, "ReplayTriggerManager");

		AssertNoError(output);
		Assert.Contains("m_TxtStageTitle \"The Cornfield\"", output);
		Assert.Contains("PC_FOOTBALL", output);
	}

	[Fact]
	public void TheFPSTestAddsAndRemovesEnemiesOnTheSavedPartysStageAndOpensTheAnimationViewer()
	{
		// A party in the save: the tutorial stage saves its forced team as it starts.
		string data = Start.NewDataFolder();
		// This first run only writes the save, which holds the tutorial's forced team.
		Start.Run(Start.ToTheTutorialStage, data);

		string output = Start.Run("frames 60; screen; gui Add Enemy; gui Add Enemy; frames 2; screen; gui Remove Enemy; frames 2; screen; "
			+ "gui Animation Test; frames 5; screen", data, "FPSTestManager");

		string[] screens = output.Split("DataInitializer\n");
		AssertNoError(output);
		Assert.Contains("  PC_FARMER\n", screens[1]);
		Assert.DoesNotContain("UI_BattleUI", screens[1]);
		Assert.Contains("button \"Remove Enemy : 0\"", screens[1]);
		// Two Add Enemy presses give two enemy rows, and the remove button's count follows them
		// from 0 to 2.
		Assert.Equal(2, Regex.Matches(screens[2], "\n    ENEMY_JAKO_MELEE\n").Count);
		Assert.Contains("button \"Remove Enemy : 2\"", screens[2]);
		Assert.DoesNotContain("\n    ENEMY_JAKO_MELEE\n", screens[3]);
		Assert.Contains("\nAnimationPlayManager\n", screens[3]);
	}
}
