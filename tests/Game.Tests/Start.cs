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
