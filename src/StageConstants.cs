/// <summary>
/// Stage layout and result timing.
/// </summary>
public static class StageConstants
{
	/// <summary>
	/// Size of the logical stage view: the 960 by 640 camera shows 480 by 320 logical units, two
	/// pixels to a unit (the camera's scroll limit doubles StageLimit.z, and the default
	/// StageLimit of 480 by 320 gives the default StageScreenTop and StageScreenBottom).
	/// </summary>
	public static readonly LogicalVector2 LogicalScreenSize = new LogicalVector2(480.0f, 320.0f);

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
