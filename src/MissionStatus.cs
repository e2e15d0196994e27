/// <summary>
/// Saved progress of one mission: whether it is cleared, and whether that was reported to the
/// platform's achievements.
/// </summary>
public class MissionStatus
{
	public int ID;
	public bool IsCleared;
	public bool IsGameCenterSynced;

	public MissionStatus(int id, bool isCleared, bool isGameCenterSynced)
	{
		ID = id;
		IsCleared = isCleared;
		IsGameCenterSynced = isGameCenterSynced;
	}
}
