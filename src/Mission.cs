/// <summary>
/// A mission profile paired with its saved status. The status object is shared with
/// MissionManager's status list, so clearing the mission here marks it there too.
/// </summary>
public class Mission
{
	public Profile_Mission Profile;
	public MissionStatus Status;

	public int ID
	{
		get { return Profile.ID; }
	}

	public Mission(Profile_Mission profile, MissionStatus status)
	{
		Profile = profile;
		Status = status;
	}
}
