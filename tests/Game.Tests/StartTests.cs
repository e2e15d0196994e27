using System.Linq;
using Xunit;

public class StartTests
{
	// The start's first scene hands over to LoadingScene, which loads the tables and then the menu
	// scene with the title up; a wrong command is answered with one line and the start goes on.
	[Fact]
	public void TheStartLoadsThroughTheLoadingSceneToTheTitle()
	{
		string commands = string.Concat(Enumerable.Repeat("frames 5; screen; ", 10)) + "no such command; frames 100; screen";
		string output = Start.Run(commands);

		string[] lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		int unknown = System.Array.IndexOf(lines, "Unknown command: no such command");
		Assert.True(unknown > 0, output);
		Assert.Single(lines, l => l.StartsWith("Unknown command"));

		// Before it: the loading scene was on the screen at some point.
		Assert.Contains("LoadingScene", lines.Take(unknown));
		// After it: the menu scene with its title panel, whose entrance has ended and shown the
		// tap-to-start, the loading scene gone.
		string[] after = lines.Skip(unknown + 1).ToArray();
		Assert.Contains("UIController", after);
		Assert.Contains("  Title", after);
		Assert.Contains("    m_BtnTapToStart", after);
		Assert.DoesNotContain("LoadingScene", after);
	}
}
