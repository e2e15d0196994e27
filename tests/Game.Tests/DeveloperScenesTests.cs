using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The developer scenes, opened by name as the editor opens them: each loads from the start and
/// runs frames without an error.
/// </summary>
public class DeveloperScenesTests
{
	static void AssertNoError(string output)
	{
		Assert.DoesNotContain("Exception:", output);
		Assert.DoesNotContain("Error:", output);
	}

	[Fact]
	public void AnimationViewerLoadsAndHidesItsListUntilACategoryIsPicked()
	{
		string output = Start.Run("frames 30; screen", null, "AnimationTest");

		AssertNoError(output);
		Assert.Contains("AnimationPlayManager", output);
		Assert.DoesNotContain("m_TouchScroll", output);
	}

	[Fact]
	public void MeshTestLaysOutThirtyBulls()
	{
		string output = Start.Run("frames 30; screen", null, "MeshTestScene");

		AssertNoError(output);
		Assert.Equal(30, Regex.Matches(output, @"^CYCLOID_BULL_BOSS\(Clone\)", RegexOptions.Multiline).Count);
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

		string output = Start.Run("frames 90; screen", data, "ReplayTriggerManager");

		AssertNoError(output);
		Assert.Contains("m_TxtStageTitle \"The Cornfield\"", output);
		Assert.Contains("PC_FOOTBALL", output);
	}

	[Fact]
	public void FPSTestLoadsTheSavedPartysStageAndThenHidesTheBattleGUI()
	{
		// A party in the save: the tutorial stage saves its forced team as it starts.
		string data = Start.NewDataFolder();
		Start.Run(Start.ToTheTutorialStage, data);

		string output = Start.Run("frames 60; screen", data, "FPSTestManager");

		AssertNoError(output);
		Assert.Contains("  PC_FARMER\n", output);
		Assert.DoesNotContain("UI_BattleUI", output);
	}

	[Fact]
	public void FPSCounterRunsFrames()
	{
		string output = Start.Run("frames 30; screen", null, "FPSCounter");

		AssertNoError(output);
		Assert.Contains("FPSCounter", output);
	}
}
