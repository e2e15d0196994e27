/// <summary>
/// Stage layout and result timing.
/// </summary>
public static class StageConstants
{
	/// <summary>
	/// Size of the logical stage view; one logical unit is one pixel of the 960 by 640 screen.
	/// </summary>
	public static readonly LogicalVector2 LogicalScreenSize = new LogicalVector2(960.0f, 640.0f);

	/// <summary>
	/// Seconds from the end of a battle to the result screen. After a defeat this is the revive
	/// offer, whose countdown shows half of it (10 seconds count down from 5).
	/// </summary>
	public const float VictoryResultWaitingTime = 3.0f;
	public const float DefeatResultWaitingTime = 10.0f;
	public const float OtherResultWaitingTime = 3.0f;

	/// <summary>
	/// Cells of an episode's stage grid; a stage's binder row places it by GridY (row) and GridX
	/// (column).
	/// </summary>
	public const int EpisodeGridRowCount = 4;
	public const int EpisodeGridColCount = 12;
}
