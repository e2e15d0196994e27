using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the start (player/Program.cs) as its own process, as a person would from the shell: typed
/// commands in, what the game logs out. Each call gets a fresh data folder unless one is given.
/// </summary>
public static class Start
{
	public static string NewDataFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// The title's tap-to-start, and the daily bonus taken on the first stage-select entry of a day.
	public const string TapToStart = "frames 100; event TitleUIListener TapToStart TouchEnd_MouseUp; frames 30";
	public const string ClaimDailyBonus = "event DailyBonusUIListener 0; frames 60; event RewardUIListener 0; frames 5";

	// From a fresh start through the opening story to the first battle stage (the tutorial), loaded.
	public const string ToTheTutorialStage = "frames 100; event TitleUIListener TapToStart TouchEnd_MouseUp; frames 60; event StageUIListener -1; frames 10; "
		+ "event NarrativePlayUIListener Next; frames 5; event NarrativePlayUIListener Next; frames 5; event NarrativePlayUIListener Next; frames 5; "
		+ "event StageUIListener -1; frames 200";

	// A save as the game wrote it (EncUserData.bytes, or EncMissionData.bytes: the save format's RC4, written as a bit string).
	public static string ReadSave(string folder, string file = "EncUserData.bytes")
	{
		string bits = File.ReadAllText(Path.Combine(folder, file));
		return new RC4StringEncoder().DecryptString(StringEncoder.BinaryStringToByte(bits)).Replace("\r", "");
	}

	public static void WriteSave(string folder, string xml)
	{
		File.WriteAllText(Path.Combine(folder, "EncUserData.bytes"), StringEncoder.ByteToBinaryString(new RC4StringEncoder().EncryptString(xml)));
	}

	public static string Run(string commands, string dataFolder = null, string scene = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(typeof(Program).Assembly.Location);
		if (scene != null)
		{
			info.ArgumentList.Add(scene);
		}
		info.WorkingDirectory = Path.GetDirectoryName(typeof(Program).Assembly.Location);
		info.Environment["GAME_DATA_DIR"] = dataFolder ?? NewDataFolder();
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		using (Process process = Process.Start(info))
		{
			System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
			process.StandardInput.Close();
			if (!process.WaitForExit(300000))
			{
				process.Kill(true);
				throw new TimeoutException("the start did not end:\n" + output.Result);
			}
			return output.Result + error.Result;
		}
	}
}
